/*
 * Moves a character with a CharacterController from on-screen joystick input and sets the run
 * animation. Awake finds the NavMeshAgent, the "myjoystick" object and the main camera, and
 * OnEnable caches the controller and Animator and resets the speed. movestick reads the ETCInput
 * axes, raises CurSpeed toward Speed, turns toward the input direction and moves along the
 * character's facing; when there is no input it resets to InitSpeed. Movement waits until
 * followTarget._instance.isfinshmove is true and stops once RandomMonster.Gameover is set.
 */
using UnityEngine;
using UnityEngine.AI;

public class Move : MonoBehaviour
{
	[Header("加速度")]
	public float Accelerated = 40f;

	[Header("最大移动速度")]
	public float Speed = 2.4f;

	[Header("初始速度")]
	public float InitSpeed = 2.4f;
	private float _downSpeed;

	public float Gravity = 10f;
	public float RotaSpeed = 120f;

	public const int groundLayer = 7;

	private Camera camera;
	public GameObject go;
	public float CurSpeed;

	private CharacterController Cc;

	private Animator AnimController;


	private Vector3 targetPosition;  // 目标移动的位置谢谢 
	NavMeshAgent agent;
	public const float AXIS_TO_SPEED_FACTOR = 6.0f;
	void Awake()
	{
		agent = transform.GetComponent<NavMeshAgent>();
		go = GameObject.Find("myjoystick");
		camera = GameObject.Find("Main Camera").GetComponent<Camera>();
	}

	void OnEnable()
	{
		// Components are looked up only on the first enable, with the controller also searched in
		// children; later enables only reset the speed.
		if (Cc == null)
		{
			Cc = transform.GetComponentInChildren<CharacterController>();
			AnimController = transform.GetComponent<Animator>();
		}

		CurSpeed = InitSpeed;
	}


	// Update is called once per frame
	void Update()
	{
		if (!followTarget._instance.isfinshmove)
		{
			return;
		}
		if (Cc != null && Cc.isGrounded)
		{
			_downSpeed = 0f;
		}

	}

	public void Startmovestick()
	{

		AnimController.SetBool("isrun", true);
	}
	public void Endmovestick()
	{

		AnimController.SetBool("isrun", false);
	}

	public void movestick(Vector2 v)
	{
		if (RandomMonster.Gameover)
		{
			return;
		}

		if (!followTarget._instance.isfinshmove)
		{
			return;
		}


		// The axes are read from ETCInput, not from the v parameter.
		float joyx = ETCInput.GetAxis("Horizontal");
		float joyz = ETCInput.GetAxis("Vertical");

		Vector3 input = new Vector3(joyx, 0, joyz);

		float inputMagnitude = input.magnitude;

		// Input of magnitude 0.01 or less counts as released.
		if (inputMagnitude > 0.01f)
		{
			// With Accelerated 40 at 60 fps this adds about 0.67 per frame, clamped at Speed; with
			// the default InitSpeed equal to Speed, movement starts at full speed.
			CurSpeed += Time.deltaTime * Accelerated;
			if (CurSpeed > Speed)
			{
				CurSpeed = Speed;
			}

			Quaternion targetRotation = Quaternion.LookRotation(Vector3.ProjectOnPlane(input, Vector3.up), Vector3.up);
			// Quaternion.Lerp clamps t to 1, and at 60 fps deltaTime * 120 is about 2, so the turn
			// is effectively instant.
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * RotaSpeed);
			AnimController.SetBool("isrun", true);
			// Moves along transform.forward after the turn, not along the raw input, with no
			// vertical component.
			Cc.Move(transform.forward * CurSpeed * Time.deltaTime);
		}
		else
		{
			CurSpeed = InitSpeed;
		}
	}
}
