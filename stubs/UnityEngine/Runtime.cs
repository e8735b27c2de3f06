// Stand-in for Unity's runtime services: Time, Debug (to the console and the host's log), Application,
// Screen, Input, SystemInfo, Handheld, GUI.Button, and the attributes the game's scripts carry.
// Each reads the host's settings (Host) or records what it was asked there.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Home = 278
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;

        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Log("Log", message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Host.Log("Error", message == null ? "Null" : message.ToString());
        }

        public static void LogException(Exception exception)
        {
            Host.Log("Exception", exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Host.Log("Assert", "Assertion failed");
            }
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return Host.Platform; }
        }

        public static bool isEditor
        {
            get { return Host.Platform == RuntimePlatform.WindowsEditor || Host.Platform == RuntimePlatform.OSXEditor || Host.Platform == RuntimePlatform.LinuxEditor; }
        }

        public static string dataPath
        {
            get { return Folder(Host.DataPath); }
        }

        public static string persistentDataPath
        {
            get { return Folder(Host.PersistentDataPath); }
        }

        public static string streamingAssetsPath
        {
            get { return Host.StreamingAssetsPath; }
        }

        static string Folder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        public static NetworkReachability internetReachability
        {
            get { return Host.Reachability; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return Host.Language; }
        }

        /// <summary>
        /// Starts at 0 here, and setting it only stores the value; Unity's default is -1, which
        /// means the platform's default frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; }

        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }

        public static void LoadLevel(string name)
        {
            Host.LoadScene(name);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return Host.ScreenWidth; }
        }

        public static int height
        {
            get { return Host.ScreenHeight; }
        }

        /// <summary>
        /// Starts at 0 here. Unity's default is SleepTimeout.SystemSetting (-2), a constant this
        /// stub's SleepTimeout lacks.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Input
    {
        public static int touchCount
        {
            get { return Host.Touches.Count; }
        }

        public static Touch[] touches
        {
            get { return Host.Touches.ToArray(); }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.KeysDown.Contains(key);
        }

        public static Vector3 mousePosition
        {
            get { return Host.MousePosition; }
        }
    }

    public static class SystemInfo
    {
        /// <summary>Stable for a data folder: a digest of the persistent data path.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                // Unity derives this identifier from the device's hardware or platform ID, not
                // from a folder path.
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Host.PersistentDataPath));
                    return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
                }
            }
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Host.Vibrations++;
        }
    }

    public static class GUI
    {
        /// <summary>Draws a button during OnGUI; true in the frame the host presses the button with that text.</summary>
        public static bool Button(Rect position, string text)
        {
            // Outside OnGUI this stub returns false. Unity throws an ArgumentException saying GUI
            // functions can only be called from inside OnGUI.
            if (!Host.InGui)
            {
                return false;
            }
            if (!Host.GuiButtons.Contains(text))
            {
                Host.GuiButtons.Add(text);
            }
            return Host.PressedGuiButton == text;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped here; Unity keeps them in public min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
