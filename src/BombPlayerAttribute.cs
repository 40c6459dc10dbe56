/*
 * Controls one character in a bomb-passing round. The holder is tagged "Hat" and everyone else is
 * tagged "people". About every 0.1 seconds, Update collects nearby coins, runs the chasing or
 * fleeing AI, and checks whether a single character is left. The bomb passes on close contact, and
 * the holder's index is kept in BombRandomPlayer's Hatplayer. LateUpdate runs the holder's
 * explosion countdown and the swim cycle every frame. When the bomb explodes, DelayDes hands it to
 * the nearest person, records the eliminated character and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.AI;

public class BombPlayerAttribute : MonoBehaviour
{
    public List<Transform> list = new List<Transform>();
    public Camera mainCamera;
    public Transform canvas;

    /// <summary>
    /// Coins this character has picked up. The count is copied into coinlist when the character is
    /// eliminated.
    /// </summary>
    public int CoinNumber;
    private bool isResetName;
    /// <summary>
    /// Time.time of the last escape point chosen by FindDestination, which limits re-picks to one
    /// every 2 seconds.
    /// </summary>
    private float lastPickTime;
    //炸弹检查时间
    public float ExploreTime;
    public float ZombExploreTime;
    /// <summary>
    /// SwimTime threshold that starts a swim phase lasting Swim_Time seconds.
    /// </summary>
    public float playSwimTime;
    private float Swim_Time = 3f;
    private float GetHatTime;
    //个人排名
    public int Score;
    //摔帽子时间
    public float HatExitTime;
    //水中时间获取
    public float SwimTime;
    //开始游泳时间
    public float StartSwimTime;

    public float Speed;
    //计时器动画
    public Animator an;
    public NavMeshAgent agent;
    /// <summary>
    /// While false, BombNormalPeopleAi picks a fresh escape point straight away instead of waiting
    /// for the 2-second throttle.
    /// </summary>
    public bool issDes = true;
    //是否进入水里
    public bool isSwim;
    /// <summary>
    /// Position of this character in currentList. The UI marker in Update runs only once this is 0
    /// or more.
    /// </summary>
    public int index = -1;
    /// <summary>
    /// Accumulates frame time so the AI block runs about ten times a second instead of every frame.
    /// </summary>
    private float ReUpdate = 0f;
    public bool endfly = true;
    public bool MoreThanHatTime = true;
    void Start()
    {
        canvas = GameObject.Find("Canvas").transform;
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        an = GetComponent<Animator>();
    }

    void Update()
    {
        ReUpdate += Time.deltaTime;
        if (ReUpdate > 0.1f)
        {
            ReUpdate = 0;
            if (!BombRandomPlayer._instance.Isenter || BombRandomPlayer._instance.isgameover)
            {
                return;
            }
            // Coin pickup runs for every character, the holder included.
            FindCoin();

            if (gameObject.tag == "people")
            {
                // The local player is not steered by the AI. Its tick only checks whether it
                // touches the holder and takes the bomb. A local holder gets no AI tick at all.
                if (index != BombRandomPlayer.Self)
                {
                    BombNormalPeopleAi();
                }
                else
                {
                    SelfNormalPeopleAi();
                }
            }
            else if (gameObject.tag == "Hat")
            {
                if (index != BombRandomPlayer.Self)
                {
                    HatNotSelf(true);
                }
            }
            CheckRank();
        }
        // The screen marker is updated every frame, outside the 0.1-second throttle.
        if (index >= 0)
        {

            bool hat = false;
            if (gameObject.tag == "people")
            {
                hat = false;
            }
            else if (gameObject.tag == "Hat")
            {
                hat = true;
            }
            if (index == RandomPlayer.Self)
            {
                DealUIHat._instance.WorldToUgui(this.gameObject.transform.position, index, true, hat, isResetName);
            }
            else
            {

                DealUIHat._instance.WorldToUgui(this.gameObject.transform.position, index, false, hat, isResetName);
            }
            // isResetName is false only on the first call, so DealUIHat sees a first-time flag
            // once.
            isResetName = true;
        }
    }

    public void CheckRank()
    {
        // Destroyed characters compare equal to null through Unity's overloaded ==, so only live
        // entries are counted.
        int count = 0;
        for (int i = 0; i < BombRandomPlayer._instance.currentList.Count; i++)
        {
            if (BombRandomPlayer._instance.currentList[i] != null)
            {
                count++;
            }
        }
        // With one character left, the game ends after one second.
        if (count == 1)
        {
            StartCoroutine(delaytime());
        }
    }

    //自己扔炸弹
    public void SelfNormalPeopleAi()
    {
        // If the holder's entry has been destroyed, the holder index is recovered from whichever
        // object is currently tagged "Hat".
        if (BombRandomPlayer._instance.currentList[BombRandomPlayer._instance.Hatplayer] == null)
        {
            BombRandomPlayer._instance.Hatplayer = GameObject.FindGameObjectWithTag("Hat").GetComponent<BombPlayerAttribute>().index;
        }
        // The squared distance is compared with 0.7, which is a real distance of about 0.84. Check
        // compares the plain distance with 0.7.
        float sqrDistance = (this.gameObject.transform.position - BombRandomPlayer._instance.currentList[BombRandomPlayer._instance.Hatplayer].transform.position).sqrMagnitude;
        // A pass needs the agent to be running, contact, no active pass cooldown (isexittime), and
        // a holder that is not swimming.
        if (agent.isStopped == false && sqrDistance < 0.7f && BombRandomPlayer._instance.isexittime == false && BombRandomPlayer._instance.currentList[BombRandomPlayer._instance.Hatplayer].GetComponent<BombPlayerAttribute>().isSwim == false)
        {
            gameObject.tag = "Hat";

            // The old holder is read before Hatplayer is overwritten, because afterwards that
            // index points at this character.
            var holder = BombRandomPlayer._instance.currentList[BombRandomPlayer._instance.Hatplayer];
            holder.tag = "people";
            PlayEffect(holder, this.gameObject);
            BombRandomPlayer._instance.Hatplayer = index;
            if (gameObject == BombRandomPlayer._instance.currentList[BombRandomPlayer.Self])
            {
                // The integer Random.Range excludes its upper bound, so the local player's fuse is
                // 8, 9 or 10 seconds and other characters get 4 or 5.
                ZombExploreTime = UnityEngine.Random.Range(8, 11);
            }
            else
            {
                ZombExploreTime = UnityEngine.Random.Range(4, 6);
            }
            BombRandomPlayer._instance.isappeartip(1);
        }
    }


    /// <summary>
    /// Picks a random point at least 7 units from monster; with no such point, the farthest one.
    /// </summary>
    GameObject FindMaxDisObj(GameObject monster, GameObject[] go)
    {
        List<int> list = new List<int>();
        int index = 0;
        if (go.Length != 0)
        {
            // Pot points at least 7 units from the holder count as safe candidates.
            float farDistance = 7;
            for (int i = 0; i < go.Length; i++)
            {
                if (Vector3.Distance(monster.transform.position, go[i].transform.position) >= farDistance)
                {
                    list.Add(i);
                }
                // The farthest point is tracked as a fallback. For distances 3, 9 and 12, index 1
                // or 2 is picked at random. For distances 2 and 5, neither reaches 7, so index 1
                // is returned.
                if (Vector3.Distance(monster.transform.position, go[i].transform.position) > Vector3.Distance(monster.transform.position, go[index].transform.position))
                {
                    index = i;
                }
            }
            if (list.Count != 0)
            {
                index = list[UnityEngine.Random.Range(0, list.Count)];
            }
            return go[index];
        }
        return null;
    }


    /// <summary>
    /// Returns the closest object, or null for an empty array. The strict &lt; keeps the earliest
    /// entry when two are tied.
    /// </summary>
    GameObject FindMinDisObj(GameObject[] go, Vector3 mine)
    {
        if (go.Length != 0)
        {
            int index = 0;
            float min = Vector3.Distance(mine, go[0].transform.position);
            for (int i = 1; i < go.Length; i++)
            {
                float dis = Vector3.Distance(mine, go[i].transform.position);
                if (dis < min)
                {
                    index = i;
                    min = dis;
                }
            }
            return go[index];
        }
        return null;
    }

    //逃避
    public void BombNormalPeopleAi()
    {
        // A swimming runner stands still but can still take the bomb through Check.
        if (isSwim)
        {
            agent.isStopped = true;
            Check();
        }
        else
        {
            an.SetBool("isrun", true);
            agent.isStopped = false;
            var hat = GameObject.FindGameObjectWithTag("Hat");
            if (hat != null)
            {
                // isStopped has just been set to false. So this branch runs whenever issDes is
                // false, heading at Hat_Speed to a safe pot point chosen at once.
                if (agent.isStopped == false && isSwim == false && BombRandomPlayer._instance.Isenter == true && issDes == false)
                {
                    issDes = true;
                    var destination = FindMaxDisObj(hat, BombRandomPlayer._instance.POTS).transform.position;
                    an.SetBool("isrun", true);
                    agent.SetDestination(destination);
                    this.agent.isStopped = false;
                    agent.angularSpeed = 360;
                    agent.speed = BombRandomPlayer.Hat_Speed;
                }
                else
                {
                    FindDestination(hat);
                }
                // Once within 0.5 units of the goal, the next tick picks a new escape point
                // without waiting.
                if (Mathf.Abs(agent.remainingDistance) < 0.5f)
                {
                    issDes = false;
                }
                Check();
            }
        }
    }

    private void FindDestination(GameObject go)
    {
        // This runs only about ten times a second.
        if (Time.time - lastPickTime > 2f)
        {
            lastPickTime = Time.time;
            agent.SetDestination(FindMaxDisObj(go, BombRandomPlayer._instance.POTS).transform.position);
        }
    }

    //找到帽子
    public void Check()
    {
        if (BombRandomPlayer._instance.currentList[BombRandomPlayer._instance.Hatplayer] == null)
        {
            BombRandomPlayer._instance.Hatplayer = GameObject.FindGameObjectWithTag("Hat").GetComponent<BombPlayerAttribute>().index;
        }

        // Any runner that comes within 0.7 units of a holder who is not swimming takes the bomb,
        // unless the pass cooldown is active.
        if (Vector3.Distance(BombRandomPlayer._instance.currentList[BombRandomPlayer._instance.Hatplayer].transform.position, this.transform.position) < 0.7f && BombRandomPlayer._instance.isexittime == false && BombRandomPlayer._instance.currentList[BombRandomPlayer._instance.Hatplayer].GetComponent<BombPlayerAttribute>().isSwim == false)
        {
            gameObject.tag = "Hat";
            var holder = BombRandomPlayer._instance.currentList[BombRandomPlayer._instance.Hatplayer];
            holder.tag = "people";
            var holderAttribute = holder.GetComponent<BombPlayerAttribute>();
            // A non-local old holder has its agent stopped, so it does not keep moving straight
            // after the pass.
            if (BombRandomPlayer._instance.Hatplayer != BombRandomPlayer.Self)
            {
                holderAttribute.agent.isStopped = true;
            }
            PlayEffect(holder, this.gameObject);
            BombRandomPlayer._instance.Hatplayer = index;
            if (this.gameObject == BombRandomPlayer._instance.currentList[BombRandomPlayer.Self])
            {
                ZombExploreTime = UnityEngine.Random.Range(8, 11);
            }
            else
            {
                ZombExploreTime = UnityEngine.Random.Range(4, 6);
            }
            BombRandomPlayer._instance.isappeartip(1);
        }
    }

    /// <summary>
    /// Moves the bomb marker (child 6) from oldHolder to newHolder, plays a pass sound, and sets
    /// isexittime to block immediate passes back.
    /// </summary>
    public void PlayEffect(GameObject oldHolder, GameObject newHolder)
    {
        if (BombRandomPlayer._instance.isgameover)
        {
            return;
        }
        // After the local player has exploded, the camera follows each new holder.
        if (BombRandomPlayer._instance.SelfDestory == true)
        {
            BombFollowTarget.player = newHolder.transform;
        }

        // This component belongs to the new holder in both shown calls. Characters whose names
        // contain the names of playerlist entries 5, 6 or 7 get sounds[2], and the rest get
        // sounds[1].
        if (transform.gameObject.name.Contains(BombRandomPlayer._instance.playerlist[7].name) || transform.gameObject.name.Contains(BombRandomPlayer._instance.playerlist[5].name) || transform.gameObject.name.Contains(BombRandomPlayer._instance.playerlist[6].name))
        {
            BombRandomPlayer._instance.music.clip = BombRandomPlayer._instance.sounds[2];
            BombRandomPlayer._instance.music.Play();
        }
        else
        {
            BombRandomPlayer._instance.music.clip = BombRandomPlayer._instance.sounds[1];
            BombRandomPlayer._instance.music.Play();
        }
        oldHolder.transform.GetChild(6).gameObject.SetActive(false);
        newHolder.transform.GetChild(6).gameObject.SetActive(true);
        // While this stays true, the contact passes in SelfNormalPeopleAi and Check are skipped.
        BombRandomPlayer._instance.isexittime = true;
    }

    //机会去抢
    public void HatNotSelf(bool ishat = true)
    {
        if (isSwim)
        {
            agent.isStopped = true;
        }
        else
        {
            // The holder chases whichever runner is nearest right now, turning almost instantly at
            // an angularSpeed of 3600.
            GameObject[] people = GameObject.FindGameObjectsWithTag("people");
            GameObject nearest = FindMinDisObj(people, transform.position);
            if (nearest != null)
            {
                an.SetBool("isrun", true);
                agent.SetDestination(nearest.transform.position);
                agent.isStopped = false;
                agent.speed = BombRandomPlayer.Speed_normal;
                agent.angularSpeed = 3600;
            }
            else
            {
                // With no runners left, the game ends after one second.
                StartCoroutine(delaytime());
            }
        }
    }

    /// <summary>
    /// Runs after every Update, so the explosion and swim timers advance every frame and are not
    /// throttled.
    /// </summary>
    void LateUpdate()
    {
        if (!BombRandomPlayer._instance.Isenter || BombRandomPlayer._instance.isgameover)
        {
            return;
        }
        //检查爆炸
        Explore();
        //检查下水
        SwimTime += Time.deltaTime;
        // Once SwimTime reaches playSwimTime, the character swims for Swim_Time (3 seconds) with
        // child 5 shown. Then the cycle restarts.
        if (SwimTime >= playSwimTime)
        {
            isSwim = true;
            if (isSwim)
            {
                if (gameObject == BombRandomPlayer._instance.currentList[BombRandomPlayer.Self])
                {
                    BombRandomPlayer._instance.isappeartip(3);
                }
                transform.GetChild(5).gameObject.SetActive(true);
                an.SetBool("isrun", false);
                StartSwimTime += Time.deltaTime;
                if (StartSwimTime >= Swim_Time)
                {
                    isSwim = false;
                    StartSwimTime = 0;
                    transform.GetChild(5).gameObject.SetActive(false);
                    // Random.Range(200, 201) on integers always returns 200, so the next swim
                    // starts 200 seconds later.
                    playSwimTime = UnityEngine.Random.Range(200, 201);
                    SwimTime = 0;
                    an.SetBool("isrun", true);
                }
            }
        }
    }

    //原地爆炸
    void Explore()
    {
        // Only the current holder counts down. Every other character's timer stays at 0, so a bomb
        // that returns to a character starts a full fuse.
        if (BombRandomPlayer._instance.Hatplayer == index)
        {
            ExploreTime += Time.deltaTime;
            if (ExploreTime >= ZombExploreTime)
            {
                //爆炸
                gameObject.transform.GetChild(1).gameObject.SetActive(false);
                gameObject.transform.GetChild(6).gameObject.SetActive(false);
                if (gameObject == BombRandomPlayer._instance.currentList[BombRandomPlayer.Self])
                {
                    gameObject.transform.GetChild(8).gameObject.SetActive(false);
                }
                // DelayDes calls Destroy, but Unity destroys the object only after the current
                // frame's updates, so transform stays readable on the next lines.
                DelayDes();
                // The effect spawns 0.2 units below and 2.5 units ahead on z.
                Vector3 effectPos = new Vector3(transform.position.x, transform.position.y - 0.2f, transform.position.z + 2.5f);
                //播放爆炸特效
                Instantiate(BombRandomPlayer._instance.exploreeffect, effectPos, Quaternion.identity);
                if (gameObject == BombRandomPlayer._instance.currentList[BombRandomPlayer.Self])
                {
                    BombRandomPlayer._instance.isappeartip(2);
                }
                return;
            }
        }
        else
        {
            ExploreTime = 0f;
        }
    }

    private IEnumerator delaytime()
    {
        // Sets isgameover one second after the coroutine starts.
        yield return new WaitForSeconds(1);
        BombRandomPlayer._instance.isgameover = true;
    }

    /// <summary>
    /// With no "people" left, nearest is null and GetComponent throws.
    /// </summary>
    public void DelayDes()
    {
        // Passes the bomb to the nearest runner and gives them a new fuse. It then appends this
        // character's object, index and coin count to three lists that stay in the same order.
        GameObject[] people = GameObject.FindGameObjectsWithTag("people");
        GameObject nearest = FindMinDisObj(people, transform.position);
        var next = nearest.GetComponent<BombPlayerAttribute>();
        next.gameObject.tag = "Hat";
        BombRandomPlayer._instance.isappeartip(1);
        next.transform.GetChild(6).gameObject.SetActive(true);
        if (this.gameObject == BombRandomPlayer._instance.currentList[BombRandomPlayer.Self])
        {
            BombRandomPlayer._instance.SelfDestory = true;
            BombFollowTarget.player = next.transform;
        }

        if (next.gameObject == BombRandomPlayer._instance.currentList[BombRandomPlayer.Self])
        {
            next.ZombExploreTime = UnityEngine.Random.Range(8, 11);
        }
        else
        {
            next.ZombExploreTime = UnityEngine.Random.Range(4, 6);
        }
        BombRandomPlayer._instance.Hatplayer = next.index;
        BombRandomPlayer._instance.currentList3.Add(gameObject);
        BombRandomPlayer._instance.indexlist.Add(index);
        BombRandomPlayer._instance.coinlist.Add(CoinNumber);
        // The game ends once the seventh elimination is recorded.
        if (BombRandomPlayer._instance.currentList3.Count == 7)
        {
            StartCoroutine(delaytime());
        }
        Destroy(gameObject);
        DealUIHat._instance.hide();
    }

    /// <summary>
    /// Returns the monster if there are no coins or if the monster is at least as close as the
    /// nearest coin. Otherwise it returns that coin.
    /// </summary>
    private GameObject JudgeGetCoin(GameObject monster)
    {
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        if (coins.Length == 0)
        {
            return monster;
        }
        GameObject minCoin = FindMinDisObj(coins, this.gameObject.transform.position);
        float distance = Vector3.Distance(monster.transform.position, this.gameObject.transform.position);
        float coinDistance = Vector3.Distance(minCoin.transform.position, this.gameObject.transform.position);
        if (distance <= coinDistance)
        {
            return monster;
        }
        else
        {
            return minCoin;
        }
    }

    private void FindCoin()
    {
        // Pickup pauses while the floored game time is 10, 20, 30, 40 or 50. For example, at 20.4
        // seconds the floor is 20, so no coins are taken during that second.
        float gameTime = Mathf.Floor(BombRandomPlayer._instance.AllGameTime);
        if (gameTime == 10 || gameTime == 20 || gameTime == 30 || gameTime == 40 || gameTime == 50)
        {
            return;
        }
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        for (int i = 0; i < coins.Length; i++)
        {
            if (coins[i].activeSelf == true)
            {
                float distance = Vector3.Distance(this.transform.position, coins[i].transform.position);
                // Coins within 0.8 units are switched off and counted rather than destroyed.
                if (distance <= 0.8f)
                {
                    coins[i].SetActive(false);
                    CoinNumber++;
                    if (index == BombRandomPlayer.Self)
                    {
                        // For the local player only, a flying coin is spawned and the counter in
                        // flycoin's child 2 is updated.
                        WorldToUgui(transform.position, true);
                        BombRandomPlayer._instance.flycoin.SetActive(true);
                        BombRandomPlayer._instance.flycoin.transform.GetChild(2).GetComponent<Text>().text = CoinNumber.ToString();
                    }
                }
            }
        }

    }

    /// <summary>
    /// Projects a point slightly offset from the character (x − 0.1, z + 0.8) to the screen. It
    /// then creates a coinImage under the canvas, plays the pickup sound when pickup is true, and
    /// sets the coin's CoinFly to fly in bomb mode.
    /// </summary>
    public void WorldToUgui(Vector3 position, bool pickup)
    {
        //实现UGUI的重叠 
        Vector2 viewPos = mainCamera.WorldToScreenPoint(new Vector3(position.x - 0.1f, position.y, position.z + 0.8f));
        Vector2 screenViewPos = new Vector2(Screen.width, Screen.height);
        Vector2 uguiPos = viewPos - screenViewPos / 2;
        var coin = Instantiate(BombRandomPlayer._instance.coinImage, canvas);
        if (pickup)
        {
            BombRandomPlayer._instance.music.clip = BombRandomPlayer._instance.sounds[0];
            BombRandomPlayer._instance.music.Play();
        }

        coin.AddComponent<CoinFly>();
        coin.GetComponent<CoinFly>().Isbomb(true);
        coin.GetComponent<CoinFly>().isfly = true;
    }
}
