using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What Unity and the phone do for the game: the engine's settings, the ad service behind the
    /// Android activity, the scenes, the frame loop at a fixed step, and the touch screen.
    /// </summary>
    public class Phone
    {
        public const float Step = 1f / 30f;
        public readonly AdService.AdActivity Ads = new AdService.AdActivity();

        /// <summary>Starts the game on a data folder against the game server at host:port.</summary>
        public Phone(string dataPath, int seed, string serverHost, int serverPort)
        {
            PlayerLoop.Reset();
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            Application.platform = RuntimePlatform.Android;
            UnityEngine.Random.InitState(seed);
            AndroidJavaClass.Statics["com.unity3d.player.UnityPlayer.currentActivity"] = Ads;

            NetworkService.Getinstance().ReConnect(true);
            NetworkService.singleton = null;
            NetworkService.Getinstance().ip = serverHost;
            NetworkService.Getinstance().Port = serverPort;
            Mainscene.Randoms.Clear();
            Mainscene.ResetParm();

            SceneManager.sceneNames.Clear();
            SceneManager.sceneNames.AddRange(Scenes.Names);
            PlayerLoop.BuildScene = Scenes.Build;
            PlayerLoop.LoadFirstScene(0);
        }

        public bool Quit
        {
            get { return PlayerLoop.QuitRequested; }
        }

        public int Scene
        {
            get { return SceneManager.ActiveSceneIndex; }
        }

        /// <summary>Ticks frames for that much game time, or until the game quits.</summary>
        public void Wait(float seconds)
        {
            for (int i = 0; i < Mathf.Max(1, (int)Math.Round(seconds / Step)) && !Quit; i++)
            {
                PlayerLoop.Tick(Step);
            }
        }

        static IEnumerable<T> Active<T>() where T : Component
        {
            return PlayerLoop.live.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy);
        }

        /// <summary>Taps the active button of that name.</summary>
        public bool Tap(string button)
        {
            Button b = Active<Button>().FirstOrDefault(x => x.name == button && x.enabled);
            if (b == null)
            {
                return false;
            }
            try
            {
                b.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            PlayerLoop.EndOfFrame();
            Wait(Step);
            return true;
        }

        /// <summary>Holds the joystick in a direction for some seconds, then lets it go.</summary>
        public bool Stick(Vector2 direction, float seconds)
        {
            ETCJoystick stick = Active<ETCJoystick>().FirstOrDefault();
            if (stick == null)
            {
                return false;
            }
            stick.Hold(direction);
            Wait(seconds);
            stick.Hold(Vector2.zero);
            Wait(Step);
            return true;
        }

        /// <summary>A finger down at from, moved to to over some seconds, then lifted.</summary>
        public void Drag(Vector2 from, Vector2 to, float seconds, int finger = 0)
        {
            Input.SetFinger(finger, from, true);
            Wait(Step);
            int frames = Mathf.Max(1, (int)Math.Round(seconds / Step));
            for (int i = 1; i <= frames; i++)
            {
                Input.SetFinger(finger, from + (to - from) * ((float)i / frames), true);
                Wait(Step);
            }
            Input.SetFinger(finger, to, false);
            Wait(Step);
        }

        void Press(Vector2 at)
        {
            Input.SetFinger(0, at, true);
            Wait(Step);
            Input.SetFinger(0, at, false);
            Wait(Step);
        }

        /// <summary>A short touch, then the time EasyTouch waits for a second tap.</summary>
        public void Touch(Vector2 at)
        {
            Press(at);
            Wait(0.4f);
        }

        public void DoubleTap(Vector2 at)
        {
            Press(at);
            Touch(at);
        }

        /// <summary>Runs an object's editor menu command ([ContextMenu]), as the Inspector does.</summary>
        public bool Menu(string objectName, string item)
        {
            GameObject go = GameObject.Find(objectName);
            foreach (Component c in go == null ? new Component[0] : go.GetComponents<Component>())
            {
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.GetCustomAttribute<ContextMenu>()?.menuItem == item);
                if (m != null)
                {
                    m.Invoke(c, null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>What the screen shows: the active texts, and the objects drawn in the world.</summary>
        public List<string> Screen()
        {
            var lines = Active<Text>().Where(t => t.text != "").Select(t => t.name + ": " + t.text).ToList();
            if (Login.login)
            {
                lines.Add("coinNum: " + Login.login.coinNum);
            }
            Camera cam = Camera.main;
            foreach (Renderer r in Active<Renderer>())
            {
                Vector3 p = cam == null ? Vector3.zero : cam.WorldToScreenPoint(r.transform.position);
                Animator a = r.GetComponent<Animator>();
                string moves = a == null ? "" : " " + string.Join(" ", new[] { "isrun", "iszombie", "isdie", "isdance" }.Where(a.GetBool));
                lines.Add(string.Format("{0} (layer {1}) at screen ({2:F0}, {3:F0}) {4}{5}", r.name, r.gameObject.layer, p.x, p.y, r.material.color, moves));
            }
            return lines;
        }
    }
}
