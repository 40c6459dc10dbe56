// Stand-in for the Unity engine: time, screen, application, PlayerPrefs, WWW, Debug, Input,
// scene loading, attributes and the Android bridge (AndroidJavaClass/AndroidJavaObject).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's static engine services and attributes so game code can run without the
    /// player. Screen size, platform, files, input and Android calls come from fixed values or from
    /// what the host sets and calls, not from a device.
    /// </summary>
    public static class Time
    {
        public static float deltaTime;

        public static float time
        {
            get { return (float)PlayerLoop.time; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This stub fixes the size at 750 by 1334, while Unity reports the size of the actual
        /// screen or window.
        /// </summary>
        public static int width = 750;
        public static int height = 1334;
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        WindowsPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// This is Android unless the host assigns another value, while Unity reports the platform
        /// that is actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = "data";
        public static string streamingAssetsPath = "src/StreamingAssets";

        public static void Quit()
        {
            PlayerLoop.QuitRequested = true;
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    /// <summary>Keys kept in a file under persistentDataPath, one "key=value" a line.</summary>
    public static class PlayerPrefs
    {
        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Load()
        {
            var prefs = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        prefs[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
                    }
                }
            }
            return prefs;
        }

        public static bool HasKey(string key)
        {
            return Load().ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return Load().TryGetValue(key, out string v) ? v : "";
        }

        public static void SetString(string key, string value)
        {
            var prefs = Load();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, prefs.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }

        /// <summary>
        /// This does nothing in the stub because SetString already rewrites the whole file, while
        /// Unity writes pending changes to disk on Save or when quitting.
        /// </summary>
        public static void Save()
        {
        }
    }

    /// <summary>Reads a local path or file URL; done at once.</summary>
    public class WWW : IDisposable
    {
        public byte[] bytes;
        public string error;
        public bool isDone = true;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void Dispose()
        {
        }
    }

    public static class Debug
    {
        public static Action<string> Output = Console.WriteLine;

        public static void Log(object message)
        {
            Output(message?.ToString() ?? "Null");
        }

        public static void LogWarning(object message)
        {
            Output("Warning: " + message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Output("Error: " + message);
        }

        public static void LogException(Exception e)
        {
            Output("Exception: " + e);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host presses, moves and lifts fingers; finger 0 is also the mouse.</summary>
    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly Dictionary<int, Vector2> held = new Dictionary<int, Vector2>();

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static void SetFinger(int finger, Vector2 position, bool down)
        {
            if (down)
            {
                held[finger] = position;
            }
            else
            {
                held.Remove(finger);
            }
        }

        internal static void Reset()
        {
            touches.Clear();
            held.Clear();
        }

        internal static void NextFrame()
        {
            var next = new List<Touch>();
            foreach (var pair in held)
            {
                int i = touches.FindIndex(t => t.fingerId == pair.Key && t.phase != TouchPhase.Ended);
                TouchPhase phase = i < 0 ? TouchPhase.Began
                    : (touches[i].position - pair.Value).magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
                next.Add(new Touch { fingerId = pair.Key, position = pair.Value, phase = phase });
            }
            foreach (Touch t in touches)
            {
                if (t.phase != TouchPhase.Ended && !held.ContainsKey(t.fingerId))
                {
                    next.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Ended });
                }
            }
            touches.Clear();
            touches.AddRange(next);
            if (touches.Any(t => t.fingerId == 0))
            {
                mousePosition = touches.First(t => t.fingerId == 0).position;
            }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return touches.Any(t => t.fingerId == button && t.phase == TouchPhase.Began);
        }

        public static bool GetMouseButton(int button)
        {
            return touches.Any(t => t.fingerId == button && t.phase != TouchPhase.Ended);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// This stub discards the header text, while Unity keeps it in the attribute's header
        /// field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string itemName)
        {
            menuItem = itemName;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    /// <summary>Java classes hold static fields the host registers (the activity among them).</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public static readonly Dictionary<string, object> Statics = new Dictionary<string, object>();
        readonly string className;

        public AndroidJavaClass(string className) : base(null)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            object value = Statics[className + "." + fieldName];
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value) : (T)value;
        }
    }

    /// <summary>Calls the Java object's method of that name, here a C# object's.</summary>
    public class AndroidJavaObject
    {
        readonly object target;

        public AndroidJavaObject(object target)
        {
            this.target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Invoke(methodName, args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        /// <summary>
        /// This picks the first public method of the wrapped C# object with that name and argument
        /// count, by reflection. Unity resolves the Java method over JNI from the argument types.
        /// </summary>
        object Invoke(string methodName, object[] args)
        {
            MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null)
            {
                throw new MissingMethodException(target.GetType().Name, methodName);
            }
            return m.Invoke(target, args);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build scenes' names, by index; the host fills it.</summary>
        public static readonly List<string> sceneNames = new List<string>();
        internal static int activeIndex = -1;

        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.pendingScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = sceneNames.IndexOf(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' is not in the build settings");
                return;
            }
            LoadScene(index);
        }

        public static int ActiveSceneIndex
        {
            get { return activeIndex; }
        }
    }
}

namespace UnityEngine.EventSystems
{
}

namespace UnityEngine.Networking
{
}
