/*
 * Drags this object across ground layer 7 with the left mouse button: a press records the ground
 * point hit, and each held frame moves the object by the change in that ground hit since the last
 * frame.
 */
using UnityEngine;

public class SliderMove : MonoBehaviour
{

    public const int groundLayer = 7;
    Vector3 MouseDownPos =Vector3.zero;
    Vector3 dis;
    Transform movingPlayer;

    void Start()
    {
        movingPlayer = transform;
    }

    void HandleInput()
    {
        RaycastHit hitInfo;
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 100, 1 << groundLayer))
        {
            MouseDownPos = hitInfo.point;
        }
        RaycastHit hitInfo2;
        if (Input.GetMouseButton(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo2, 100, 1 << groundLayer))
        {
            dis = hitInfo2.point - MouseDownPos;
            Vector3 moveToPos = movingPlayer.position + dis;
            movingPlayer.position = moveToPos;

            // Keeps each frame's move incremental.
            MouseDownPos = hitInfo2.point;
        }
    }

    void Update()
    {
        HandleInput();
    }
}
