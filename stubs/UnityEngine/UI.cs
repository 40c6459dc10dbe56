// Stand-in for the Unity engine: UnityEvent, the UI components (UnityEngine.UI) and the
// navigation agent (UnityEngine.AI).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (Action a in listeners.ToArray())
            {
                a();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg)
        {
            foreach (Action<T0> a in listeners.ToArray())
            {
                a(arg);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid
    }

    public class NavMeshPath
    {
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
    }

    /// <summary>Walks straight at speed toward its destination while enabled and not stopped.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public bool isStopped;
        public Vector3 destination;
        public bool hasPath;

        public float remainingDistance
        {
            get
            {
                Vector3 d = destination - transform.position;
                return hasPath ? new Vector3(d.x, 0, d.z).magnitude : 0f;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        /// <summary>
        /// Always reports a complete path and true, whatever the target, unlike Unity, which
        /// computes the path on the NavMesh and can report it partial or invalid.
        /// </summary>
        public bool CalculatePath(Vector3 target, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        /// <summary>
        /// Turns instantly and ignores obstacles and acceleration, unlike Unity's agent, which
        /// steers along the NavMesh path using acceleration and angularSpeed.
        /// </summary>
        internal override void EngineUpdate()
        {
            if (isStopped || !hasPath)
            {
                return;
            }
            Vector3 pos = transform.position;
            Vector3 to = destination - pos;
            to.y = 0;
            float step = speed * Time.deltaTime;
            if (to.magnitude <= step)
            {
                transform.position = new Vector3(destination.x, pos.y, destination.z);
                return;
            }
            transform.rotation = Quaternion.LookRotation(to);
            transform.position = pos + to.normalized * step;
        }
    }
}
