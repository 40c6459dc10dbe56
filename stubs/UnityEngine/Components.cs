// Stand-in for the Unity engine: camera, colliders and raycasts, character controller, animator,
// audio, renderer, and blank placeholder assets (sprites, clips, textures).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Color startColor = Color.white;
        Material _material;

        /// <summary>Like Unity, the renderer gets its own copy of the material on first use.</summary>
        public Material material
        {
            get { return _material ?? (_material = new Material { color = startColor }); }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            // Any name is stored and read back here; Unity's Animator keeps only the parameters
            // its controller defines and warns about any other name.
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool v) && v;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>
        /// Empty, as is Stop: no sound is played here, while Unity starts the clip.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return PlayerLoop.live.OfType<Camera>()
                    .FirstOrDefault(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");
            }
        }

        float Focal
        {
            get { return Screen.height / 2f / Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) * Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2); }
        }

        /// <summary>Screen pixels from the bottom left, z the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = Mathf.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
            return new Vector3(Screen.width / 2f + p.x * Focal / z, Screen.height / 2f + p.y * Focal / z, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - Screen.width / 2f) * position.z / Focal,
                (position.y - Screen.height / 2f) * position.z / Focal, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 dir = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, Focal);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class Collider : Component
    {
        /// <summary>
        /// A collider type with no override of its own is never hit here; in Unity a
        /// CharacterController, for one, is a capsule that raycasts do hit.
        /// </summary>
        internal virtual bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            return false;
        }
    }

    /// <summary>An axis-aligned box around the object's position, sized by its scale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            Vector3 half = Vector3.Scale(size, transform.lossyScale) / 2;
            Vector3 c = transform.position + center;
            float near = 0, far = maxDistance;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { c.x - half.x, c.y - half.y, c.z - half.z };
            float[] hi = { c.x + half.x, c.y + half.y, c.z + half.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            // A ray that starts inside the box hits it at distance 0 here, whereas Unity's
            // raycasts skip a collider that contains the ray's origin.
            hit = new RaycastHit { point = ray.GetPoint(near), distance = near, collider = this };
            return true;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider c in PlayerLoop.live.OfType<Collider>().ToArray())
            {
                if (!c.destroyed && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0
                    && c.Raycast(ray, out RaycastHit hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }

    /// <summary>Moves its object; the ground is any collider below it on another object.</summary>
    public class CharacterController : Collider
    {
        public float skinWidth = 0.08f;
        public bool isGrounded;

        public void Move(Vector3 motion)
        {
            // Sideways motion is applied with no collision test, so walls don't stop it as they
            // would in Unity.
            Vector3 pos = transform.position + new Vector3(motion.x, 0, motion.z);
            isGrounded = false;
            if (motion.y <= 0)
            {
                Ray down = new Ray(pos + Vector3.up * skinWidth, Vector3.down);
                foreach (Collider c in PlayerLoop.live.OfType<Collider>().ToArray())
                {
                    if (c.gameObject != gameObject && c.gameObject.activeInHierarchy
                        && c.Raycast(down, out RaycastHit hit, skinWidth * 2 - motion.y))
                    {
                        pos.y = Mathf.Max(pos.y + motion.y, hit.point.y);
                        isGrounded = true;
                    }
                }
            }
            if (!isGrounded)
            {
                pos.y += motion.y;
            }
            transform.position = pos;
        }
    }
}
