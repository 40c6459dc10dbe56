/*
 * Runs one round's UI timeline. A 6-second countdown ends in DelayStart, which starts the
 * 80-second game timer and lets followTarget zoom the camera. When the zoom ends, followTarget
 * sets isPlayTitle; Update then shows the title and, two seconds later, the portrait roller.
 * LateUpdate scrolls the roller, slows it, and picks a monster through RandomMonster, after which
 * DelayAppear shows tips. When the timer reaches zero, Update marks the game over with win 2 and
 * passes control to followTarget for ranking. State is shared through statics: st is this instance
 * and isPlayTitle is a one-shot flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartTime : MonoBehaviour
{
    /// <summary>
    /// Roller speed in UI units per second before it is scaled by the easing sine in LateUpdate.
    /// </summary>
    private const float ROLL_SPEED = 2000f;
    public GameObject coinRank;
    public Transform parents;
    public GameObject ranks;
    public GameObject GameDescribe;
    public Button AgainBtn;
    public GameObject fog;
    public Button exit;
    public Camera rendcamera;
    public RawImage raw;
    public Image[] img;
    public Image colorwin;
    public GameObject CoinUI;
    public GameObject[] coin;
    public GameObject silderimg;
    public Slider slider;
    public Image[] rolenum;
    public GameObject numberBar;
    public Image title;
    /// <summary>
    /// Set by followTarget when the camera zoom finishes; Update consumes it once.
    /// </summary>
    public static bool isPlayTitle = false;
    public Text timer;
    public GameObject endgame;
    public GameObject tips;
    public GameObject GMobj;

    /// <summary>
    /// Statics outlive scene loads, so this must run before a new round reuses the flag.
    /// </summary>
    public static void ReSetStatic()
    {
        isPlayTitle = false;
    }
    /// <summary>
    /// Loads a random scene from 1 to 3 that is not yet in Mainscene.Randoms, so all three play
    /// before any repeats.
    /// </summary>
    public void Again()
    {
        Mainscene.ResetParm();
        // Clearing once all three are used keeps the do-while below from looping forever.
        if (Mainscene.Randoms.Count == 3)
        {
            Mainscene.Randoms.Clear();
        }
        int SceneIndex;
        do
        {
            // The int overload excludes the upper bound, giving 1, 2 or 3. Example: with Randoms
            // {2,3}, the loop repeats until it draws 1.
            SceneIndex = Random.Range(1, 4);

        } while (Mainscene.Randoms.Contains(SceneIndex) == true);
        Mainscene.Randoms.Add(SceneIndex);
        SceneManager.LoadScene(SceneIndex);
    }
  
    /// <summary>
    /// Scales every direct child of the roller uniformly by Login.login.rate.
    /// </summary>
    public void matchUI()
    {
        for(int  i=0;i< silderimg.transform.childCount ;i++)
        {
            silderimg.transform.GetChild(i).transform.localScale = new Vector3(Login.login.rate, Login.login.rate, Login.login.rate);
        }
    }
   
   
    public void EndGame()
    {
        SceneManager.LoadScene(0);
    }
    /// <summary>
    /// People fill the first slots, then monsters fill the rest, so monsters must hold at least
    /// rolenum.Length - people.Length entries.
    /// </summary>
    public void SetRoleNum(GameObject[] people,GameObject[] monsters)
    {
        for(int i = 0;i< people.Length;i++)
        {
          int roleIndex=  people[i].GetComponent<RoleAttriBute>().index;
            rolenum[i].sprite = RandomMonster._instance.image[roleIndex];
        }
        for (int i = 0; i < rolenum.Length-people.Length; i++)
        {
            int roleIndex = monsters[i].GetComponent<RoleAttriBute>().index;
            rolenum[people.Length+i].sprite = RandomMonster._instance.image[roleIndex];
        }
        // Float division gives the monster share of slots, e.g. 2 monsters over 5 slots sets the
        // slider to 0.4.
        slider.value = (float)monsters.Length/ rolenum.Length;
    }


    /// <summary>
    /// time is the pre-game countdown, GameTime the continuous round clock, and AcutallyTime its
    /// floor, shown on screen and read by CoinAppear and the timeout check.
    /// </summary>
    private float time;
    public float AcutallyTime = 0;
    private float GameTime;
    private bool isentermainGame = false;
    private bool isenter = false;
    private RectTransform view = null;
    private float edgeX = 0;
    private float gap = 0;
    private float SelectGm = 0;
    private bool enterselect = false;
    private bool FirstTip = false;
    private bool SecondTip = false;
    public GameObject go;
    public static StartTime st;
    public Image MyselfPic;
    public Text caltime;
    public Image bg;
    private void Start()
    {
        st = this;
        GameTime = 80;
        time = 6;
        AcutallyTime = 80;
        // The roller images must share one parent RectTransform and start evenly spaced, because
        // gap is taken from the first two.
        view = img[0].transform.parent as RectTransform;
        gap = Mathf.Abs(img[0].rectTransform.anchoredPosition.x - img[1].rectTransform.anchoredPosition.x);
        // rect.x is the parent rect's left edge in local units, so edgeX lies one spacing beyond
        // it. Example: a 600-wide centered rect with gap 150 gives -300 - 150 = -450.
        edgeX = view.rect.x - gap;

    }

    private void Update()
    {
        if(RandomMonster.Gameover == true)
        {
            return;
        }
        // Timeout path: win 2 is what followTarget.EndScore rewards. Setting v and ischangeDis
        // makes followTarget.MoveToGm start the ranking sequence.
        if(AcutallyTime<=0 && RandomMonster.Gameover == false)
        {
            RandomMonster.win = 2;
            RandomMonster.Gameover = true;
            followTarget._instance.v = RandomMonster._instance.CurrentplayList[RandomMonster.Gm];
            followTarget._instance.ischangeDis = true;
           DealUI._instance.barAll.SetActive(false);
            timer.gameObject.SetActive(false);
            timer.transform.parent.gameObject.SetActive(false);
            numberBar.gameObject.SetActive(false);
        }
        if (isentermainGame == true)
        {
           
            GameTime -= Time.deltaTime;
            // Example: GameTime 74.6 shows 74.
            AcutallyTime = Mathf.Floor(GameTime);
            // Runs every frame of the main game, so CoinAppear keeps matching for the whole second
            // AcutallyTime holds a trigger value.
            CoinAppear();
            timer.text = AcutallyTime.ToString();
        }
        if (isPlayTitle == true)
        {
            isPlayTitle = false;
            title.gameObject.SetActive(true);
            StartCoroutine(DelayPlayTitle());
        }
        // Floor of the countdown shows 5 down to 1 as time runs from 6 toward 1.
        if (isenter == false)
        {
            time -=Time.deltaTime;
            // RandomMonster is re-enabled every frame while the countdown runs.
            this.gameObject.GetComponent<RandomMonster>().enabled = true;
            caltime.text = Mathf.Floor(time).ToString();
            if (time < 1f)
            {
                isenter = true;
                caltime.text = "开始游戏！";
                matchUI();
                GameDescribe.SetActive(false);
                // isenter flips in the same step, so DelayStart starts only once.
                StartCoroutine(DelayStart());
            }
        }
     
    }

    /// <summary>
    /// Activating the roller here is what lets LateUpdate begin scrolling it.
    /// </summary>
    IEnumerator DelayPlayTitle()
    {
        yield return new WaitForSeconds(2f);
        title.gameObject.SetActive(false);
        silderimg.SetActive(true);
    }
    IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(1f);
        caltime.gameObject.SetActive(false);
        bg.gameObject.SetActive(false);
        exit.gameObject.SetActive(false);
        fog.gameObject.SetActive(true);
        go.gameObject.SetActive(false);
        timer.gameObject.SetActive(true);
        timer.transform.parent.gameObject.SetActive(true);
        isentermainGame = true;
        this.transform.GetComponent<RandomMonster>().enabled =true;
        // StartMove is the signal for followTarget.Update to begin the camera zoom.
        followTarget.StartMove = true;
        followTarget._instance.music.clip = followTarget._instance.sound[0];
        followTarget._instance.music.Play();
        DealUI._instance.barAll.SetActive(true);
    }
    /// <summary>
    /// Runs one second after the monster is picked; it hides the roller and announcement before
    /// showing tips.
    /// </summary>
    IEnumerator DelayAppear()
    {
        yield return new WaitForSeconds(1f);
        silderimg.SetActive(false);
        GMobj.SetActive(false);


        Settips();
    }

    /// <summary>
    /// Shows tip child 1 if the player's role is tagged "monster", otherwise tip child 2. FirstTip
    /// and SecondTip latch, so each tip appears at most once per instance, and Givetips hides it
    /// after 4 seconds. Returns early when no object is tagged "people" or the game is over.
    /// </summary>
    public void Settips()
    {
        if(GameObject.FindGameObjectsWithTag("people").Length == 0)
        {
            return;
        }
        if(RandomMonster.Gameover == true)
        {
            return;
        }
        // The component's tag is its GameObject's tag.
        if (RandomMonster._instance.CurrentplayList[RandomMonster._instance.Self].GetComponent<RoleAttriBute>().tag == "monster" && FirstTip == false)
        {
            tips.SetActive(true);
            FirstTip = true;
            tips.transform.GetChild(1).gameObject.SetActive(true);
            tips.transform.GetChild(2).gameObject.SetActive(false);
            StartCoroutine(Givetips());
            return;
        }
        if (SecondTip == false)
        {
            tips.SetActive(true);
            SecondTip = true;
            tips.transform.GetChild(2).gameObject.SetActive(true);
            tips.transform.GetChild(1).gameObject.SetActive(false);
            StartCoroutine(Givetips());
        }

    }

    public void CoinAppear()
    {
        // Coins respawn at 75, 55, 35 and 15 seconds left by re-enabling every child of each coin
        // group.
        if (AcutallyTime ==75||AcutallyTime==55||AcutallyTime==35||AcutallyTime==15)
        {
            for(int i = 0;i< coin.Length;i++)
            {
                for(int j = 0; j < coin[i].transform.childCount;j++)
                {
                    coin[i].transform.GetChild(j).gameObject.SetActive(true);
                }
               
            }
        }
    }
    IEnumerator Givetips()
    {
        yield return new WaitForSeconds(4f);
        tips.transform.GetChild(2).gameObject.SetActive(false);
        tips.transform.GetChild(1).gameObject.SetActive(false);
        tips.SetActive(false);
    }
    /// <summary>
    /// Scrolls the portrait roller left with easing until a monster is picked; enterselect then
    /// stops it for good.
    /// </summary>
    private void LateUpdate()
    {
        if(silderimg.activeSelf == true && enterselect == false)
        {
            SelectGm += Time.deltaTime;
            // Speed follows sin(100° - 30°·t): about 0.98 at t=0, 0.94 at t=1 and 0.64 at t=2.
            float angle = -30 * SelectGm + 100;
            // From 3 seconds the angle is pinned to 10°, a steady crawl of about 2000 × 0.174 ≈
            // 347 units per second.
            if (SelectGm >= 3f)
            {
                SelectGm = 3f;
                angle = 10f;
            }
            float sin = Mathf.Sin(angle * Mathf.PI / 180f);
            var roll = Time.deltaTime * ROLL_SPEED * sin;
            for (int i = 0; i < img.Length; i++)
            {
                var item = img[i];
                var pos = item.rectTransform.anchoredPosition;

                item.rectTransform.anchoredPosition = new Vector2(pos.x - roll, pos.y);

                // An image that passes edgeX wraps to one gap right of the previous array element,
                // which wrapped just before it; this keeps the roller a seamless ring if the array
                // is ordered left to right.
                if (item.rectTransform.anchoredPosition.x < edgeX)
                {
                    // Element 0 wraps behind the last element, e.g. with 5 images lastIndex
                    // becomes 4.
                    int lastIndex = i - 1;
                    if (lastIndex < 0)
                    {
                        lastIndex += img.Length;
                    }
                    if (SelectGm >= 3f)
                    {
                        // Stops only on a wrap whose lastIndex - 1 equals the current Monster
                        // value, e.g. with 5 images a wrap of element 0 checks Monster == 3.
                        if (RandomMonster._instance.Monster == lastIndex - 1)
                        {
                            for(int r = 0; r < img.Length; r++)
                            {
                                img[r].gameObject.SetActive(false);
                            }
                            GMobj.SetActive(true);
                            // The monster actually chosen is rolled fresh here: 0 or 1, replacing
                            // Monster.
                            int gm = RandomMonster._instance.Monster = Random.Range(0, 2);
                            GMobj.transform.GetChild(2).GetComponent<Image>().sprite = RandomMonster._instance.image[gm];
                            string name = DealUI._instance.bars[gm].transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
                        
                            // The chosen role's display name is read from its DealUI bar and
                            // wrapped in a rich-text color tag.
                            GMobj.transform.GetChild(4).GetComponent<Text>().text = "(" + "<color=#30F600>" +name +"</color>" + ")" + "现在成为僵尸";
                            StartCoroutine(DelayAppear());
                            RandomMonster.Gm = gm;
                            RandomMonster._instance.SettingMonister(gm);
                            // Latches the roller off, so the pick and DelayAppear happen once.
                            enterselect = true;                      
                       }  
                    }
                    // Runs on every wrap, including the stopping frame.
                    var last = img[lastIndex];
                    item.rectTransform.anchoredPosition = new Vector2(last.rectTransform.anchoredPosition.x + gap, item.rectTransform.anchoredPosition.y);
                   
                }
            }
        }
    }
}
