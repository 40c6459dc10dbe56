/*
 * Holds each role's health, coins and side, and drives its behaviour. Every 0.25 seconds, once 8
 * seconds have passed, SettingAi runs: monsters chase the nearest person, and people flee to far
 * pots or detour to nearer coins. People lose health near a monster until they convert, and they
 * regain it once a second when no monster is close. Other objects are found by tag on each tick,
 * so the people, monster, pot and Coin tags act as shared state, together with RandomMonster's
 * static Gameover flag and the DealUI and StartTime singletons. The Myrole setter and the AI use
 * the agent, animator and pots cached in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public enum roletype
{
    monster, normal
}
public class RoleAttriBute : MonoBehaviour
{
    private float ReturnBloodNum = 20;
    private float ReturnBloodTime = 1;
    private float AppearCoinTxt = 4;
    private float coinflyTime = 1;


    /// <summary>
    /// Stays -1 until the spawner assigns the role's slot; LateUpdate draws the health bar only for
    /// index 0 or above.
    /// </summary>
    public int index = -1;
    /// <summary>
    /// every5 is incremented when this role is converted, and every1 for each coin it picks up.
    /// </summary>
    public int every5 = 0;
    public int every1 = 0;
    private float coinCurrentflyTime = 0;
    public float infectLastTime = 0.5f;
    public float RotaSpeed = 120f;
    bool isResetName = false;
    /// <summary>
    /// Start replaces this array with all objects tagged pot, so its size is whatever the scene
    /// holds.
    /// </summary>
    private GameObject[] PotArr = new GameObject[13];
    private float InitReturnBlood;

    public float Hp = 0;

    private float EveryUpdate;
    public int CoinNum = 0;
    public int cupNum = 0;
    public int effectforce = 0;

    private bool issDes = false;
    public bool isself;

    //角色在Ai下使用  记录行为状态
    private float timer;

    private roletype myrole;
    /// <summary>
    /// Setting the role also toggles children 1 and 3: a monster shows both and sets the iszombie
    /// animator flag, while a normal role shows child 1 and hides child 3.
    /// </summary>
    public roletype Myrole
    {
        get
        {
            return myrole;
        }
        set
        {
            myrole = value;

            if (myrole == roletype.monster)
            {
                animator.SetBool("iszombie", true);
                transform.GetChild(1).gameObject.SetActive(true);
                transform.GetChild(3).gameObject.SetActive(true);
            }
            else if (myrole == roletype.normal)
            {
                transform.GetChild(1).gameObject.SetActive(true);
                transform.GetChild(3).gameObject.SetActive(false);
            }
        }
    }


    private NavMeshAgent agent;
    private NavTest navtest;
    private Animator animator;

    private Transform parents;
    private Camera mainCamera;

    // Use this for initialization
    void Start()
    {
        parents = GameObject.Find("Canvas").transform;
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        PotArr = GameObject.FindGameObjectsWithTag("pot");
        agent = transform.GetComponent<NavMeshAgent>();
        navtest = transform.GetComponent<NavTest>();
        animator = transform.GetComponent<Animator>();
    }




    private void Update()
    {
        //如果游戏结束 把抗不结束的怪物速度设为 0
        if (RandomMonster.Gameover)
        {

            // After game over only monsters are frozen, but every role stops running its AI.
            if (myrole == roletype.monster)
            {
                agent.speed = 0;
                agent.enabled = false;
            }
            return;
        }
        //每0.25秒更新一次玩家状态
        EveryUpdate += Time.deltaTime;
        timer += Time.deltaTime;


        // At 60 frames per second this fires about every 15 frames; the remainder past 0.25 is
        // discarded because the counter is reset to zero.
        if (EveryUpdate >= 0.25f)
        {
            EveryUpdate = 0;
            //游戏开始 8秒后更新游戏状态
            if (timer > 8)
            {
                SettingAi();
            }

        }

    }







    private void LateUpdate()
    {
        if (RandomMonster.Gameover) return;
        if (index >= 0)
        {
            //显示玩家的血量
            DealUI._instance.WorldToUgui(this.gameObject.transform.position, index, isself, myrole, isResetName, Hp);
            // Passed as false only on the first draw and as true afterwards.
            isResetName = true;

        }

        //不是怪物  每秒回
        ReturnBlood();

    }












    /// <summary>
    /// 角色行为ai
    /// </summary>
    public void SettingAi()
    {
        //不是自己是具有自动寻路功能
        if (!isself)
        {
            // A monster that is not the local player is steered by MonsterAi; a person flees and
            // then takes damage checks, and both collect coins.
            if (myrole == roletype.monster)
            {
                //怪物具有寻找玩家的能力
                MonsterAi();
            }
            else
            {
                NormalPeopleAi();
                CheckInfect();
            }
            FindCoin();
        }
        else
        {
            //如果是自己的话只需要 是否碰到怪物
            if (this.gameObject.tag == "people")
                CheckInfect();
            FindCoin();
        }


    }





    /// <summary>
    /// 不是怪物 附近没有怪物则恢复
    /// </summary>
    private void ReturnBlood()
    {
        if (myrole != roletype.monster)
        {
            // The timer accumulates before the no-monster check, so with no monsters it keeps
            // growing but no healing happens.
            InitReturnBlood += Time.deltaTime;
            GameObject[] monster = GameObject.FindGameObjectsWithTag("monster");
            if (monster.Length == 0) return;
            float sqrDistance = CheckMonster(monster);

            //每秒恢复20点
            if (InitReturnBlood >= 1 && sqrDistance > 1.2f)
            {
                // Healing needs at least a second of accumulated time and the nearest monster more
                // than about 1.1 units away (squared 1.2). The timer is not reset while a monster
                // is close, so healing fires as soon as the monster moves off. Example: Hp 90
                // becomes 110, then is clamped to 100.
                InitReturnBlood = 0;
                Hp += 20;
                if (Hp >= 100)
                {
                    Hp = 100;

                }
            }
        }
    }
    float CheckMonster(GameObject[] go)
    {
        GameObject nearest = FindMinDisObj(go, this.gameObject.transform.position);
        // Returns the squared distance, so callers compare it against squared thresholds.
        return (transform.position - nearest.transform.position).sqrMagnitude;
    }

    /// <summary>
    /// 判定玩家利益怪物太近了
    /// </summary>
    void CheckInfect()
    {
        GameObject[] go = GameObject.FindGameObjectsWithTag("monster");
        if (go.Length == 0) return;
        GameObject nearest = FindMinDisObj(go, this.gameObject.transform.position);

        //如果玩家离怪物太近  生命值就开始减少
        float sqrDistance = (transform.position - nearest.transform.position).sqrMagnitude;







        //瞬间掉血
        if (sqrDistance < 1.1f)
        {
            // Applied once per 0.25 second tick while the nearest monster is within squared
            // distance 1.1, so a full 100 Hp drops to 0 in five ticks, about 1.25 seconds;
            // regeneration cannot offset it because it needs squared distance above 1.2.
            Hp -= 20;

        }






        // Called every tick regardless of distance; it acts only once Hp has reached 0.
        IsInfect(nearest);


    }




    /// <summary>
    /// 玩家的行为
    /// </summary>
    public void NormalPeopleAi()
    {

        GameObject[] go = GameObject.FindGameObjectsWithTag("monster");
        if (go.Length == 0)
        {
            animator.SetBool("isrun", true);
            // Needs at least 13 pots; the drawn index is used only when a new destination is being
            // chosen.
            int potIndex = Random.Range(0, 13);
            // issDes latches the current destination until the agent is within 0.6 of it, so a new
            // pot is not chosen on every tick.
            if (!issDes && !agent.isStopped)
            {
                issDes = true;
                agent.SetDestination(PotArr[potIndex].transform.position);
                agent.speed = 2.4f;
                agent.angularSpeed = 3600;

            }

            if (Mathf.Abs(agent.remainingDistance) < 0.6)
            {
                issDes = false;
            }
            return;
        }
        GameObject nearest = FindMinDisObj(go, this.gameObject.transform.position);

        // Goal is the nearest coin when it is strictly closer than the nearest monster; otherwise
        // it is the monster itself, which means flee.
        GameObject goal = JudgeGetCoin(nearest);

        animator.SetBool("isrun", true);


        if (!issDes && !agent.isStopped)
        {
            issDes = true;


            // A flee target must be a pot at least 7 units from the monster; if none qualifies, no
            // destination is set this tick.
            if (FindMaxDisObj(nearest, PotArr) != null)
            {
                if (goal == nearest)
                {
                    agent.SetDestination(FindMaxDisObj(nearest, PotArr).transform.position);
                }
                else
                {
                    agent.SetDestination(goal.transform.position);
                }
            }

            agent.speed = 2.4f;
            agent.angularSpeed = 3600;


        }
        if (Mathf.Abs(agent.remainingDistance) < 0.6)
        {
            issDes = false;
        }
    }



    private void IsInfect(GameObject target)
    {

        // Once this role's tag and role become monster, it no longer reaches CheckInfect through
        // SettingAi, so this branch runs once per role.
        if (Hp <= 0)
        {

            this.gameObject.tag = "monster";

            #region

            // Instantiated names keep the prefab name as a prefix, so Contains matches roles
            // spawned from playerlist entries 0, 5 and 6, which play audioclip[2]; all others play
            // audioclip[1].
            if (transform.gameObject.name.Contains(RandomMonster._instance.playerlist[0].name) || transform.gameObject.name.Contains(RandomMonster._instance.playerlist[5].name) || transform.gameObject.name.Contains(RandomMonster._instance.playerlist[6].name))
            {
                DealUI._instance.music.clip = DealUI._instance.audioclip[2];
                DealUI._instance.music.Play();
            }
            else
            {
                DealUI._instance.music.clip = DealUI._instance.audioclip[1];
                DealUI._instance.music.Play();

            }

            #endregion

            this.Myrole = roletype.monster;
            this.agent.isStopped = true;
            GetComponent<NavTest>().enabled = true;
            animator.SetBool("isdie", true);
            animator.SetBool("iszombie", true);
            //金币+5
            RoleAttriBute role = target.GetComponent<RoleAttriBute>();
            role.CoinNum += 5;
            every5++;
            //金币飞行属性
            if (role.isself)
            {
                WorldToUgui(this.transform.position, false);
                StartTime.st.CoinUI.SetActive(true);
                StartTime.st.CoinUI.transform.GetChild(2).GetComponent<Text>().text = role.CoinNum.ToString();
                StartCoroutine(DelayHide());
            }
            // When the local player is converted, the tip is shown and DelayTansRole resumes its
            // agent after 1.5 seconds for the transform animation.
            if (isself)
            {
                StartTime.st.Settips();
                StartCoroutine(DelayTansRole());


            }
            // Recounts after the tag change so the displayed numbers include this conversion.
            RandomMonster._instance.InfectNumber();
        }

    }

    IEnumerator DelayTansRole()
    {
        yield return new WaitForSeconds(1.5f);

        //感染的动画 延时操作

        this.Myrole = roletype.monster;
        animator.SetBool("istranszom", true);
        this.agent.isStopped = false;

    }

    /// <summary>
    /// Sends the agent to a random pot far from the nearest monster, then logs the pot, the path
    /// status and whether the agent currently has a path.
    /// </summary>
    void Move()
    {
        GameObject[] go = GameObject.FindGameObjectsWithTag("monster");
        GameObject nearest = FindMinDisObj(go, this.gameObject.transform.position);

        if (FindMaxDisObj(nearest, PotArr) != null)
        {
            Vector3 pot = FindMaxDisObj(nearest, PotArr).transform.position;
            NavMeshPath path = new NavMeshPath();
            Debug.Log(pot);
            agent.CalculatePath(pot, path);
            agent.SetDestination(pot);
            Debug.Log("state" + path.status);
        }
        if (agent.hasPath)
        {
            Debug.Log("可到达");
        }
        else
        {
            Debug.Log("无法到达");
        }

    }

    /// <summary>
    /// 怪物的Ai
    /// </summary>
    private void MonsterAi()
    {
        GameObject[] go = GameObject.FindGameObjectsWithTag("people");
        GameObject nearest = FindMinDisObj(go, this.gameObject.transform.position);

        // A null result means no role is tagged people.
        if (nearest != null)
        {
            navtest.enabled = true;

            animator.SetBool("iszombie", true);
            animator.SetBool("isrun", true);

            navtest.targetpos = nearest.transform;
            agent.isStopped = false;
            agent.speed = 2;
            agent.angularSpeed = 3600;



        }
        else
        {
            // The Gameover check makes only the first monster that finds no people set win, point
            // the camera at CurrentplayList[Gm] and hide the match UI.
            if (!RandomMonster.Gameover)
            {
                RandomMonster.win = 1;
                RandomMonster.Gameover = true;
                followTarget._instance.v = RandomMonster._instance.CurrentplayList[RandomMonster.Gm];

                followTarget._instance.ischangeDis = true;


                //缩小摄像机
                DealUI._instance.barAll.SetActive(false);
                StartTime.st.timer.gameObject.SetActive(false);
                StartTime.st.timer.transform.parent.gameObject.SetActive(false);
                StartTime.st.numberBar.gameObject.SetActive(false);
            }


        }

    }

    /// <summary>
    /// 找到给定数组到自己最近的一个函数
    /// </summary>
    /// <param name="go"></param>
    /// <param name="mine"></param>
    /// <returns></returns>
    private GameObject FindMinDisObj(GameObject[] go, Vector3 mine)
    {
        if (go.Length != 0)
        {
            int index = 0;
            float min = Vector3.Distance(mine, go[0].transform.position);
            // Strict comparison keeps the earliest object on ties; an empty array returns null.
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

    /// <summary>
    /// 查找数组中离怪物较远的点
    /// </summary>
    /// <param name="monster">目标物体</param>
    /// <param name="go">目标地区</param>
    /// <returns></returns>
    private GameObject FindMaxDisObj(GameObject monster, GameObject[] go)
    {
        List<int> farIndices = new List<int>();

        if (go.Length != 0)
        {
            // Example: pots at 3, 8 and 12 units from the monster leave the last two, each chosen
            // with equal chance; if none is at 7 or more, the result is null.
            float maxdis = 7;

            for (int i = 0; i < go.Length; i++)
            {

                //由于计算距离时采用的是直线 不是路径 所以需要添加一些冗余
                if (Vector3.Distance(monster.transform.position, go[i].transform.position) >= maxdis)
                {
                    farIndices.Add(i);
                }
            }

            if (farIndices.Count == 0) return null;
            return go[farIndices[Random.Range(0, farIndices.Count)]];
        }
        return null;
    }



    /// <summary>
    /// 计算是否需要去拿金币
    /// </summary>
    /// <param name="monster"></param>
    /// <returns></returns>
    private GameObject JudgeGetCoin(GameObject monster)
    {
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");

        // With no coins, or with the monster at most as far as the nearest coin, the monster is
        // returned so the caller flees.
        if (coins.Length == 0) return monster;
        GameObject minCoin = FindMinDisObj(coins, this.gameObject.transform.position);

        float distance = Vector3.Distance(monster.transform.position, this.gameObject.transform.position);
        float coinDistance = Vector3.Distance(minCoin.transform.position, this.gameObject.transform.position);

        if (distance <= coinDistance) return monster;
        else return minCoin;
    }

    /// <summary>
    /// Ai找金币
    /// </summary>
    private void FindCoin()
    {
        // No pickups happen on ticks where AcutallyTime equals 75, 55, 35 or 15.
        if (StartTime.st.AcutallyTime == 75 || StartTime.st.AcutallyTime == 55 || StartTime.st.AcutallyTime == 35 || StartTime.st.AcutallyTime == 15)
        {
            return;
        }

        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");

        for (int i = 0; i < coins.Length; i++)
        {
            // Pickup radius is 0.8 units; the coin is deactivated at once, so it is not counted
            // again in this loop and inactive objects are not returned by later tag searches.
            if (coins[i].activeSelf && Vector3.Distance(this.transform.position, coins[i].transform.position) <= 0.8f)
            {
                coins[i].SetActive(false);
                CoinNum++;
                every1++;

                if (isself)
                {
                    WorldToUgui(this.transform.position, true);

                    AppearCoinTxt = 4;
                    StartTime.st.CoinUI.SetActive(true);
                    StartTime.st.CoinUI.transform.GetChild(2).GetComponent<Text>().text = CoinNum.ToString();
                }
            }
        }
    }

    public void WorldToUgui(Vector3 position, bool pickup)
    {
        // Spawns a coin effect under the Canvas and hands it to CoinFly; the sound plays only for
        // a pickup, not for a conversion reward.
        GameObject coin = Instantiate(DealUI._instance.sprite, parents);
        if (pickup)
        {
            DealUI._instance.music.clip = DealUI._instance.audioclip[0];
            DealUI._instance.music.Play();
        }

        coin.AddComponent<CoinFly>();
        coin.GetComponent<CoinFly>().Isbomb(false);
        coin.GetComponent<CoinFly>().isfly = true;
    }
    IEnumerator DelayHide()
    {
        yield return new WaitForSeconds(AppearCoinTxt);
    }
}
