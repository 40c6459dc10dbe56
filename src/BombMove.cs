/*
 * Steers the local character from an on-screen joystick. The start and end callbacks switch the
 * run animation on and off. movestick turns the character toward the stick direction and moves it
 * through the CharacterController, with a short acceleration. All three do nothing before the
 * round is entered, or while the local player's entry in currentList is swimming.
 */
using UnityEngine;

public class BombMove : MonoBehaviour
{
    //一级轴转速度因子
    public const float AXIS_TO_SPEED_FACTOR = 6f;


    //地面层
    public const int groundLayer = 7;

    //当前速度
    public float CurSpeed = 0f;
    public float RotaSpeed = 120;
    public float Accelerated = 40f;

    //增加速度
    public float Speed = 4f;
    public float InitSpeed = 4f;


    CharacterController Cc;
    Animator AnimController;

    void Start()
    {

    }

    void Awake()
    {
        Cc = GetComponent<CharacterController>();
        AnimController = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update() { }

    public void Startmovestick()
    {
        if (!BombRandomPlayer._instance.Isenter || BombRandomPlayer._instance.currentList[BombRandomPlayer.Self].GetComponent<BombPlayerAttribute>().isSwim)
        {
            return;
        }
        AnimController.SetBool("isrun", true);
    }

    public void Endmovestick()
    {
        if (!BombRandomPlayer._instance.Isenter || BombRandomPlayer._instance.currentList[BombRandomPlayer.Self].GetComponent<BombPlayerAttribute>().isSwim)
        {
            return;
        }
        AnimController.SetBool("isrun", false);
    }

    public void movestick(Vector2 v)
    {
        if (!BombRandomPlayer._instance.Isenter || BombRandomPlayer._instance.currentList[BombRandomPlayer.Self].GetComponent<BombPlayerAttribute>().isSwim)
        {
            return;
        }
        // The direction comes from ETCInput's Horizontal and Vertical axes, with both axes
        // negated.
        float h = ETCInput.GetAxis("Horizontal");
        float z = ETCInput.GetAxis("Vertical");
        //根据上面得到的 水平，垂直建立一个新的向量。
        Vector3 direction = new Vector3(-h, 0f, -z);
        //定义一个float类型的变量并且等于（人物与移动指针的距离）
        float mag = direction.magnitude;
        //声明一个数值如果（主角与移动指针的距离 >0.01）
        if (mag > 0.01f)
        {
            // Speed climbs at 40 per second up to the cap of 4. Starting from a CurSpeed of 0 at
            // 60 frames per second, that is about 0.67 per frame, so full speed comes within
            // roughly six frames.
            CurSpeed += Time.deltaTime * Accelerated;
            //如果（角色的移动速度>y值的速度）
            if (CurSpeed > Speed)
            {
                //那么X值的速度等于X值速度
                CurSpeed = Speed;
            }
            //声明 Quaternion 变量，并让他等于 自身朝向目标方向的前进的 值
            Quaternion dirRot = Quaternion.LookRotation(Vector3.ProjectOnPlane(direction, Vector3.up), Vector3.up);
            // Quaternion.Lerp clamps t to 1, and 120 × deltaTime is above 1 at any frame rate
            // under 120, so the turn is usually immediate.
            transform.rotation = Quaternion.Lerp(this.transform.rotation, dirRot, Time.deltaTime * RotaSpeed);
            AnimController.SetBool("isrun", true);
            Cc.Move(this.transform.forward * CurSpeed * Time.deltaTime);

        }
        else
        {
            // Letting go of the stick resets the speed, so the next push starts again from
            // InitSpeed.
            CurSpeed = InitSpeed;
        }
    }
}
