/*
 * Drives the local player from the joystick through a CharacterController. movestick accelerates
 * CurSpeed toward Speed, turns to face the stick direction and moves forward, while Startmovestick
 * and Endmovestick switch the run animation. All three do nothing before RandomPlayer's Isenter is
 * set or while the local player's PlayerAttriBute reports isSwim.
 */
using UnityEngine;

public class HatMove : MonoBehaviour
{
    public float RotaSpeed = 120;
    public float Accelerated = 40; // move acceleration
    public float Speed = 4.0f; // move speed
    public float InitSpeed = 4.0f;  //initial speed
    public const float AXIS_TO_SPEED_FACTOR = 6;
    public const int groundLayer = 7;
    public float CurSpeed;
    CharacterController Cc;
    Animator AnimController;

    void Start()
    {

    }
    private void Awake()
    {
        Cc = GetComponent<CharacterController>();
        AnimController = GetComponent<Animator>();

    }
    private void Update()
    {
        
    }

    public void Startmovestick()
    {
        if (!RandomPlayer._instance.Isenter || RandomPlayer._instance.currentList[RandomPlayer.Self].GetComponent<PlayerAttriBute>().isSwim)
        {
            return;
        }
        AnimController.SetBool("isrun", true);
    }
    public void Endmovestick()
    {
        if (!RandomPlayer._instance.Isenter || RandomPlayer._instance.currentList[RandomPlayer.Self].GetComponent<PlayerAttriBute>().isSwim)
        {
            return;
        }
        AnimController.SetBool("isrun", false);
    }


    public void movestick(Vector2 v)
    {
        if (!RandomPlayer._instance.Isenter || RandomPlayer._instance.currentList[RandomPlayer.Self].GetComponent<PlayerAttriBute>().isSwim)
        {
            return;
        }
        float moveX = ETCInput.GetAxis("Horizontal"); //Left->right
        float moveZ = ETCInput.GetAxis("Vertical"); //Back->forth


        // Both axes are negated, so pushing the stick up moves the player toward -Z in world
        // space.
        Vector3 direction = new Vector3(-moveX, 0, -moveZ); // a mixed directional variable
        float motionValue = direction.magnitude;

        if (motionValue > 0.01f)
        {
            // With Accelerated at 40, a 0.02 s frame adds 0.8; starting from InitSpeed 4 with
            // Speed 4, it is capped at once.
            CurSpeed += Time.deltaTime * Accelerated;
            if (CurSpeed > Speed)
            {
                CurSpeed = Speed;
            }
            Quaternion maxTargetRotation = Quaternion.LookRotation(Vector3.ProjectOnPlane(direction, Vector3.up), Vector3.up);
            // Quaternion.Lerp clamps its factor to 1, and deltaTime × 120 passes 1 for frames
            // longer than about 8 ms, so at 60 fps the turn is immediate.
            transform.rotation = Quaternion.Lerp(transform.rotation, maxTargetRotation, Time.deltaTime * RotaSpeed);
            AnimController.SetBool("isrun", true);
            Cc.Move(transform.forward * CurSpeed * Time.deltaTime);
        }
        else
        {
            // A stick near the centre (magnitude 0.01 or less) drops CurSpeed back to InitSpeed
            // for the next push.
            CurSpeed = InitSpeed;
        }
    }

}
