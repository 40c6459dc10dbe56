/*
 * Drives the camera and the end-of-round sequence. Once StartTime sets StartMove, Update eases the
 * field of view until it reaches CorrectDis, signals StartTime to show the title, and stores the
 * offset that LateUpdate then holds to player. When StartTime sets ischangeDis on timeout,
 * MoveToGm stops following and starts DelayRank. DelayRank applies end scores, fills the ranking
 * rows, requests the saved gold from the server, and shows a dancing copy of the winner. DealtFly
 * and DealtFlyvalue then fly a coin to the player's row and send saved gold plus round coins back
 * to the server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using SimpleJson;

public class followTarget : MonoBehaviour
{
    static public bool StartMove = false;
    /// <summary>
    /// The lerp target is 61, above this threshold, so the asymptotic lerp does cross it. If the
    /// view started at 40 at 60 fps, each frame would close 2.5% of the gap, reaching 60 after
    /// about 120 frames (≈2 s).
    /// </summary>
    private static int CorrectDis = 60;
    /// <summary>
    /// -1 means the loadPlayer reply has not arrived; DealtFlyvalue waits on it.
    /// </summary>
    private int allcoin = -1;
    public AudioClip[] sound;
    public AudioSource music;
    public List<Collider> Colliders = new List<Collider>();
    /// <summary>
    /// Statics outlive scene loads, so a new round needs these reset.
    /// </summary>
    static public void ReSetStatic()
    {
        StartMove = false;
        player = null;
        CorrectDis = 60;
    }
    private void Awake()
    {
        music =this.GetComponent<AudioSource>();
        camera = this.GetComponent<Camera>();
    }

    private bool isrender = false;
    public static Transform player;
    /// <summary>
    /// Captured once, when the zoom finishes, and kept as the fixed camera-to-player offset.
    /// </summary>
    Vector3 distance;//两中心点的初始距离
    public float speed; //相机移动的速度
    private Vector3 velocity = Vector3.zero;
    private Vector3 winnerPos = new Vector3(7.35f, 0.25f, 1.65f);
    /// <summary>
    /// Set in OnEnable, so the most recently enabled instance is the one StartTime and others
    /// reach.
    /// </summary>
    public static followTarget _instance = null;
    public bool isfinshmove = false;
   private Camera camera = null;
    public bool ischangeDis = false;
    public GameObject v;
    private bool isfinshGm = false;
    private void OnEnable()
    {
        _instance = this;
    }

    void Update()
    {
        MoveToGm();

        // The zoom runs only after StartTime's DelayStart sets StartMove, and stops once
        // isfinshmove latches or the round has timed out.
        if (isfinshmove == false && StartMove == true && ischangeDis == false)
        {
            camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, 61f, 1.5f * Time.deltaTime);
            if (camera.fieldOfView >= CorrectDis)
            {
                StartTime.isPlayTitle = true;
                camera.fieldOfView = CorrectDis;
                isfinshmove = true;
                // player must be set by now or this throws.
                distance = this.transform.position - player.position;
            }
        }
    }

    void LateUpdate()
    {
        if (isrender == true)
        {
            StartTime.st.raw.texture = StartTime.st.rendcamera.targetTexture;
        }

        if (isfinshmove == true && ischangeDis == false && isfinshGm==false)
        {
            // A smooth time of 0 makes SmoothDamp land the camera at the offset position each
            // frame.
            this.transform.position = Vector3.SmoothDamp(this.transform.position, player.position + distance, ref velocity, 0);
        }

    }

    /// <summary>
    /// With false, returns the role with the most CoinNum (ties keep the earliest) and adds a cup
    /// to it, returning its playerlist entry by role index. With true, returns the player's own
    /// list entry found by GetRank.
    /// </summary>
    GameObject CalMaxScore(bool isfindself)
    {
        if(isfindself == false)
        {
            int maxNum = RandomMonster._instance.CurrentplayList[0].GetComponent<RoleAttriBute>().CoinNum;
            int index = 0;
            for (int  i = 0; i < RandomMonster._instance.CurrentplayList.Count; i++)
            {
                int coins = RandomMonster._instance.CurrentplayList[i].GetComponent<RoleAttriBute>().CoinNum;
                if (coins > maxNum)
                {
                    index = i;
                    maxNum = coins;
                }
            }
            // DelayRank has already sorted the list descending via InitRank, so this is index 0.
            RandomMonster._instance.CurrentplayList[index].GetComponent<RoleAttriBute>().cupNum += 1;
            return RandomMonster._instance.playerlist[RandomMonster._instance.CurrentplayList[index].GetComponent<RoleAttriBute>().index];
        }
        else
        {
            return RandomMonster._instance.CurrentplayList[GetRank()];
        }
     
    }
    void SortObjsByHatTime()
    {
        // Compares t2 to t1, so the sort is descending, e.g. coins 3, 9, 5 become 9, 5, 3.
        RandomMonster._instance.CurrentplayList.Sort(delegate (GameObject t1, GameObject t2)
            { return t2.GetComponent<RoleAttriBute>().CoinNum.CompareTo(t1.GetComponent<RoleAttriBute>().CoinNum); });
    }
    void InitRank()
    {
        SortObjsByHatTime();
        // One row per child of parents, so the list needs at least that many roles. Row children:
        // 0 portrait, 1 name from the DealUI bar, 2 coin count.
        for(int i = 0; i < StartTime.st.parents.childCount; i++)
        {
            StartTime.st.parents.GetChild(i).GetChild(0).GetComponent<Image>().sprite = RandomMonster._instance.image[RandomMonster._instance.CurrentplayList[i].GetComponent<RoleAttriBute>().index];
            StartTime.st.parents.GetChild(i).GetChild(1).GetComponent<Text>().text =DealUI._instance.bars[RandomMonster._instance.CurrentplayList[i].GetComponent<RoleAttriBute>().index].transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
           
            StartTime.st.parents.GetChild(i).GetChild(2).GetComponent<Text>().text = RandomMonster._instance.CurrentplayList[i].GetComponent<RoleAttriBute>().CoinNum.ToString();
        }
    }

    int GetRank()
    {
        for(int i = 0;i< RandomMonster._instance.CurrentplayList.Count; i++)
        {
            // The role carrying a Move component is the player's; its position in the sorted list
            // is the player's rank row.
            if(RandomMonster._instance.CurrentplayList[i].GetComponent<Move>() != null)
            {
                return i;
            }
        }
        // -1 when no role has Move.
        return -1;
    }
    public  void MoveToGm()
    {
        if (ischangeDis == false)
        {
            return;
        }

        if (ischangeDis == true)
        {
            // Consumes ischangeDis once; isfinshGm then stops LateUpdate from following the
            // player.
            isfinshGm = true;
            ischangeDis = false;
            v.GetComponent<Animator>().SetBool("isdance", true);
            StartCoroutine(DelayRank());
        }
    }
    void EndScore()
    {
        if(RandomMonster.win == 1)
        {
            return;
        }
        else if(RandomMonster.win == 2)
        {
            // Only a timeout (win 2, set by StartTime) changes scores: +5 for "people", -5 for
            // "monster" floored at zero, e.g. a monster at 3 ends at 0.
            for (int i = 0; i < RandomMonster._instance.CurrentplayList.Count;i++)
            {
                 GameObject role = RandomMonster._instance.CurrentplayList[i];
                 if(role.tag =="people")
                {
                    role.GetComponent<RoleAttriBute>().CoinNum += 5 ;
                }
                if(role.tag == "monster")
                {
                    role.GetComponent<RoleAttriBute>().CoinNum -= 5;
                    if(role.GetComponent<RoleAttriBute>().CoinNum < 0)
                    {
                        role.GetComponent<RoleAttriBute>().CoinNum = 0;
                    }
                }
            }
        }
    }
    IEnumerator DelayRank()
    { 
        yield return new WaitForSeconds(2f);
        music.Stop();
        music.clip = sound[1];
        music.Play();
        // Scores change before InitRank so the ranking includes the end bonus.
        EndScore();
        StartTime.st.ranks.gameObject.SetActive(true);
        DealUI._instance.coinimage = DealUI._instance.RankCoinImage.gameObject.transform.position;
        InitRank();
        StartTime.st.AgainBtn.gameObject.SetActive(true);
        StartTime.st.bg.gameObject.SetActive(true);
        StartTime.st.exit.gameObject.SetActive(true);
       
        StartTime.st.fog.gameObject.SetActive(false);
        StartTime.st.go.gameObject.SetActive(false);
        StartTime.st.go.transform.GetChild(7).gameObject.SetActive(true);
        StartTime.st.rendcamera.gameObject.SetActive(true);
        StartTime.st.raw.gameObject.SetActive(true);
        StartTime.st.colorwin.gameObject.SetActive(false);

        // Must come after InitRank has sorted the list and before the roles are hidden below.
        GameObject winner = CalMaxScore(false);
        GameObject self = CalMaxScore(true);
        StartTime.st.CoinUI.SetActive(false);
        StartTime.st.go.transform.GetChild(6).GetComponent<Text>().text = self.GetComponent<RoleAttriBute>().CoinNum.ToString();
      
        JsonObject jsonObj = NetworkService.GetJson(new object[]{
            "uid", NetworkService.Getinstance().uid,
            "token", NetworkService.Getinstance().token
        });
        // The reply arrives later; its callback fills allcoin and unblocks DealtFlyvalue.
        NetworkService.Getinstance().Request("connector.entryHandler.loadPlayer", jsonObj, delegate (JsonObject arg)
        {
            JsonObject player = arg["player"] as JsonObject;
            allcoin = int.Parse(player["gold"].ToString());
            StartTime.st.coinRank.transform.GetChild(2).GetComponent<Text>().text = player["gold"].ToString();
        }, NetworkService.ServerType.Game);

        // Copies the winner's playerlist entry at a fixed spot, facing 90° around Y.
        GameObject obj =Instantiate(winner, winnerPos, Quaternion.Euler(0f, 90f, 0f));
        for(int i = 0; i < RandomMonster._instance.CurrentplayList.Count; i++)
        {
            RandomMonster._instance.CurrentplayList[i].SetActive(false);
        }
        // Disabling the copy's NavMeshAgent leaves it where it was placed, dancing.
        obj.GetComponent<NavMeshAgent>().enabled = false;
        obj.GetComponent<Animator>().SetBool("isdance", true);
        StartCoroutine(DealtFly());
        // From now on LateUpdate shows rendcamera's target texture on the RawImage every frame.
        isrender = true;
    }

    IEnumerator DealtFly()
    {
        yield return new WaitForSeconds(1.3f);

        Transform canvas = GameObject.Find("Canvas").transform;
       // If no role has Move, rankIndex is -1: no name gets "(你)" and the coin spawns at the
       // origin.
       int rankIndex = GetRank();
       Vector3 targetPos = new Vector3();
        if (rankIndex >= 0)
        {
            targetPos = StartTime.st.parents.GetChild(rankIndex).GetChild(3).transform.position;
            StartTime.st.parents.GetChild(rankIndex).GetChild(1).GetComponent<Text>().text += "(你)";
        }

        // The coin is parented under the scene object named "Canvas" so it renders in the UI.
        GameObject coin = Instantiate(DealUI._instance.sprite, targetPos, Quaternion.identity,canvas); //拷贝出来的胜利时飞出的coin
        coin.AddComponent<CoinFly>();
        coin.GetComponent<CoinFly>().Isbomb(false);
        coin.GetComponent<CoinFly>().isfly = true;

        DealUI._instance.music.clip = DealUI._instance.audioclip[0];
        DealUI._instance.music.Play();

       
       StartCoroutine(DealtFlyvalue());
    }
    IEnumerator DealtFlyvalue()
    {
        yield return new WaitForSeconds(0.6f);
        // The saved gold must have come back from loadPlayer, or the update would replace it.
        while (allcoin < 0)
        {
            yield return null;
        }
        // Example: saved gold 120 and 8 coins this round show and send 128.
        int roundCoins = RandomMonster._instance.CurrentplayList[GetRank()].GetComponent<RoleAttriBute>().CoinNum;
        StartTime.st.coinRank.transform.GetChild(2).GetComponent<Text>().text = (allcoin + roundCoins).ToString();

        JsonObject jsonObj = NetworkService.GetJson(new object[]{
            "gold", allcoin + roundCoins,
            "trophy",0
        });
        // The reply is ignored.
        NetworkService.Getinstance().Request("game.playerHandler.update", jsonObj, delegate (JsonObject arg)
        {
        }, NetworkService.ServerType.Game);

    }

}
