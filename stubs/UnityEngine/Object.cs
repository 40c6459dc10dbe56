// Stand-in for the Unity engine (UnityEngine): objects, components, the hierarchy and cloning.
// Only the members the game calls, behaving as Unity does; the frame loop is in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (other as Object);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static void Destroy(Object obj)
        {
            PlayerLoop.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null)
            {
                // Any object marks its whole root as kept here; Unity accepts only root objects,
                // or components on them, and warns for others.
                go.transform.root.gameObject.keep = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            // When no parent is given and the original has a parent, the clone is placed at the
            // original's local position taken as a world position; Unity's Instantiate(original)
            // keeps the original's world position.
            return Cloner.Clone(original, source.transform.localPosition, source.transform.localRotation, parent, false);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Clone(original, position, rotation, parent, true);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;
        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            PlayerLoop.objects.Add(this);
            foreach (Type t in types)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                PlayerLoop.ActiveChanged(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Cloner.FillEmptyCollections(c);
            PlayerLoop.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = PlayerLoop.FindMethod(c.GetType(), methodName);
                // A method that no component has is passed over silently; Unity's SendMessage
                // requires a receiver by default and logs an error when there is none.
                if (m != null && c is MonoBehaviour mb)
                {
                    PlayerLoop.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity's Find also takes a path with '/' between names.
            return PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that isn't defined matches nothing and gives null here; Unity throws
            // UnityException for such a tag.
            return PlayerLoop.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        // Engine components that act each frame (agents, controllers) override this.
        internal virtual void EngineUpdate()
        {
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (awoken && gameObject.activeInHierarchy)
                {
                    PlayerLoop.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && !destroyed && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
            // Only world position and rotation are kept; Unity also changes localScale so that the
            // world scale stays the same.
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (was != gameObject.activeInHierarchy)
            {
                PlayerLoop.ActiveChanged(gameObject, !was);
            }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            Vector3 p = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            // Centred on the object and sized by sizeDelta alone, which Unity gives only with a
            // centred pivot and anchors that meet at one point; offsetMin and offsetMax play no
            // part here.
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }

    /// <summary>
    /// Instantiate's copy: the whole hierarchy, each component's public (and [SerializeField])
    /// fields, with references into the original hierarchy pointed at their clones.
    /// </summary>
    static class Cloner
    {
        public static T Clone<T>(T original, Vector3 position, Quaternion rotation, Transform parent, bool placeInWorld) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            PlayerLoop.loading++;
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (placeInWorld)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            else
            {
                copy.transform.localPosition = position;
                copy.transform.localRotation = rotation;
            }
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            PlayerLoop.loading--;
            PlayerLoop.AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.active = src.active;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform r)
            {
                var d = (RectTransform)dst.transform;
                d.sizeDelta = r.sizeDelta;
                d.offsetMin = r.offsetMin;
                d.offsetMax = r.offsetMax;
            }
            foreach (Component c in src.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    map[c] = dst.AddComponent(c.GetType());
                }
            }
            foreach (Transform child in src.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(dst.transform, false);
            }
            return dst;
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    {
                        yield return f;
                    }
                }
            }
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabled = b.enabled;
            }
            // A field of any other reference type, such as a [Serializable] class, keeps the new
            // component's own value rather than the copy Unity makes. Items of such types in lists
            // or arrays are shared with the original.
            foreach (FieldInfo f in Serialized(from.GetType()))
            {
                object value = f.GetValue(from);
                Type t = f.FieldType;
                if (value is Object o)
                {
                    f.SetValue(to, map.TryGetValue(o, out Object mapped) ? mapped : o);
                }
                else if (value is Array array)
                {
                    Array copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    }
                    f.SetValue(to, copy);
                }
                else if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList copy = (IList)Activator.CreateInstance(t);
                    foreach (object item in list)
                    {
                        copy.Add(Remap(item, map));
                    }
                    f.SetValue(to, copy);
                }
                else if (t.IsValueType || t == typeof(string))
                {
                    f.SetValue(to, value);
                }
            }
        }

        static object Remap(object item, Dictionary<Object, Object> map)
        {
            return item is Object o && map.TryGetValue(o, out Object mapped) ? mapped : item;
        }

        /// <summary>Unity's serializer leaves no public list or array null.</summary>
        public static void FillEmptyCollections(Component c)
        {
            foreach (FieldInfo f in Serialized(c.GetType()))
            {
                if (f.GetValue(c) != null)
                {
                    continue;
                }
                if (f.FieldType.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
        }
    }
}
