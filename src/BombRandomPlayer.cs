/*
 * Runs one round of an eight-player bomb game. Start spawns the players in a ring. Update counts
 * down to the start, and LateUpdate then spins a portrait reel that lands on the randomly chosen
 * Hat player before GameStart sets everyone moving. During the round, Slider rebuilds a progress
 * bar from the "people" and "Hat" tags plus the eliminated list, and CoinAppear refills coins at
 * ten-second marks. When the clock ends or isgameover is raised, survivors are appended to
 * indexlist after the eliminated players. That order drives the ranking table, the local score and
 * the gold sent to the game server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using SimpleJson;

public class BombRandomPlayer : MonoBehaviour
{

    /// <summary>
    /// Statics outlive a scene load, so ResetParm restores them. Speed_normal is the speed
    /// GameStart gives the Hat player, and Hat_Speed is the speed of the other AI players.
    /// </summary>
    public static float Speed_normal = 4.5f;
    public static float Hat_Speed = 4f;
    /// <summary>
    /// Index of the locally controlled player in currentList. Start sets it with the int overload
    /// of Random.Range(0, 1), whose upper bound is exclusive, so it is 0.
    /// </summary>
    public static int Self = 0;
    /// <summary>
    /// Base points per finishing place, with first place at index 0; initRank adds each player's
    /// coins to these.
    /// </summary>
    private int[] rankarr = { 25, 18, 12, 10, 8, 6, 4, 3 };
    public GameObject flycoin;
    /// <summary>
    /// Pre-round countdown in seconds. Update shows its floor and starts the round when that floor
    /// drops below 1, about 5 s in.
    /// </summary>
    private float GameTime = 6f;
    /// <summary>
    /// Round clock, counted down in Update once enterinner is set. The round ends when its floor
    /// drops below 1, and CoinAppear reads it for the coin marks.
    /// </summary>
    public float AllGameTime = 61f;
    public GameObject[] coins;
    List<GameObject> currentList2 = new List<GameObject>();
    /// <summary>
    /// Players in elimination order. Slider turns its Count into the bar fill and uses it to size
    /// the row of eliminated portraits.
    /// </summary>
    public List<GameObject> currentList3 = new List<GameObject>();
    /// <summary>
    /// Player indices kept parallel to currentList3. Entry i finishes in place 8 - i, so the last
    /// entry is the winner.
    /// </summary>
    public List<int> indexlist = new List<int>();
    /// <summary>
    /// Coin counts parallel to indexlist, added to the place points in initRank.
    /// </summary>
    public List<int> coinlist = new List<int>();
    public GameObject g1;
    public Transform parentsd;
    public GameObject ranks;
    public bool issliderimg;
    public bool isslider;
    public bool isswim;
    public bool outGame;
    public bool isstartHat;
    public GameObject tips;
    public GameObject silder;
    private float Radius = 2f;
    private int PlayerNum = 8;
    private Vector3 SpawnPoint = new Vector3(8.11f, 0.25f, 19.73f);
    public GameObject exploreeffect;
    public GameObject GameDescribe;
    bool enterEnd;
    public GameObject initinterface;
    public float TansTime;
    public bool isexittime;
    public bool SelfDestory;
    public bool isgameover;
    public GameObject silderimg;
    public GameObject GMobj;
    public Image[] img;
    public Text order;
    /// <summary>
    /// Reel scroll speed in canvas units per second, before the sine slowdown in SelectPeople.
    /// </summary>
    private const float ROLL_SPEED = 2000.0f;
    public AudioClip[] sounds;
    public AudioSource music;
    public GameObject title;
    public Text DestinationTxt;
    public GameObject Destination;
    public GameObject coinImage;
    public Vector3 coinImageinner;
    public Vector3 coinimage;

    public GameObject coin;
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
    float SelectGm;
    /// <summary>
    /// Set once the reel has stopped. It halts the reel and lets SetSecond show the Hat player's
    /// countdown.
    /// </summary>
    bool enterselect;
    /// <summary>
    /// Index into currentList of the player who gets the "Hat" tag; drawn in Start and used by
    /// GameStart.
    /// </summary>
    public int Hatplayer = 0;
    float score;
    public bool Isenter;
    public bool IsStartTimer;
    public float AcutallyTime;
    public Text timer;
    public Text AllTimer;
    public Sprite[] sprr;
    public List<GameObject> playerlist;
    public List<GameObject> currentList;
    float angle;
    public GameObject go;
    RectTransform view;
    public static BombRandomPlayer _instance;
    float starttime;
    float slidertime;
    /// <summary>
    /// Raised when the pre-round countdown ends and cleared when the round ends. It gates both
    /// LateUpdate and the round clock.
    /// </summary>
    bool enterinner;
    public static void ResetParm()
    {
        Hat_Speed = 4f;
        BombRandomPlayer.Speed_normal = 4.5f;
        Self = 0;
    }
    public void Out(int index )
    {
        // Each index sets its own flag so isappeartip will not show that tip again; the index also
        // picks the tips child that stays visible.
        if (index == 1)
        {
            isstartHat = true;
        }
        else if(index ==2)
        {
            isswim = true;
        }
        else if (index == 3)
        {
            outGame = true;
        }

        // Every child is hidden first so only the one matching index is shown; Tips hides it again
        // after 2.5 s.
        tips.SetActive(true);
        for (int i = 0; i < tips.transform.childCount; i++)
        {
            tips.transform.GetChild(i).gameObject.SetActive(false);
        }
        tips.transform.GetChild(index).gameObject.SetActive(true);
        StartCoroutine(Tips());

    }

    public void isappeartip(int index)
    {
        // A tip appears only while the round timer runs and only if its flag is still false. Tip 1
        // is further limited to the local player holding the Hat. The round end sets all three
        // flags, so no tip appears afterwards.
        if (IsStartTimer)
        {
            bool isout = false;
            if (index == 1)
            {
                isout = isstartHat;
            }
            else if (index == 2)
            {
                isout = isswim;
            }
            else if (index == 3)
            {
                isout = outGame;
            }
            if (index == 1)

            {
                if (Hatplayer == Self && (!isout)) {
                    Out(index);
                }
            }
            else {
                if (!isout)
                {
                    Out(index);
                }
            }


        }

    }

    public void SetSecond()
    {
        if (enterselect)
        {
            // Places the seconds label above the Hat player and shows the whole seconds left. For
            // example, ZombExploreTime 9 and ExploreTime 3.4 give floor(5.6), shown as "5s".
            DealUIHat._instance.WorldToUguiSecond(currentList[Hatplayer].transform.position);
            DealUIHat._instance.Seconds.GetComponent<Text>().text = (Mathf.Floor(currentList[Hatplayer].GetComponent<BombPlayerAttribute>().ZombExploreTime- currentList[Hatplayer].GetComponent<BombPlayerAttribute>().ExploreTime)).ToString() + "s";
        }
     
    }

    public IEnumerator Tips()
    {
        yield return new WaitForSeconds(2.5f);
        // Only children 1 to 3, the ones Out shows, are hidden before the whole tips object is
        // switched off.
        tips.transform.GetChild(1).gameObject.SetActive(false);
        tips.transform.GetChild(2).gameObject.SetActive(false);
        tips.transform.GetChild(3).gameObject.SetActive(false);
        tips.SetActive(false);

    }

    void Start()
    {
        // Set first so DealUIHat and other scripts reading the static instance find this round.
        _instance = this;
        coinimage = Destination.transform.position;
        coinImageinner = flycoin.transform.GetChild(1).gameObject.transform.position;
        POTS = GameObject.FindGameObjectsWithTag("pot");
        // 360 / 8 gives 45 degrees between neighbours on the spawn ring.
        angle = 360f / PlayerNum;
        Self = UnityEngine.Random.Range(0, 1);
        // Int overload: a value from 0 to 7, one per spawned player.
        Hatplayer = UnityEngine.Random.Range(0, PlayerNum);
        for (int i = 0; i < PlayerNum; i++)
        {
            // Angles are passed in radians and grow negative: i = 2 gives -90 degrees.
            SettingSpawnPos(i, -i * angle / 180 * Mathf.PI);
        }
        view = img[0].transform.parent as RectTransform;
        // Spacing between adjacent reel images, taken from the first two; the wrap step in
        // SelectPeople reuses it for every image.
        gap = Mathf.Abs(img[0].rectTransform.anchoredPosition.x - img[1].rectTransform.anchoredPosition.x);
        // An image counts as gone once it is a full gap left of the view's left edge, since rect.x
        // is that edge in local coordinates.
        edgeX = view.rect.x - gap;
    }
    public void Settinginfect()
        {
        // isexittime stays true for one second of accumulated frame time after it is set, then
        // clears and resets TansTime.
        if (isexittime)
        {
            TansTime += Time.deltaTime;
            if (TansTime >= 1)
            {
                isexittime = false;
                TansTime = 0;
            }
        }
    }

    void LateUpdate()
    {
        // Nothing here runs before the countdown ends or after the round has ended.
        if (!enterinner)
        {
            return;
        }
        Slider();
        SelectPeople();
        SetSecond();
  
    }

    void SelectPeople()
    {
        // Runs only while the reel is shown and no Hat player has been announced. SelectGm is the
        // time spent spinning, capped at 3 s.
        if (silderimg.activeSelf && (!enterselect) && issliderimg)
        {
            SelectGm += Time.deltaTime;
            // The angle falls from 100 degrees by 30 per second and is pinned at 10 from 3 s on.
            // Its sine scales the speed: at 0 s, sin 100 ≈ 0.98 moves the reel about 33 units in a
            // 1/60 s frame; at 3 s, sin 10 ≈ 0.17 gives about 5.8.
            float angle = (-30) * SelectGm + 100;
            if (SelectGm >= 3)
            {
                SelectGm = 3;
                angle = 10;

            }
            // sp转换为角度
            float sin = Mathf.Sin(angle * Mathf.PI /180.0f);
            float distance = Time.deltaTime * ROLL_SPEED * sin;
            for (int index = 0; index < img.Length; index++)
            {
                Image image = img[index];
                Vector2 newPosition = image.rectTransform.anchoredPosition;
                image.rectTransform.anchoredPosition = new Vector2(newPosition.x - distance, newPosition.y);
                //超过左边界则从右边回到原点
                if (image.rectTransform.anchoredPosition.x < edgeX)
                {
                    // The wrapped image goes one gap right of its left neighbour in the array,
                    // with image 0 using the last image, so the images form a loop.
                    int leftIndex = (index - 1);
                    if (leftIndex < 0)
                    {
                        leftIndex += img.Length;
                    }
                    //超过边界的图片移动到队列最右边
                    Image leftNeighbourImage = img[leftIndex];
                    // The reel stops at the first wrap after the 3 s cap, so the spin length
                    // depends on where the images sit.
                    if (SelectGm >= 3)
                    {
                        for (int index1 = 0; index1 < img.Length; index1++)
                        {
                            img[index1].gameObject.SetActive(false);

                        }
                        GMobj.SetActive(true);
                        // The announcement names and shows the Hat player drawn in Start; the reel
                        // position does not decide it.
                        int hatIndex = Hatplayer;
                        string hatName = DealUIHat._instance.bars[hatIndex].transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
                        GMobj.transform.GetChild(4).GetComponent<Text>().text = "(<color=#30F600>" + hatName + "</color>)" + "现在成为炸弹人";
                        GMobj.transform.GetChild(2).GetComponent<Image>().sprite = sprr[Hatplayer];

                        // DelayAppear starts the round one second after this announcement.
                        StartCoroutine(DelayAppear());
                        enterselect = true;
                        AllTimer.transform.gameObject.SetActive(true);
                        AllTimer.transform.parent.gameObject.SetActive(true);
                    }
                    // Runs on every wrap, including the one that stops the reel, so the loop stays
                    // evenly spaced.
                    image.rectTransform.anchoredPosition = new Vector2(leftNeighbourImage.rectTransform.anchoredPosition.x + gap, image.rectTransform.anchoredPosition.y);

                }
            }
         
        }
    }
    IEnumerator DelayAppear()
    {
        // After one second, swaps the reel and announcement for the player bars and runs
        // GameStart. It then raises Isenter and IsStartTimer, which isappeartip and the slider
        // refresh depend on.
        yield return new WaitForSeconds(1f);
        silderimg.SetActive(false);
        issliderimg = false;
        GMobj.SetActive(false);
        DealUIHat._instance.barAll.SetActive(true);
        GameStart();
        silder.SetActive(true);
        isslider = true;
        Isenter = true;
        IsStartTimer = true;
     
    }



    public void Slider()
    {
        // Refreshes at most five times a second, since each pass searches the scene by tag.
        slidertime += Time.deltaTime;
        if (slidertime > 0.2f)
        {
            slidertime = 0;
            if (silder.activeSelf && isslider)
            {
                GameObject[] currentPlayers = GameObject.FindGameObjectsWithTag("people");
                GameObject hatPlayer = GameObject.FindGameObjectWithTag("Hat");
                // Child 3 shows the Hat player, children 4 onward the remaining "people" players,
                // then the eliminated ones. For example, 5 people and 2 out fill children 4-8 and
                // 9-10, and the bar reads 2/8 = 0.25.
                silder.transform.GetChild(3).GetComponent<Image>().sprite = sprr[hatPlayer.GetComponent<BombPlayerAttribute>().index];
                for (int i = 4; i < 4 + currentPlayers.Length; i++)
                {
                    silder.transform.GetChild(i).GetComponent<Image>().sprite = sprr[currentPlayers[i - 4].GetComponent<BombPlayerAttribute>().index];
                }
                // 4 plus the number of people: the first child after the remaining players.
                int firstOutChild = currentPlayers.Length + 1 + 2 + 1;
                for (int b = firstOutChild; b < (currentList3.Count + firstOutChild); b++)
                {
                    // Reads indexlist by position in currentList3, so both lists must grow
                    // together.
                    silder.transform.GetChild(b).GetComponent<Image>().sprite = sprr[indexlist[b - firstOutChild]];
                }
                // 8f fixes the bar scale to the eight spawned players.
                silder.GetComponent<Slider>().value = (currentList3.Count) / 8f;


            }
        }
    }

    public void playAgain()
    {
        // Resets shared state, then picks a scene from build indices 1 to 3 not used since the
        // last reset. Once all three have been played, the list is cleared and the cycle starts
        // again.
        Mainscene.ResetParm();
        if (Mainscene.Randoms.Count == 3)
        {
            Mainscene.Randoms.Clear();
        }
        int sceneIndex;
        do
        {
            // Int overload: 1, 2 or 3.
            sceneIndex = UnityEngine.Random.Range(1, 4);
        } while (Mainscene.Randoms.Contains(sceneIndex));
        Mainscene.Randoms.Add(sceneIndex);
        SceneManager.LoadScene(sceneIndex);


    }

    public void FindThree()
    {
        // i = 7, 6, 5 fill threeImage 0, 1, 2 with first, second and third place.
        for (int i = 7; i > 4; i--)
        {
            threeImage[7 - i].sprite = sprr[indexlist[i]];
        }
        for (int i = 0; i < indexlist.Count; i++)
        {
            if (indexlist[i] == Self)
            {
                // Place is 8 - i. The score uses integer division before Floor: first gets 20,
                // second 10, third 6, eighth 2.
                order.text = "第" + (8 - i).ToString() + "名";
                score = Mathf.Floor(20 / (8 - i));
                return;
            }
        }
    }


    public void initRank()
    {
        // Walks indexlist from the winner down, so row 7 - i holds place 8 - i; indexlist and
        // coinlist need one entry per row. Example: i = 7 fills row 0 with 25 plus that player's
        // coins.
        for (int i = parentsd.childCount - 1; i >= 0; i--)
        {
            int playerIndex = indexlist[i];
            int coinCount = coinlist[i];
            parentsd.GetChild((7 - i)).GetChild(0).GetComponent<Image>().sprite = sprr[playerIndex];
            // Names come from the bar labels, the text DealUIHat.WorldToUgui writes during play.
            parentsd.GetChild((7 - i)).GetChild(1).GetComponent<Text>().text = DealUIHat._instance.bars[playerIndex].transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
            int order = (7 - i + 1);
            float total = rankarr[order - 1] + coinCount;
            parentsd.GetChild((7 - i)).GetChild(2).GetComponent<Text>().text = (total).ToString();
        }


    }

    public void matchUI()
    {
        for (int i = 0; i < silderimg.transform.childCount; i++)
        {
            // Applies one uniform scale, Login.login.rate, to every reel child.
            silderimg.transform.GetChild(i).transform.localScale = new Vector3(Login.login.rate, Login.login.rate, Login.login.rate);
        }
    }
    void Update()
    {

        Settinginfect();
        starttime += Time.deltaTime;

        // The pre-round countdown stops once enterinner is raised at its end.
        if (starttime > 0.01f && (!Isenter) && (!enterinner))
        {
            timer.gameObject.SetActive(true);
            GameTime -= Time.deltaTime;
            // With GameTime starting at 6, this shows 5, 4 and so on, and starts the round once
            // the floor reaches 0.
            AcutallyTime = Mathf.Floor(GameTime);
            timer.text = AcutallyTime.ToString();
            if (AcutallyTime < 1)
            {



                timer.text = "开始游戏!";
                matchUI();
                GameDescribe.SetActive(false);
                enterinner = true;
                BombFollowTarget._instance.music.clip = BombFollowTarget._instance.sound[0];
                BombFollowTarget._instance.music.Play();
                BombFollowTarget._instance.music.loop = true;
                // Hides the start screen and shows the title, which gives way to the reel after
                // two seconds.
                DealyEnter();

            }

        }
        if (enterinner)
        {
            AllGameTime -= Time.deltaTime;
            float second = Mathf.Floor(AllGameTime);
            // Called every frame, so at a ten-second mark coins are re-enabled for that whole
            // second.
            CoinAppear();
            AllTimer.text = (second).ToString();
            // The round ends either when the clock's floor drops below 1 or when isgameover is set
            // elsewhere. enterEnd keeps the second path from running again, and clearing
            // enterinner stops this block.
            if (second < 1 || (isgameover && (!enterEnd)))
            {
                enterinner = false;
                // All three tip flags are set so isappeartip shows nothing after the end.
                isswim = true;
                outGame = true;
                isstartHat = true;
                // Players still alive are appended in currentList order after the eliminated ones
                // (destroyed objects compare equal to null in Unity). They take the top places,
                // and the last one in currentList wins.
                for (int i = 0; i < currentList.Count; i++)
                {
                    if(currentList[i] != null)
                    {
                        currentList3.Add(currentList[i]);
                        indexlist.Add(currentList[i].GetComponent<BombPlayerAttribute>().index);
                        coinlist.Add(currentList[i].GetComponent<BombPlayerAttribute>().CoinNumber);
                    }
              
                }
                enterEnd = true;
                DealUIHat._instance.barAll.SetActive(false);
                silder.SetActive(false);
                isslider = false;
                g1.SetActive(false);
                ranks.SetActive(true);
                isgameover = true;
                initRank();
                initinterface.SetActive(true);
                // Fetches the current gold into DestinationTxt. DealtFlyText parses that text 2.5
                // s later, and int.Parse throws if it is not a whole number by then.
                JsonObject param = NetworkService.GetJson("uid", NetworkService.Getinstance().uid, "token", NetworkService.Getinstance().token);
                NetworkService.Getinstance().Request("connector.entryHandler.loadPlayer", param, (JsonObject arg) =>
                {
                    JsonObject player = arg["player"] as JsonObject;
                    DestinationTxt.text = player["gold"].ToString();

                }, NetworkService.ServerType.Game);

                timer.gameObject.SetActive(false);
                main.SetActive(true);
                flycoin.SetActive(false);
                // FindThree sets score, so it must run before score is shown below and before
                // DealtFlyText adds it.
                FindThree();
                StartCoroutine(DealtFly());
                coinnumber.text = (score).ToString();
                // Swaps the round music for the looping result music.
                BombFollowTarget._instance.music.Stop();
                BombFollowTarget._instance.music.clip = BombFollowTarget._instance.sound[1];
                BombFollowTarget._instance.music.loop = true;
                BombFollowTarget._instance.music.Play();

            }
        }



    }
    public void DealyEnter()
    {
        main.SetActive(false);
        title.gameObject.SetActive(true);
        StartCoroutine(DealtTitle());
        timer.gameObject.SetActive(false);
    }
    IEnumerator DealtTitle()
    {
        yield return new WaitForSeconds(2);
        title.gameObject.SetActive(false);
        silderimg.SetActive(true);
        issliderimg = true;
    }
    int GetRank()
    {
        // Returns the local player's parentsd row, 7 - i for position i in indexlist (row 0 is
        // first place), or -1 if it is not among the first eight entries.
        for (int i = 7; i >= 0; i--)
        {
            if (indexlist[i] == Self)
            {
                return (8 - (i + 1));
            }
        }
        return -1;
    }
 

    IEnumerator DealtFly()
    {

        yield return new WaitForSeconds(1);
        Transform parent = GameObject.Find("Canvas").transform;
        int rank = GetRank();
        Vector3 pos = new Vector3();
        // With -1, the coin starts from the zero vector instead of a table row.
        if (rank >= 0)
        {
            pos = parentsd.GetChild(rank).GetChild(3).transform.position;
            parentsd.GetChild(rank).GetChild(1).GetComponent<Text>().text += "(你)";
        }

        GameObject go = Instantiate(coinImage, pos, Quaternion.identity, parent);
        // BombCoinFly is added at runtime and started through its isfly flag.
        go.AddComponent<BombCoinFly>();
        go.GetComponent<BombCoinFly>().isfly = true;
        music.clip = sounds[0];
        music.Play();
        StartCoroutine(DealtFlyText());
        
    }

    IEnumerator DealtFlyText()
    {
        yield return new WaitForSeconds(1.5f);

        // Adds the round score to the displayed gold and sends the new total; the server reply is
        // ignored.
        float total = int.Parse(DestinationTxt.text) + score;
        DestinationTxt.text = total.ToString();
        JsonObject obj = NetworkService.GetJson("gold", total, "trophy", 0);
        NetworkService.Getinstance().Request("game.playerHandler.update", obj, (JsonObject arg) =>
        {


        }, NetworkService.ServerType.Game);
     
    }



    public void EndGame()
    {
        SceneManager.LoadScene(0);
    }
    void GameStart()
    {
        // The new tag drops this player from the "people" search in Slider.
        currentList[Hatplayer].tag = "Hat";
        if (Hatplayer == Self)
        {
            // A local holder keeps manual control at Speed_normal with a timer of 8 to 10 s, since
            // the int overload excludes 11. An AI holder runs to a random "pot" with 4 or 5 s.
            var moveplayer = currentList[Hatplayer].GetComponent<BombMove>();
            moveplayer.Speed = Speed_normal;
            moveplayer.InitSpeed = Speed_normal;
            moveplayer.transform.GetChild(6).gameObject.SetActive(true);
            currentList[Hatplayer].GetComponent<BombPlayerAttribute>().ZombExploreTime = UnityEngine.Random.Range(8, 11);
            isappeartip(1);

        }
        else
        {
            Animator animator = currentList[Hatplayer].GetComponent<Animator>();
            NavMeshAgent navMeshAgent = currentList[Hatplayer].GetComponent<NavMeshAgent>();
            navMeshAgent.speed = Speed_normal;
            animator.SetBool("isrun", true);
            navMeshAgent.SetDestination(POTS[UnityEngine.Random.Range(0, POTS.Length)].transform.position);
            currentList[Hatplayer].transform.GetChild(6).gameObject.SetActive(true);
            currentList[Hatplayer].GetComponent<BombPlayerAttribute>().ZombExploreTime = UnityEngine.Random.Range(4, 6);
        }
        // Every other AI player, neither the holder nor the local player, heads for a random point
        // 2 units around the holder at Hat_Speed with issDes cleared.
        for (int i = 0; i < currentList.Count; i++)
        {
            if (i != Hatplayer && i != Self)
            {
                Animator animator = currentList[i].GetComponent<Animator>();
                NavMeshAgent navMeshAgent = currentList[i].GetComponent<NavMeshAgent>();
                navMeshAgent.speed = Hat_Speed;
                animator.SetBool("isrun", true);
                navMeshAgent.SetDestination(RandomDis(currentList[Hatplayer]));
                navMeshAgent.isStopped = false;
                navMeshAgent.angularSpeed = 360f;
                currentList[i].GetComponent<BombPlayerAttribute>().issDes = false;
            }
        }


    }

    public void CoinAppear()
    {
        float second = Mathf.Floor(AllGameTime);
        // With AllGameTime starting at 61, the marks 50, 40, 30, 20 and 10 come about 11, 21, 31,
        // 41 and 51 s into the round.
        if (second == 10 || second == 20 || second == 30 || second == 40 || second == 50)
        {
            for (int a = 0; a < coins.Length; a++)
            {
                for (int i = 0; i < coins[a].transform.childCount; i++)
                {
                    coins[a].transform.GetChild(i).gameObject.SetActive(true);
                }
            }

        }
    }

    public Vector3 RandomDis(GameObject go)
    {
        // Picks a random whole-degree angle on a 2-unit circle around go, at go's height.
        Radius = 2;
        float positionx = go.transform.position.x;
        float positiony = go.transform.position.y;
        float positionz = go.transform.position.z;
        float angle = UnityEngine.Random.Range(0, 360) * Mathf.PI / 180;
        float dx = Radius * Mathf.Cos(angle);
        float dz = Radius * Mathf.Sin(angle);
        return new Vector3(positionx + dx, positiony, positionz + dz);
    }
    void SettingSpawnPos(int index, float angle) //计算位置
    {
        // Places the player on a ring of Radius 2 around SpawnPoint, with x and z swapped and x
        // negated. Angle 0 gives SpawnPoint + (0, 0, 2), and -90 degrees gives SpawnPoint + (2, 0,
        // 0).
        float dx = Radius * Mathf.Cos(angle);
        float dz = Radius * Mathf.Sin(angle);

        Vector3 pos = new Vector3((SpawnPoint.x - dz), SpawnPoint.y, (SpawnPoint.z + dx));
        // Each player faces away from the ring centre.
        Quaternion rotation = Quaternion.LookRotation(Vector3.ProjectOnPlane(pos - SpawnPoint, Vector3.up).normalized, Vector3.up);
        GameObject go = Instantiate(playerlist[index], pos, rotation);
        currentList.Add(go);
        // index ties this object to sprr, bars and indexlist.
        var atr = go.AddComponent<BombPlayerAttribute>();
        go.tag = "people";
        atr.index = index;
        atr.Speed = 1.5f;
        // Int overloads: SwimTime is 0 and playSwimTime is 200.
        atr.SwimTime = UnityEngine.Random.Range(0, 1);
        atr.playSwimTime = UnityEngine.Random.Range(200, 201);
        // Only the local player gets BombMove, the follow camera and the joystick listeners;
        // GameStart steers the others by NavMeshAgent.
        if (index == Self)
        {
            BombFollowTarget.player = go.transform;
            camera.GetComponent<BombFollowTarget>().enabled = true;
            go.AddComponent<BombMove>();
            var bombMove = go.GetComponent<BombMove>();
            etc.onMove.AddListener(bombMove.movestick);
            etc.onMoveEnd.AddListener(bombMove.Endmovestick);
            etc.onMoveStart.AddListener(bombMove.Startmovestick);
        }

    }
}
