/*
 * Keeps the camera at a fixed offset from the current bomb holder. Start records the offset from
 * the static player transform, so player must already be set when Start runs. Once the round timer
 * starts, Update follows player. Other code changes the target through the static field or through
 * SetFollowTarget, and Resetparm clears it.
 */
using UnityEngine;

public class BombFollowTarget : MonoBehaviour
{
    public AudioClip[] sound;
    public AudioSource music;
    //目标的位置
    public static Transform player;
    //目标点与摄像机之间的距离
    private Vector3 distance;
    public bool isfinshmove;
    private Vector3 velocity;
    //摄像机
    public static BombFollowTarget _instance;

    void OnEnable()
    {
        _instance = this;
    }

    public static void Resetparm()
    {
        player = null;
    }

    void Start()
    {
        music = GetComponent<AudioSource>();
        //首先获取要摄像机和要观察的物体之间的距离
        distance = transform.position - player.position;

    }

    // Update is called once per frame
    void Update()
    {
        if (BombRandomPlayer._instance.IsStartTimer)
        {
            if (player == null)
            {
                // When no target is set, the character at index Hatplayer in currentList becomes
                // the target.
                player = BombRandomPlayer._instance.currentList[BombRandomPlayer._instance.Hatplayer].transform;
            }
            //始终保持与目标物体的距离不变
            transform.position = Vector3.SmoothDamp(this.transform.position, player.position + distance, ref velocity, 0);
        }
    }

    public void SetFollowTarget(Transform target)
    {
        player = target;
    }

}
