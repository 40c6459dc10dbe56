/*
 * Runs one round from spawn to payout and exposes itself as _instance for the character scripts.
 * Start spawns eight characters on a ring and picks the self slot and the first holder. Update
 * counts down about five seconds, then DealyEnter, DealtTitle, SelectPeople and DelayAppear chain
 * a title, a rolling image strip and a reveal of the holder before GameStart sets everyone moving.
 * A second countdown of about fifty seconds ends the round: rankList is sorted by held time, the
 * result panels fill, gold is loaded from the game server, a coin flies, and the score is added
 * and sent back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleJson;
using UnityEngine.AI;
public class RandomPlayer: MonoBehaviour
{
    public GameObject g1;
    /// <summary>
    /// GameTime drives the pre-round countdown and AllGameTime drives the round; each shows its
    /// floor, and the phase ends when that floor drops below 1, about 5 s and 50 s later.
    /// </summary>
    private float GameTime = 6f, AllGameTime = 51f;
    public Transform parentsd;
    public GameObject ranks;
    public bool isstartHat;
    public GameObject tips;
    public GameObject GameDescribe;
    public bool isgameover;
    public GameObject silderimg;
    public GameObject GMobj;
    public Image[] img;
    public GameObject initinterface;
    public Text order;
    /// <summary>
    /// Peak scroll speed of the image strip in anchored units per second, scaled by a sine in
    /// SelectPeople.
    /// </summary>
    private const float ROLL_SPEED = 2000;
    public AudioClip[] sounds;
    public AudioSource music;
    /// <summary>
    /// Holds the same objects as currentList in spawn order until SortObjsByHatTime reorders it by
    /// held time.
    /// </summary>
    private List<GameObject> rankList = new List<GameObject>();
    public GameObject title;
    public Text DestinationTxt;
    public GameObject Destination;
    public GameObject coinImage;
    public Vector3 coinimage;
    public GameObject coin;
    /// <summary>
    /// Left wrap limit of the strip: the view's left edge minus one image spacing.
    /// </summary>
    private float edgeX;
    private float gap;
    public Text coinnumber;
    public GameObject main;
    public GameObject HidePic;
    public Text[] tt;
    public Image[] threeImage;
    public Camera camera;
    public ETCJoystick etc;
    public GameObject[] POTS;
    private float SelectGm;
    private bool enterselect;
    /// <summary>
    /// Index into currentList of the current holder; PlayerAttriBute rewrites it on each catch.
    /// </summary>
    public int Hatplayer;
    /// <summary>
    /// Self's final score, set at round end and added to gold in DealtFlyText.
    /// </summary>
    private float score;
    public bool Isenter;
    public bool IsStartTimer;
    public float AcutallyTime;
    public Text timer;
    public Text AllTimer;
    public Sprite[] sprr;
    public List<GameObject> playerlist;
    public List<GameObject> currentList;
    private float angle;
    public GameObject go;
    private int PlayerNum = 8;
    private Vector3 SpawnPoint = new Vector3(8.11f, 0.25f, 19.73f);
    /// <summary>
    /// Ring radius for spawning and for RandomDis, which resets it to 2 before use.
    /// </summary>
    private float Radius = 2f;
    public static float Speed_normal = 4.8f;
    public static float Hat_Speed = 4f;
    public static int Self = 0;
    private RectTransform view;
    public static RandomPlayer _instance;
    /// <summary>
    /// Restores the static speeds and the self slot, which otherwise keep their values across scene
    /// loads.
    /// </summary>
    public static void ResetParm()
    {
        
        Hat_Speed = 4; Speed_normal = 4.8f; Self = 0;
    }
    float starttime;
    private bool enterinner;
    void Start()
    {
        _instance = this;
        coinimage = Destination.transform.position;
        POTS = GameObject.FindGameObjectsWithTag("pot");
        // Integer division: 360 / 8 gives 45 degrees between characters.
        angle = 360 / PlayerNum;
        // The int overload excludes its upper bound, so Self is always 0, while Hatplayer is 0 to
        // 7.
        Self = UnityEngine.Random.Range(0, 1);
        Hatplayer = UnityEngine.Random.Range(0, PlayerNum);
        for (int i = 0; i < PlayerNum; i++)
        {
            // Slot i gets -i*45 degrees in radians, so the slots go clockwise as seen from above.
            SettingSpawnPos(i, -i * angle / 180 * Mathf.PI);
        }
        view = img[0].transform.parent as RectTransform;
        gap = Mathf.Abs(img[0].rectTransform.anchoredPosition.x - img[1].rectTransform.anchoredPosition.x);
        edgeX = view.rect.x - gap;
    }
    private void SortObjsByHatTime()
    {
       // Sorts by descending held time, so rankList[0] is the leader.
       rankList.Sort((t1, t2) => t2.GetComponent<PlayerAttriBute>().ExitHatTime
   .CompareTo(t1.GetComponent<PlayerAttriBute>().ExitHatTime)
       );
    }
    private void LateUpdate()
    {
        SelectPeople();
        if (IsStartTimer == true)
        {
            for (int i = 0; i < 8; i++)
            {
                // During play rankList is still in spawn order, so entry i reflects slot i; for
                // example, 10.3 s held gives floor(25.75) = 25. The loop expects eight entries.
                float score = Mathf.Floor(rankList[i].GetComponent<PlayerAttriBute>().ExitHatTime / 0.4f);
                tt[i].text = score.ToString();
            }
        }
    }
    private void SelectPeople()
    {
        if (silderimg.activeSelf && !enterselect )
        {
            SelectGm += Time.deltaTime;
            // The angle falls from 100 to 10 degrees over 3 s; its sine rises to 1 at about 0.33 s
            // and then falls, so the speed peaks near 2000 and ends near 347 units per second.
            float angle = -30 * SelectGm + 100;
            if (SelectGm >= 3f)
            {
                SelectGm = 3f;
                angle = 10;
            }
            float sin = Mathf.Sin(angle * Mathf.PI / 180);
            float rollX = Time.deltaTime * ROLL_SPEED * sin;
            for (int i = 0; i < img.Length; i++)
            {
                Image item = img[i];
                Vector2 pos = item.rectTransform.anchoredPosition;
                item.rectTransform.anchoredPosition = new Vector2(pos.x - rollX, pos.y);
                // An image past the left limit wraps to one spacing right of the previous image,
                // which keeps the strip continuous.
                if (item.rectTransform.anchoredPosition.x < edgeX)
                {
                    // Image 0 wraps behind the last image.
                    int lastIndex = i - 1;
                    if (lastIndex < 0)
                        lastIndex += img.Length;
                    // The first wrap after the 3 s roll ends the strip and shows the holder's
                    // picture and bar name once, guarded by enterselect.
                    if (SelectGm >= 3)
                    {
                        for (int j = 0; j < img.Length; j++)
                        {
                            img[j].gameObject.SetActive(false);
                        }
                        GMobj.SetActive(true);
                        GMobj.transform.GetChild(2).GetComponent<Image>().sprite = sprr[Hatplayer];
                        string uname = DealUIHat._instance.bars[Hatplayer].transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
                        GMobj.transform.GetChild(4).GetComponent<Text>().text = "(<color=#30F600>" + uname + "</color>)现在拥有王冠";
                        StartCoroutine(DelayAppear());
                        enterselect = true;
                    }
                    Image last = img[lastIndex];
                    item.rectTransform.anchoredPosition = new Vector2(last.rectTransform.anchoredPosition.x + gap, item.rectTransform.anchoredPosition.y);
                }

            }
        }
       
    }
    IEnumerator DelayAppear()
    {
        yield return new WaitForSeconds(1f);
        silderimg.SetActive(false);
        silderimg.transform.parent.gameObject.SetActive(false);
        GMobj.SetActive(false);
        // GameStart runs before Isenter is set, so tags and destinations exist before
        // PlayerAttriBute begins its AI ticks.
        GameStart();
        Isenter = true;
        IsStartTimer = true;
        DealUIHat._instance.barAll.SetActive(true);
       
    }
    public void playAgain()
    {
        Mainscene.ResetParm();
        // Randoms holds the scene indexes 1 to 3 already played; once all three are used it is
        // cleared, so each scene appears once per cycle of three.
        if (Mainscene.Randoms.Count == 3)
        {
            Mainscene.Randoms.Clear(); 
        }
        int sceneIndex;
        do
        {
            // Range(1, 4) gives 1, 2 or 3, and the loop redraws until an unused index comes up.
            sceneIndex = UnityEngine.Random.Range(1, 4);
        } while (Mainscene.Randoms.Contains(sceneIndex));
        Mainscene.Randoms.Add(sceneIndex);

        SceneManager.LoadScene(sceneIndex);
    }
    public void initRank()
    {
        SortObjsByHatTime();
        // Each row i takes the picture, bar name and score of the i-th ranked character; rows are
        // read by child position, so rankList needs at least as many entries as parentsd has rows.
        for (int i = 0; i < parentsd.childCount; i++)
        {
            parentsd.GetChild(i).GetChild(0).GetComponent<Image>().sprite = sprr[rankList[i].GetComponent<PlayerAttriBute>().index];
            parentsd.GetChild(i).GetChild(1).GetComponent<Text>().text = DealUIHat._instance.bars[rankList[i].GetComponent<PlayerAttriBute>().index].transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
            float score = Mathf.Floor(rankList[i].GetComponent<PlayerAttriBute>().ExitHatTime / 0.4f);
            parentsd.GetChild(i).GetChild(2).GetComponent<Text>().text = score.ToString();
        }
    }
    public void matchUI()
    {
        for (int i = 0; i < silderimg.transform.childCount; i++)
        {
            silderimg.transform.GetChild(i).transform.localScale = new Vector3(Login.login.rate, Login.login.rate, Login.login.rate);
        }
    }
    public void FindThree()
    {
        SortObjsByHatTime();
        for (int i=0;i<3;i++)
        {
            for(int j=0;j< currentList.Count;j++)
            {
                // The matched spawn slot j selects the sprite, since sprr is indexed by slot.
                if(rankList[i]== currentList[j])
                {
                    threeImage[i].sprite = sprr[j];
                }
            }
        }
        for(int i=0;i< rankList.Count;i++)
        {
            // The self character's 1-based place goes into order.
            if (rankList[i] == currentList[Self])
            {  
                order.text = "第" + (i + 1).ToString()+"名";
                break;
            }
        }
    }
    void Update()
    {
        starttime += Time.deltaTime;

        // Runs only before the round is entered, and only until the countdown fires once, guarded
        // by enterinner.
        if (starttime > 0.01f && !Isenter && !enterinner)
        {
            timer.gameObject.SetActive(true);
            GameTime -= Time.deltaTime;
            AcutallyTime = Mathf.Floor(GameTime);
            timer.text = AcutallyTime.ToString();
            // Starting from 6 s, the shown value goes 5, 4, 3, 2, 1; when the floor reaches 0 the
            // title and roll sequence starts.
            if (AcutallyTime < 1)
            {
                timer.text = "开始游戏!";
                matchUI();
                enterinner = true;
                GameDescribe.SetActive(false);
                HatFollowTarget._instance.music.clip = HatFollowTarget._instance.sound[0];
                HatFollowTarget._instance.music.Play();
                DealyEnter();
            }
        }
        if (IsStartTimer == true)
        {
            AllTimer.gameObject.SetActive(true);
            AllTimer.transform.parent.gameObject.SetActive(true);
            AllGameTime -= Time.deltaTime;
            float second = Mathf.Floor(AllGameTime);
            AllTimer.text = second.ToString();
            // Runs once, since IsStartTimer is cleared here; isgameover also stops the
            // PlayerAttriBute AI.
            if (second < 1)
            {
                isgameover = true;
                IsStartTimer = false;
                DealUIHat._instance.barAll.SetActive(false);
                g1.SetActive(false);
                ranks.SetActive(true);
                initRank();
                FindThree();
                initinterface.SetActive(true);
              
                JsonObject obj = NetworkService.GetJson("uid", NetworkService.Getinstance().uid, "token", NetworkService.Getinstance().token);
                // The reply fills DestinationTxt with the player's gold, which DealtFlyText later
                // parses.
                NetworkService.Getinstance().Request("connector.entryHandler.loadPlayer", obj, (arg) =>
                {
                    JsonObject player = arg["player"] as JsonObject;
                    DestinationTxt.text = player["gold"].ToString();
                }, NetworkService.ServerType.Game);
                timer.gameObject.SetActive(false);
                main.SetActive(true);
                StartCoroutine(DealtFly());
                // Uses the same 0.4 s per point rule as the rank panels.
                score=Mathf.Floor(currentList[Self].GetComponent<PlayerAttriBute>().ExitHatTime / 0.4f);
                coinnumber.text = score.ToString();
                HatFollowTarget._instance.music.Stop();
                HatFollowTarget._instance.music.clip = HatFollowTarget._instance.sound[1];
                HatFollowTarget._instance.music.Play();
            }
        }
    }
    private int GetRank()
    {
        // Only the self character gets HatMove in SettingSpawnPos, so this finds self's place in
        // the sorted list, or -1.
        for (int i = 0; i < rankList.Count; i++)
        {
            if (rankList[i].GetComponent<HatMove>()!=null)
            {
                return i;
            }
        }
       return -1;
    }
    public void DealyEnter()
    {
        // Hides the main panel and shows the title; DealtTitle starts the strip 2 s later.
        main.SetActive(false);
        title.gameObject.SetActive(true);
        StartCoroutine(DealtTitle());
        timer.gameObject.SetActive(false);
        HidePic.gameObject.SetActive(true);
    }
    private IEnumerator DealtTitle()
    {
        yield return new WaitForSeconds(2);
        title.gameObject.SetActive(false);
        silderimg.SetActive(true);
    }
    private IEnumerator DealtFly()
    {
        yield return new WaitForSeconds(1f);
        Transform canvas = GameObject.Find("Canvas").transform;     
        int rank = GetRank();
        Debug.Log("dd "+rank);
        Vector3 pos=new Vector3();
        // With no rank, the coin starts at the zero vector instead of at a row.
        if (rank>=0)
        {
         pos = parentsd.GetChild(rank).GetChild(3).transform.position;
         parentsd.GetChild(rank).GetChild(1).GetComponent<Text>().text += "(你)";
        }
         // The coin is parented to the Canvas and given Coinfly2 with isfly set.
         GameObject coin= Instantiate(coinImage, pos,Quaternion.identity,canvas);
       coin.AddComponent<Coinfly2>();
        coin.GetComponent<Coinfly2>().isfly = true;
        _instance.music.clip = _instance.sounds[0];
        _instance.music.Play();
        StartCoroutine(DealtFlyText());
    }
    IEnumerator DealtFlyText()
    {
        yield return new WaitForSeconds(1.5f);
        // 1.5 s after the coin appears, score is added to the displayed gold (for example 120 + 25
        // = 145) and the total is sent; int.Parse throws if the text is not an integer.
        float total=int.Parse(DestinationTxt.text)+score;
        DestinationTxt.text = total.ToString();
        JsonObject obj = NetworkService.GetJson("gold", total, "trophy",0);
        NetworkService.Getinstance().Request("game.playerHandler.update", obj, (arg) =>
        {
        
        },NetworkService.ServerType.Game);
    }
   public void EndGame()
    {
        SceneManager.LoadScene(0);
    }
    public IEnumerator Tips()
    {
        yield return new WaitForSeconds(2.5f);
        tips.transform.GetChild(1).gameObject.SetActive(false);
        tips.transform.GetChild(2).gameObject.SetActive(false);
        tips.SetActive(false);
    }
    void GameStart()
    {
        currentList[Hatplayer].tag = "Hat";
        tips.SetActive(true);
        // A self holder moves through HatMove at hat speed, while an AI holder heads for a random
        // pot; child 4 marks the holder either way.
        if (Hatplayer == Self)
        {
            HatMove hatMove = currentList[Hatplayer].GetComponent<HatMove>();
            hatMove.Speed = Hat_Speed;
            hatMove.InitSpeed = Hat_Speed;
            hatMove.transform.GetChild(4).gameObject.SetActive(true);
            tips.transform.GetChild(1).gameObject.SetActive(true);
            isstartHat = true;
        }
        else
        {
            Animator animator = currentList[Hatplayer].GetComponent<Animator>();
            NavMeshAgent nav = currentList[Hatplayer].GetComponent<NavMeshAgent>();
            nav.speed = Hat_Speed;
            animator.SetBool("isrun", true);
            nav.SetDestination(POTS[UnityEngine.Random.Range(0, POTS.Length)].transform.position);
            currentList[Hatplayer].transform.GetChild(4).gameObject.SetActive(true);
            tips.transform.GetChild(2).gameObject.SetActive(true);
        }
        StartCoroutine(Tips());
        for (int i = 0; i < currentList.Count; i++)
        {
            // The self character is skipped; every other non-holder runs toward a point near the
            // holder, and issDes false lets HatNotSelf pick a pot on its first call.
            if (i != Hatplayer && i != Self)
            {
                Animator animator = currentList[i].GetComponent<Animator>();
                NavMeshAgent nav = currentList[i].GetComponent<NavMeshAgent>();
                nav.speed = Speed_normal;
                animator.SetBool("isrun", true);
                nav.SetDestination(RandomDis(currentList[Hatplayer]));
                nav.isStopped = false;
                nav.angularSpeed = 360;
                currentList[i].GetComponent<PlayerAttriBute>().issDes = false;
            }
        }
    }
    public Vector3 RandomDis(GameObject go)
    {
        Radius = 2f;
        float x = go.transform.position.x;
        float y = go.transform.position.y;
        float z = go.transform.position.z;
        // Turns a whole-degree angle from 0 to 359 into radians; for example, 90 degrees gives (x,
        // y, z + 2).
        float angle=UnityEngine.Random.Range(0, 360)*Mathf.PI / 180;
        float rx= Radius* Mathf.Cos(angle);
        float rz= Radius * Mathf.Sin(angle);
        return new Vector3(x + rx, y, z + rz);
    }
     private void SettingSpawnPos(int index,float angle)
    {
        float x = Radius * Mathf.Cos(angle);
        float z = Radius * Mathf.Sin(angle);
        // The offsets are rotated a quarter turn, so slot 0 lands at (8.11, 0.25, 21.73), 2 units
        // along +z.
        Vector3 pos = new Vector3(SpawnPoint.x-z, SpawnPoint.y, SpawnPoint.z + x);
        // Faces outward from the centre, flattened to the ground plane.
        Quaternion newRotation = Quaternion.LookRotation(Vector3.ProjectOnPlane(pos - SpawnPoint, Vector3.up).normalized, Vector3.up);
        GameObject NPC = Instantiate(playerlist[index], pos, newRotation);
        currentList.Add(NPC);
        rankList.Add(NPC);
        PlayerAttriBute attribute = NPC.AddComponent<PlayerAttriBute>();
        NPC.tag = "people";
        attribute.index = index;
        attribute.Speed = 1.5f;
        // Only the self slot gets HatMove, the joystick listeners and the camera follow target.
        if (index==Self)
        {
            HatFollowTarget.player = NPC.transform;
            camera.GetComponent<HatFollowTarget>().enabled = true;
            NPC.AddComponent<HatMove>();
            etc.onMove.AddListener(NPC.GetComponent<HatMove>().movestick);
            etc.onMoveEnd.AddListener(NPC.GetComponent<HatMove>().Endmovestick);
            etc.onMoveStart.AddListener(NPC.GetComponent<HatMove>().Startmovestick);
        }
    }
}
