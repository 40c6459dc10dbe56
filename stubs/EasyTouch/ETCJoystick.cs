// Stand-in for EasyTouch Controls' joystick (ETCJoystick) and axis reader (ETCInput): the host
// holds the stick in a direction; the joystick raises onMoveStart, onMove each frame, onMoveEnd.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public UnityEvent onMoveStart = new UnityEvent();
    public UnityEvent<Vector2> onMove = new UnityEvent<Vector2>();
    public UnityEvent onMoveEnd = new UnityEvent();
    public Vector2 stick;
    bool moving;

    /// <summary>The host's finger on the stick; a zero vector lets it go.</summary>
    public void Hold(Vector2 direction)
    {
        stick = direction.magnitude > 1 ? direction.normalized : direction;
    }

    void Update()
    {
        ETCInput.axes["Horizontal"] = stick.x;
        ETCInput.axes["Vertical"] = stick.y;
        if (stick.magnitude > 0)
        {
            if (!moving)
            {
                moving = true;
                onMoveStart.Invoke();
            }
            onMove.Invoke(stick);
        }
        else if (moving)
        {
            moving = false;
            onMoveEnd.Invoke();
        }
    }
}

public static class ETCInput
{
    internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    public static float GetAxis(string axisName)
    {
        return axes.TryGetValue(axisName, out float v) ? v : 0f;
    }
}
