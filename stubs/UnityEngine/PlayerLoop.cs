// Stand-in for the Unity engine: the frame loop (Awake, OnEnable, Start, Update, coroutines,
// LateUpdate, OnDisable, OnDestroy), Destroy at the end of the frame and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's frame loop for the stub components, driven by the host calling Tick rather
    /// than by the engine. Each Tick runs Start and Update, then coroutines, then LateUpdate, and
    /// then EndOfFrame applies queued destroys and a pending scene load.
    /// </summary>
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int startFrame;
        internal double resumeAt;
        internal object waitingOn;
    }

    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int loading;
        internal static int frame;
        internal static double time;
        internal static int pendingScene = -1;

        /// <summary>The host builds a scene's objects when the game loads it.</summary>
        public static Action<int> BuildScene;
        public static bool QuitRequested;

        /// <summary>Destroys every object, as quitting does, and starts the engine afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToArray())
            {
                DestroyNow(root);
            }
            objects.Clear();
            live.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            loading = 0;
            frame = 0;
            time = 0;
            pendingScene = -1;
            QuitRequested = false;
            Time.deltaTime = 0;
            Input.Reset();
        }

        /// <summary>Loads a build scene at once, as the player does with scene 0 at start.</summary>
        public static void LoadFirstScene(int index)
        {
            pendingScene = index;
            LoadPendingScene();
        }

        public static void Tick(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            Input.NextFrame();
            for (int i = 0; i < live.Count; i++)
            {
                Component c = live[i];
                if (c is MonoBehaviour mb)
                {
                    if (!mb.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (!mb.started)
                    {
                        mb.started = true;
                        Call(mb, "Start");
                        if (!mb.isActiveAndEnabled)
                        {
                            continue;
                        }
                    }
                    Call(mb, "Update");
                }
                else if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
                {
                    c.EngineUpdate();
                }
            }
            RunCoroutines();
            for (int i = 0; i < live.Count; i++)
            {
                if (live[i] is MonoBehaviour mb && mb.started && mb.isActiveAndEnabled)
                {
                    Call(mb, "LateUpdate");
                }
            }
            EndOfFrame();
        }

        /// <summary>Ends the frame in which input was handled: Destroy and scene loads take effect.</summary>
        public static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queue)
                {
                    DestroyNow(o);
                }
            }
            if (pendingScene >= 0)
            {
                LoadPendingScene();
            }
        }

        static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.keep).ToArray())
            {
                DestroyNow(root);
            }
            SceneManager.activeIndex = index;
            loading++;
            int first = objects.Count;
            BuildScene?.Invoke(index);
            loading--;
            foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null).ToArray())
            {
                AwakeTree(go);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    RemoveComponent(c, active);
                }
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                RemoveComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
        }

        static void RemoveComponent(Component c, bool active)
        {
            if (c.destroyed)
            {
                return;
            }
            if (active && c is Behaviour b && b.enabled && c.awoken)
            {
                Call(c, "OnDisable");
            }
            if (c.awoken)
            {
                Call(c, "OnDestroy");
            }
            c.destroyed = true;
            live.Remove(c);
            coroutines.RemoveAll(co => co.owner == (object)c);
        }

        internal static void Added(Component c)
        {
            live.Add(c);
            if (loading == 0 && c.gameObject.activeInHierarchy)
            {
                Wake(c);
            }
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && b.gameObject.activeInHierarchy && !c.destroyed)
            {
                Call(c, "OnEnable");
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                AwakeTree(child.gameObject);
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (loading > 0)
            {
                return;
            }
            if (nowActive)
            {
                AwakeTree(go);
            }
            else
            {
                DisableTree(go);
            }
        }

        static void DisableTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.enabled && c.awoken)
                {
                    Call(c, "OnDisable");
                }
            }
            coroutines.RemoveAll(co => co.owner.gameObject == go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    DisableTree(child.gameObject);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine, startFrame = frame };
            Step(co);
            if (!co.done)
            {
                coroutines.Add(co);
            }
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            object current = co.routine.Current;
            co.waitingOn = current;
            if (current is WaitForSeconds w)
            {
                co.resumeAt = time + w.seconds - 1e-6;
            }
            else if (current is IEnumerator nested)
            {
                co.waitingOn = StartCoroutine(co.owner, nested);
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForSeconds _:
                    return time >= co.resumeAt;
                case Coroutine inner:
                    return inner.done;
                // In this stub isDone starts true and nothing clears it, so a coroutine waiting on
                // a WWW resumes at the next check. In Unity it waits until the download finishes.
                case WWW www:
                    return www.isDone;
                default:
                    // Any other yielded value, null included, resumes on the next frame. Unity's
                    // other yield types, such as WaitForEndOfFrame or WaitUntil, get no special
                    // handling here.
                    return co.startFrame < frame;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co) || !Ready(co))
                {
                    continue;
                }
                co.startFrame = frame;
                Step(co);
                if (co.done)
                {
                    coroutines.Remove(co);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static void Call(Component c, string name)
        {
            if (c is MonoBehaviour)
            {
                MethodInfo m = FindMethod(c.GetType(), name);
                // Only parameterless messages are invoked, so Unity messages that take an
                // argument, such as OnApplicationPause, are never called here.
                if (m != null && m.GetParameters().Length == 0)
                {
                    Invoke(c, m, null);
                }
            }
        }

        internal static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
