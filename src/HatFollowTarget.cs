/*
 * Makes its object follow the static player transform at the offset measured in Start, so player
 * must be set before Start runs. It moves only once RandomPlayer's IsStartTimer is true, and
 * Resetparm clears the static between scenes.
 */
using UnityEngine;

public class HatFollowTarget : MonoBehaviour
{
    static int CorrectDis = 60;
    public AudioClip[] sound;
    public AudioSource music;
    public bool isfinshmove;
    Vector3 velocity;
    public static Transform player;
    Vector3 distance;
    public static HatFollowTarget _instance;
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
        distance = transform.position - player.position;

    }
    void Update()
    {
        if (RandomPlayer._instance.IsStartTimer)
        {
            transform.position = Vector3.SmoothDamp(transform.position, player.position + distance, ref velocity, 0f);
        }

    }
}
