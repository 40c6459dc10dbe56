// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): turns the fingers the host presses into
// gestures (touch start/down/up, simple tap, double tap) and picks the nearest collider under the
// finger through its cameras on its 3D pickable layers. One EasyTouch object sits in the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public Vector2 position;
        public float actionTime;
        public GameObject pickedObject;

        /// <summary>The touch at depth z in front of the main camera.</summary>
        public Vector3 GetTouchToWorldPoint(float z)
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
        }
    }

    public class EasyTouch : MonoBehaviour
    {
        const float TapTime = 0.3f;
        const float TapMove = 20f;

        public static event Action<Gesture> On_TouchStart;
        public static event Action<Gesture> On_TouchDown;
        public static event Action<Gesture> On_TouchUp;
        public static event Action<Gesture> On_SimpleTap;
        public static event Action<Gesture> On_DoubleTap;

        public static EasyTouch instance;
        public bool enableAutoSelect = true;
        public bool autoUpdatePickedObject = true;
        public LayerMask pickableLayers3D = 1;
        public List<Camera> touchCameras = new List<Camera>();

        readonly Dictionary<int, Gesture> fingers = new Dictionary<int, Gesture>();
        readonly Dictionary<int, Vector2> startPositions = new Dictionary<int, Vector2>();
        Gesture pendingTap;
        float pendingTapTime;

        void Awake()
        {
            instance = this;
            if (touchCameras.Count == 0 && Camera.main != null)
            {
                touchCameras.Add(Camera.main);
            }
        }

        void OnDestroy()
        {
            On_TouchStart = On_TouchDown = On_TouchUp = On_SimpleTap = On_DoubleTap = null;
        }

        public static void AddCamera(Camera cam)
        {
            if (!instance.touchCameras.Contains(cam))
            {
                instance.touchCameras.Add(cam);
            }
        }

        public static void RemoveCamera(Camera cam)
        {
            instance.touchCameras.Remove(cam);
        }

        public static void SetEnableAutoSelect(bool enable)
        {
            instance.enableAutoSelect = enable;
        }

        public static void SetAutoUpdatePickedObject(bool value)
        {
            instance.autoUpdatePickedObject = value;
        }

        public static LayerMask Get3DPickableLayer()
        {
            return instance.pickableLayers3D;
        }

        public static void Set3DPickableLayer(LayerMask mask)
        {
            instance.pickableLayers3D = mask;
        }

        /// <summary>
        /// This stub picks only 3D colliders; EasyTouch can also pick 2D colliders and UI elements
        /// when those options are on.
        /// </summary>
        GameObject Pick(Vector2 position)
        {
            if (!enableAutoSelect)
            {
                return null;
            }
            GameObject best = null;
            float nearest = float.MaxValue;
            foreach (Camera cam in touchCameras)
            {
                if (cam != null && Physics.Raycast(cam.ScreenPointToRay(position), out RaycastHit hit, float.MaxValue, pickableLayers3D)
                    && hit.distance < nearest)
                {
                    nearest = hit.distance;
                    best = hit.collider.gameObject;
                }
            }
            return best;
        }

        /// <summary>A tap is simple once the double-tap time has passed with no second tap.</summary>
        void Update()
        {
            if (pendingTap != null && Time.time - pendingTapTime > TapTime)
            {
                Gesture tap = pendingTap;
                pendingTap = null;
                On_SimpleTap?.Invoke(tap);
            }
            // This stub reads only real touches; EasyTouch also simulates a finger with the mouse,
            // which this stub does not do.
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began)
                {
                    fingers[touch.fingerId] = new Gesture { fingerIndex = touch.fingerId, position = touch.position, pickedObject = Pick(touch.position) };
                    startPositions[touch.fingerId] = touch.position;
                    On_TouchStart?.Invoke(fingers[touch.fingerId]);
                    continue;
                }
                if (!fingers.TryGetValue(touch.fingerId, out Gesture g))
                {
                    continue;
                }
                g.position = touch.position;
                g.actionTime += Time.deltaTime;
                if (autoUpdatePickedObject && touch.phase == TouchPhase.Moved)
                {
                    g.pickedObject = Pick(touch.position);
                }
                // In this stub a touch in the Canceled phase counts as still down and its finger
                // is kept; EasyTouch reports such a touch as a cancel instead.
                if (touch.phase != TouchPhase.Ended)
                {
                    On_TouchDown?.Invoke(g);
                    continue;
                }
                fingers.Remove(touch.fingerId);
                On_TouchUp?.Invoke(g);
                if (g.actionTime <= TapTime && (touch.position - startPositions[touch.fingerId]).magnitude <= TapMove)
                {
                    if (pendingTap != null && (touch.position - pendingTap.position).magnitude <= TapMove)
                    {
                        pendingTap = null;
                        On_DoubleTap?.Invoke(g);
                    }
                    else
                    {
                        pendingTap = g;
                        pendingTapTime = Time.time;
                    }
                }
            }
        }
    }
}
