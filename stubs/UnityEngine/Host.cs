// Stand-in for the Unity engine's player loop: the host's own side, which Unity keeps inside the engine.
// This is the one class a test or the example drives: it runs frames, holds the settings the engine
// reads from the device (folders, platform, network, language, screen, input), the assets registered for
// Resources paths, and the record of what the device side was asked (Android calls, URLs, vibration, quit).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        // ---- settings a test or the example sets ----
        public static string DataPath = Path.Combine(Path.GetTempPath(), "seek-host", "Data");
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "seek-host", "Persistent");
        public static string StreamingAssetsPath = Path.Combine(Path.GetTempPath(), "seek-host", "StreamingAssets");
        /// <summary>The game's Resources folder: text files here are found by Resources.Load.</summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage Language = SystemLanguage.English;
        public static int ScreenWidth = 720;
        public static int ScreenHeight = 1280;
        /// <summary>Layer names of the project's settings; the built-in ones to start with.</summary>
        public static Dictionary<string, int> Layers = new Dictionary<string, int>();
        /// <summary>Touches and keys of the next frame; cleared after it.</summary>
        public static List<Touch> Touches = new List<Touch>();
        public static HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        public static Vector3 MousePosition;
        /// <summary>The text of the GUI.Button that is pressed during the next frame's OnGUI.</summary>
        public static string PressedGuiButton;
        /// <summary>Whether Debug output is also written to the console.</summary>
        public static bool EchoLogs = true;

        // ---- what the game did ----
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> AndroidCalls = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<string> LoadedScenes = new List<string>();
        public static readonly List<string> GuiButtons = new List<string>();
        public static int Vibrations;
        public static bool QuitRequested;
        public static string ActiveScene = "";

        // ---- engine state ----
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> Timers = new List<InvokeTimer>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        static readonly ConcurrentQueue<Action> s_Queue = new ConcurrentQueue<Action>();
        static int s_Generation;
        static string s_PendingScene;
        static AsyncOperation s_PendingLoad;
        internal static bool InGui;

        static Host()
        {
            ResetLayers();
        }

        static void ResetLayers()
        {
            Layers.Clear();
            Layers["Default"] = 0;
            Layers["TransparentFX"] = 1;
            Layers["Ignore Raycast"] = 2;
            Layers["Water"] = 4;
            Layers["UI"] = 5;
        }

        /// <summary>Registers an asset that Resources.Load finds under path (a prefab, text or sprite).</summary>
        public static void Register(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null)
            {
                go.MakeAsset();
            }
            Assets[path] = asset;
        }

        /// <summary>A new prefab asset: an object outside the scene, registered for path.</summary>
        public static GameObject Prefab(string path)
        {
            int slash = path.LastIndexOf('/');
            GameObject go = new GameObject(slash >= 0 ? path.Substring(slash + 1) : path);
            Register(path, go);
            return go;
        }

        /// <summary>The run of the game now going; Reset starts a new one.</summary>
        public static int Generation
        {
            get { return s_Generation; }
        }

        /// <summary>Runs action on the game thread during a later frame, unless the run given (Generation when the work began) has ended; safe from any thread.</summary>
        public static void Enqueue(Action action, int generation)
        {
            s_Queue.Enqueue(() =>
            {
                if (generation == s_Generation)
                {
                    action();
                }
            });
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            foreach (MonoBehaviour b in Behaviours.ToArray())
            {
                if (!b.m_Started && b.m_Awoken && b.IsRunning)
                {
                    b.m_Started = true;
                    object result = Call(b, "Start");
                    if (result is System.Collections.IEnumerator)
                    {
                        b.StartCoroutine((System.Collections.IEnumerator)result);
                    }
                }
            }
            foreach (MonoBehaviour b in Behaviours.ToArray())
            {
                if (b.m_Started && b.IsRunning)
                {
                    Call(b, "Update");
                }
            }
            RunTimers();
            foreach (Coroutine c in Coroutines.ToArray())
            {
                c.Resume();
            }
            DG.Tweening.DOTween.Advance(deltaTime);
            Action action;
            int count = s_Queue.Count;
            while (count-- > 0 && s_Queue.TryDequeue(out action))
            {
                Guard(action);
            }
            InGui = true;
            foreach (MonoBehaviour b in Behaviours.ToArray())
            {
                if (b.m_Started && b.IsRunning)
                {
                    Call(b, "OnGUI");
                }
            }
            InGui = false;
            PressedGuiButton = null;
            Touches.Clear();
            KeysDown.Clear();
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                foreach (GameObject root in Roots.ToArray())
                {
                    if (!root.m_DontDestroy)
                    {
                        Object.Destroy(root);
                    }
                }
                ActiveScene = scene;
                s_PendingLoad.m_IsDone = true;
            }
            FlushDestroys();
        }

        /// <summary>The app goes to the background (true) or comes back (false): running behaviours get OnApplicationPause.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours.ToArray())
            {
                if (b.IsRunning)
                {
                    Call(b, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>Runs frames of deltaTime until seconds of game time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            float end = Time.time + seconds - deltaTime / 2;
            while (Time.time < end)
            {
                Step(deltaTime);
            }
        }

        /// <summary>Runs frames until done() holds, letting real time pass for network replies; false on timeout.</summary>
        public static bool RunUntil(Func<bool> done, float maxRealSeconds = 10f, float deltaTime = 1f / 60f)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(maxRealSeconds);
            while (!done())
            {
                if (DateTime.UtcNow > end)
                {
                    return false;
                }
                Step(deltaTime);
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>Ends the running game: destroys every object and forgets timers, tweens, queued callbacks and records.</summary>
        public static void Reset()
        {
            s_Generation++;
            foreach (GameObject root in Roots.ToArray())
            {
                Object.Destroy(root);
            }
            FlushDestroys();
            Roots.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            Timers.Clear();
            PendingDestroy.Clear();
            Assets.Clear();
            Action ignored;
            while (s_Queue.TryDequeue(out ignored))
            {
            }
            DG.Tweening.DOTween.Clear();
            s_PendingScene = null;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Touches.Clear();
            KeysDown.Clear();
            PressedGuiButton = null;
            Logs.Clear();
            Errors.Clear();
            AndroidCalls.Clear();
            OpenedUrls.Clear();
            LoadedScenes.Clear();
            GuiButtons.Clear();
            Vibrations = 0;
            QuitRequested = false;
            ActiveScene = "";
            ResetLayers();
            PlayerPrefs.Reload();
        }

        internal static AsyncOperation LoadScene(string name)
        {
            LoadedScenes.Add(name);
            s_PendingScene = name;
            s_PendingLoad = new AsyncOperation();
            return s_PendingLoad;
        }

        internal static void Log(string kind, string message)
        {
            string line = kind + ": " + message;
            Logs.Add(line);
            if (kind != "Log")
            {
                Errors.Add(line);
            }
            if (EchoLogs)
            {
                Console.WriteLine(line);
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Sends a message (Awake, Start, Update...) to a behaviour, private methods too; exceptions are logged as Unity does.</summary>
        internal static object Call(MonoBehaviour target, string method, params object[] args)
        {
            System.Reflection.MethodInfo mi = MonoBehaviour.FindMethod(target.GetType(), method, Type.GetTypeArray(args));
            if (mi == null)
            {
                return null;
            }
            try
            {
                return mi.Invoke(target, args);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static void RunTimers()
        {
            while (true)
            {
                InvokeTimer next = null;
                foreach (InvokeTimer t in Timers)
                {
                    if (t.Due <= Time.time + 1e-5f && t.Frame < Time.frameCount && (next == null || t.Due < next.Due))
                    {
                        next = t;
                    }
                }
                if (next == null)
                {
                    return;
                }
                if (next.Rate > 0)
                {
                    next.Due += next.Rate;
                    next.Frame = Time.frameCount;
                }
                else
                {
                    Timers.Remove(next);
                }
                if (next.Owner.m_Destroyed)
                {
                    Timers.Remove(next);
                    continue;
                }
                Call(next.Owner, next.Method);
            }
        }

        internal static void FlushDestroys()
        {
            while (PendingDestroy.Count > 0)
            {
                Object[] batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    obj.DestroyNow();
                }
            }
        }
    }

    internal class InvokeTimer
    {
        public MonoBehaviour Owner;
        public string Method;
        public float Due;
        public float Rate;
        public int Frame;
    }
}
