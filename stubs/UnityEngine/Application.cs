// Stand-in for Unity's Application, Time, Debug, PlayerPrefs (kept in memory), Screen, SystemInfo and Input
// (no keys pressed unless a test sets them).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public class AsyncOperation : YieldInstruction
    {
        internal readonly string levelName;
        internal readonly bool additive, async;
        internal AsyncOperation(string levelName, bool additive) : this(levelName, additive, true) { }
        internal AsyncOperation(string levelName, bool additive, bool async) { this.levelName = levelName; this.additive = additive; this.async = async; }
        public AsyncOperation() { isDone = true; progress = 1f; }
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static readonly List<string> levels = new List<string>();
        static LogCallback logCallbacks;

        public static string loadedLevelName { get; private set; } = "";
        public static int loadedLevel { get; private set; }
        /// <summary>
        /// Always false, unlike Unity, which gives true while a level is loading.
        /// </summary>
        public static bool isLoadingLevel { get { return false; } }
        internal static void SetLoadedLevel(string name)
        {
            if (!levels.Contains(name)) levels.Add(name);
            loadedLevelName = name;
            // The index is the order in which each name was first loaded, not its place in the
            // build settings as in Unity. Loading "Menu" and then "Game" gives 0 and then 1.
            loadedLevel = levels.IndexOf(name);
        }

        public static void LoadLevel(string name) { Queue(name, false, false); }
        public static void LoadLevelAdditive(string name) { Queue(name, true, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return Queue(name, false, true); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Queue(name, true, true); }
        static AsyncOperation Queue(string name, bool additive, bool async) { return PlayerLoop.QueueLevel(name, additive, async); }

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isWebPlayer { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        /// <summary>
        /// This value is fixed, unlike Unity, which reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        public static string unityVersion { get { return "4.6.0"; } }
        /// <summary>
        /// This is the folder the program runs from, unlike Unity, which points at the player's own
        /// data folder.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }
        static string Folder(string kind)
        {
            string p = Path.Combine(Path.GetTempPath(), "game-stand-in", kind);
            Directory.CreateDirectory(p);
            return p;
        }

        /// <summary>
        /// Unity closes the player here. This stub only hands OnApplicationQuit to
        /// PlayerLoop.SendToAll and sets quitRequested.
        /// </summary>
        public static void Quit() { PlayerLoop.SendToAll("OnApplicationQuit", null); quitRequested = true; }
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// Only logs the address, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void ExternalCall(string functionName, params object[] args) { Debug.Log("ExternalCall " + functionName); }
        public static void RegisterLogCallback(LogCallback handler) { logCallbacks = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { logCallbacks = handler; }
        public static event LogCallback logMessageReceived;
        internal static void Logged(string message, string stack, LogType type)
        {
            LogCallback a = logCallbacks, b = logMessageReceived;
            if (a != null) a(message, stack, type);
            if (b != null) b(message, stack, type);
        }
    }

    public static class Time
    {
        static float realtime;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// This is just the last deltaTime, while Unity smooths it over several frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// This equals time, while Unity's fixedTime moves in steps of fixedDeltaTime.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return realtime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        static float levelLoadTime;
        /// <summary>
        /// Time stands still until the host calls this, unlike Unity, where the engine advances it
        /// every frame.
        /// </summary>
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            realtime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() { levelLoadTime = time; }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        /// <summary>
        /// The context argument is dropped and log callbacks get an empty stack trace, unlike
        /// Unity, which passes the trace.
        /// </summary>
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "[warning] " : type == LogType.Exception ? "[exception] " : "[error] ";
            Console.WriteLine(prefix + text);
            Application.Logged(text, "", type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
        public static void DebugBreak() { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static T Get<T>(string key, T def) { lock (prefs) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : def; } }
        static void Set(string key, object v) { lock (prefs) prefs[key] = v; }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { lock (prefs) return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (prefs) prefs.Remove(key); }
        public static void DeleteAll() { lock (prefs) prefs.Clear(); }
        /// <summary>
        /// Does nothing, because values live only in memory and are lost when the process ends.
        /// Unity writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get { return 96f; } }
        public static bool fullScreen { get; set; }
        public static bool lockCursor { get; set; }
        public static bool showCursor { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
        public static Resolution[] GetResolution { get { return resolutions; } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>
        /// Every machine gets the same string, unlike Unity, which gives each device its own
        /// identifier.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
        // "<system> / <details>", the form Unity gives on a device
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription + " / " + System.Runtime.InteropServices.RuntimeInformation.OSArchitecture; } }
        public static bool supportsImageEffects { get { return false; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static string graphicsDeviceName { get { return "none"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305, LeftAlt = 308, RightAlt = 307,
        Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public static class Input
    {
        // what is pressed: a test or the host sets it
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static readonly HashSet<string> buttons = new HashSet<string>();
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();
        public static readonly HashSet<string> buttonsUp = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }
        public static bool anyKey { get { return keys.Count > 0 || buttons.Count > 0; } }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || buttonsDown.Count > 0; } }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int i) { return touches[i]; }
        public static bool GetKey(KeyCode k) { return keys.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
        public static bool GetKey(string name) { return buttons.Contains(name); }
        public static bool GetKeyDown(string name) { return buttonsDown.Contains(name); }
        public static bool GetKeyUp(string name) { return buttonsUp.Contains(name); }
        public static bool GetButton(string name) { return buttons.Contains(name); }
        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
        public static bool GetButtonUp(string name) { return buttonsUp.Contains(name); }
        public static bool GetMouseButton(int b) { return keys.Contains(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonDown(int b) { return keysDown.Contains(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return keysUp.Contains(KeyCode.Mouse0 + b); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        /// <summary>
        /// Always zero, unlike Unity, which reads the device's accelerometer.
        /// </summary>
        public static Vector3 acceleration { get { return Vector3.zero; } }
    }
}
