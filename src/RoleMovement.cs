/*
 * Moves a character through a CharacterController: Update applies gravity while airborne, and each
 * MoveByAxis call turns toward the input axis and accelerates forward.
 */
using UnityEngine;

public class RoleMovement : MonoBehaviour
{
    public CharacterController Cc;
    public float Gravity = 10f;

    public float RotaSpeed = 120f;
    public float Accelerated = 40f;
    public float Speed = 5f;
    public float InitSpeed = 3f;

    public const float AXIS_TO_SPEED_FACTOR = 6f;

    float _downSpeed;

    public float CurSpeed;



    void OnEnable()
    {

        if (Cc == null)
            Cc = transform.GetComponentInChildren<CharacterController>();

        CurSpeed = InitSpeed;
    }
    void Update()
    {
        if (Cc != null)
        {
            if (Cc.isGrounded)
            {
                _downSpeed = 0;

            }
            else
            {
                // Fall speed grows by Gravity per second and resets on landing.
                _downSpeed -= Time.deltaTime * Gravity;
                Cc.Move(Vector3.up * _downSpeed * Time.deltaTime);
            }
        }
    }

    public void MoveByAxis(Vector2 inputAxis)
    {

        Vector3 inputCenter = new Vector3(inputAxis.x, 0f, inputAxis.y);
        float mag = inputCenter.magnitude;
        // An input of magnitude 0.01 or less counts as released and resets the speed to InitSpeed.
        if (mag > 0.01f)
        {
            // With the defaults at 60 frames per second, speed rises about 0.67 per frame, from 3
            // to 3.67 and 4.33, then is capped at 5 on the third moving frame.
            CurSpeed += Time.deltaTime * Accelerated;
            if (CurSpeed > Speed)
                CurSpeed = Speed;
            Quaternion targetRotation = Quaternion.LookRotation(Vector3.ProjectOnPlane(inputCenter, Vector3.up), Vector3.up);
            // At 60 frames per second the factor is 2, and Quaternion.Lerp clamps it to 1, so the
            // turn completes within that frame.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * RotaSpeed);
            Cc.Move(transform.forward * CurSpeed * Time.deltaTime);
        }
        else
        {
            CurSpeed = InitSpeed;
            return;
        }
    }

    void InitInEditor()
    {
        Cc = transform.GetComponentInChildren<CharacterController>();
    }
}
