/*
 * Spawns the eight roles in a ring at scene start, picks the one the local player controls, and
 * wires its joystick, camera and portrait. It can also turn a spawned role into a monster on
 * demand. Each spawned object gets a RoleAttriBute with its index, and CurrentplayList keeps the
 * objects in spawn order so index lookups match. Game-wide flags such as Gameover, win and Gm are
 * static, so other components read them through the class, and ReSetStatic clears them because a
 * new instance does not.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomMonster : MonoBehaviour
{
    //左侧转盘
    public ETCJoystick etc;
    //摄像机引用采取
    public Transform Camera;
    //8玩家游戏体
    public List<GameObject> playerlist;
    //对应的图片
    public List<GameObject> CurrentplayList;
    public Sprite[] image;


    private int PlayerNum;
    private Vector3 SpawnPoint;
    private float Radius = 1;
    private float angle;
    public int Monster = -1;
    public int Self = 0;
    /// <summary>
    /// Set in Awake so roles can reach this spawner; if more than one exists, the last Awake wins.
    /// </summary>
    public static RandomMonster _instance;
    /// <summary>
    /// 用来保存协议获取玩家信息的值
    /// </summary>
    Dictionary<uint, uint> valuelist;

    public static int win = 0;

    //静态参数化函数
    public static void ReSetStatic()
    {
        IsTransInitMoster = false;
        Gm = -1;
        Gameover = false;
        win = 0;

    }
    public static bool Gameover = false;

    void Awake()
    {
        //游戏没开始游戏体设置为-1 

        Monster = -1;
        _instance = this;
        valuelist = new Dictionary<uint, uint>();
    }




    void Start()
    {
        // Cleared before spawning because SettingSpawnPos appends, and list position must match
        // each role's index.
        CurrentplayList.Clear();

        //玩家数量为 8
        PlayerNum = 8;
        //转台生成点
        SpawnPoint = new Vector3(-1.23f, 0.25f, -3.85f);
        // With 8 players each role gets 45 degrees of the circle.
        angle = 360f / PlayerNum;



        // With integer bounds the upper bound is exclusive, so this yields 0 and the role at index
        // 0 is the local player.
        Self = Random.Range(0, 1);


        for (int i = 0; i < PlayerNum; i++)
        {
            // Degrees become radians and are negated; for i = 4 the angle is -π, giving sin 0 and
            // cos -1, so that role spawns one unit toward -z.
            SettingSpawnPos(i, (-1) * (i * angle) / 180 * Mathf.PI);
        }

    }


    /// <summary>
    /// 设置怪物属性
    /// </summary>
    /// <param name="index"></param>
    public void SettingMonister(int index)
    {
        RoleAttriBute role = CurrentplayList[index].GetComponent<RoleAttriBute>();
        role.Myrole = roletype.monster;
        role.Hp = 0;
        CurrentplayList[index].GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 2f;
        role.cupNum += 1;
        role.effectforce = 3;
        CurrentplayList[index].tag = "monster";

        role.GetComponent<Animator>().SetBool("iszombie", true);
        StartTime.st.numberBar.gameObject.SetActive(true);

        // Runs after the tag change so the recount includes this role as a monster.
        InfectNumber();
    }

    /// <summary>
    /// 设置玩家出生点 角度 以及出生时的各种属性
    /// </summary>
    /// <param name="index"></param>
    /// <param name="angle"></param>
    private void SettingSpawnPos(int index, float angle)
    {
        // Point on a circle of Radius around SpawnPoint; x is subtracted, so at angle -π/2
        // the spawn is one unit toward +x.
        float z = Radius * Mathf.Cos(angle);
        float x = Radius * Mathf.Sin(angle);
        Vector3 spawnPos = new Vector3(SpawnPoint.x - x, SpawnPoint.y, SpawnPoint.z + z);

        // Each role faces away from the ring centre, along its outward radius.
        Quaternion facing = Quaternion.LookRotation(Vector3.ProjectOnPlane(spawnPos - SpawnPoint, Vector3.up).normalized, Vector3.up);
        GameObject newobj = Instantiate(playerlist[index], spawnPos, facing);
        newobj.AddComponent<RoleAttriBute>();
        CurrentplayList.Add(newobj);
        RoleAttriBute role = newobj.GetComponent<RoleAttriBute>();
        role.index = index;

        // Monster is -1 unless changed before Start; in that case no index matches and every role
        // starts normal.
        if (index == Monster)
        {
            role.Myrole = roletype.monster;
            role.Hp = 0;
            role.effectforce = 3;
            role.CoinNum = 0;
            role.cupNum = 0;
            role.every1 = 0;
            role.every5 = 0;
            newobj.tag = "monster";
        }
        else
        {
            role.Myrole = roletype.normal;
            newobj.tag = "people";
            role.Hp = 100;
            role.effectforce = 0;
            role.CoinNum = 0;
            role.cupNum = 0;
            role.every1 = 0;
            role.every5 = 0;

        }




        if (index == Self)
        {
            role.isself = true;
            newobj.transform.GetChild(8).gameObject.SetActive(true);
            GetComponent<StartTime>().MyselfPic.sprite = image[index];
            newobj.AddComponent<Move>();
            followTarget.player = newobj.transform;
            Camera.GetComponent<followTarget>().enabled = true;

            etc.onMove.AddListener(newobj.GetComponent<Move>().movestick);
            etc.onMoveEnd.AddListener(newobj.GetComponent<Move>().Endmovestick);
            etc.onMoveStart.AddListener(newobj.GetComponent<Move>().Startmovestick);
        }



    }

    public void InfectNumber()
    {
        GameObject[] people = GameObject.FindGameObjectsWithTag("people");
        GameObject[] monsters = GameObject.FindGameObjectsWithTag("monster");
        StartTime.st.SetRoleNum(people, monsters);

    }

    public static bool IsTransInitMoster = false;
    public static int Gm = -1;
    // Update is called once per frame
    void Update()
    {

    }
}
