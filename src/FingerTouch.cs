using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// Follows the finger it was spawned for, at its own depth, and is destroyed when that finger
/// lifts.
/// </summary>
public class FingerTouch : MonoBehaviour
{
    private int fingerId = -1;

    public void InitTouch(int fingerIndex)
    {
        fingerId = fingerIndex;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    void On_TouchDown(Gesture gesture)
    {
        if (gesture.fingerIndex == fingerId)
        {
            float depth = Camera.main.WorldToScreenPoint(transform.position).z;
            transform.position = gesture.GetTouchToWorldPoint(depth);
        }
    }

    void On_TouchUp(Gesture gesture)
    {
        if (gesture.fingerIndex == fingerId)
        {
            Destroy(gameObject);
        }
    }
}
