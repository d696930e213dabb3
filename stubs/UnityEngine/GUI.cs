// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, Event) and the rest of the engine's small
// services (Terrain, NavMeshAgent, Handheld, the touch keyboard, Profiler). OnGUI is not called: nothing is drawn;
// a text field takes the key typed in the current Event.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public sealed class Event
    {
        /// <summary>
        /// Always an Event, starting as Layout and kept until replaced; in Unity it is null outside
        /// GUI event handling.
        /// </summary>
        public static Event current { get; set; } = new Event();
        public EventType type { get; set; } = EventType.Layout;
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public Vector2 mousePosition { get; set; }
        public int button { get; set; }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
        public bool isMouse { get { return type <= EventType.MouseDrag; } }
        public void Use() { type = EventType.Used; }
    }

    public class GUIContent
    {
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public string text { get; set; }
        public Texture image { get; set; }
        public string tooltip { get; set; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Copies only fontSize, alignment and fontStyle; the states, wordWrap and font start
        /// fresh, unlike Unity's copy, which takes the whole style.
        /// </summary>
        public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; alignment = other.alignment; fontStyle = other.fontStyle; } }
        public static GUIStyle none { get { return new GUIStyle(); } }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public Font font { get; set; }
        /// <summary>
        /// Ignores font and style and allows 8 pixels per character by 16, so "abc" gives (24, 16)
        /// and null text gives (0, 16); Unity measures the rendered text.
        /// </summary>
        public Vector2 CalcSize(GUIContent content) { return new Vector2((content.text ?? "").Length * 8f, 16f); }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
        public Font font { get; set; }
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, Texture image) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, Texture image) { }
        public static void Box(Rect position, GUIContent content) { }
        /// <summary>
        /// Buttons here never report a click, unlike Unity, which returns true when a button is
        /// clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static bool Button(Rect position, Texture image) { return false; }
        public static bool Button(Rect position, GUIContent content) { return false; }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return false; }
        public static bool RepeatButton(Rect position, string text) { return false; }
        public static string TextField(Rect position, string text) { return Typed(text, int.MaxValue); }
        public static string TextField(Rect position, string text, int maxLength) { return Typed(text, maxLength); }
        public static string TextField(Rect position, string text, GUIStyle style) { return Typed(text, int.MaxValue); }
        // the key typed in the current event goes into the field; Backspace takes the last character off
        static string Typed(string text, int maxLength)
        {
            Event e = Event.current;
            text = text ?? "";
            if (e.type != EventType.KeyDown) return text;
            if (e.keyCode == KeyCode.Backspace) return text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
            // The event is not used up, so every TextField called during one KeyDown takes the
            // same key, while in Unity only the focused field does.
            return e.character >= ' ' && text.Length < maxLength ? text + e.character : text;
        }
        /// <summary>
        /// These and the other controls below return their input unchanged, whereas Unity lets the
        /// user edit or pick.
        /// </summary>
        public static string TextArea(Rect position, string text) { return text; }
        public static string TextArea(Rect position, string text, GUIStyle style) { return text; }
        public static string PasswordField(Rect position, string password, char maskChar) { return password; }
        public static bool Toggle(Rect position, bool value, string text) { return value; }
        public static float HorizontalSlider(Rect position, float value, float left, float right) { return value; }
        public static float VerticalSlider(Rect position, float value, float top, float bottom) { return value; }
        public static int Toolbar(Rect position, int selected, string[] texts) { return selected; }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
        /// <summary>
        /// The window function is never called, unlike Unity, which calls it to fill the window.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void FocusControl(string name) { }
        public static void SetNextControlName(string name) { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool e) { return new GUILayoutOption(); }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
        /// <summary>
        /// Ignores typed keys, unlike Unity and unlike GUI.TextField here.
        /// </summary>
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
        public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] options) { return value; }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return selected; }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return selected; }
    }

    public static class GUIUtility
    {
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
        public static Vector2 ScreenToGUIPoint(Vector2 p) { return p; }
        public static void RotateAroundPivot(float angle, Vector2 pivot) { }
    }

    public class TerrainData : Object
    {
        public Vector3 size { get; set; } = new Vector3(1000, 600, 1000);
        public int heightmapWidth { get; set; } = 513;
        public int heightmapHeight { get; set; } = 513;
        /// <summary>
        /// Heights are all 0 and the normal is always up; Unity reads the terrain's heightmap.
        /// </summary>
        public float GetHeight(int x, int y) { return 0f; }
        public float[,] GetHeights(int xBase, int yBase, int width, int height) { return new float[height, width]; }
        public Vector3 GetInterpolatedNormal(float x, float y) { return Vector3.up; }
        public float GetInterpolatedHeight(float x, float y) { return 0f; }
    }

    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain { get { return (Terrain)FindObjectOfType(typeof(Terrain)); } }
        public static Terrain[] activeTerrains { get { return Array.ConvertAll(FindObjectsOfType(typeof(Terrain)), o => (Terrain)o); } }
        public TerrainData terrainData { get; set; } = new TerrainData();
        public float heightmapPixelError { get; set; }
        public float basemapDistance { get; set; }
        public bool castShadows { get; set; }
        public float detailObjectDistance { get; set; }
        public float treeDistance { get; set; }
        public int lightmapIndex { get; set; }
        // a flat terrain at the height of its transform
        public float SampleHeight(Vector3 worldPosition) { return 0f; }
    }

    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public void ClearCorners() { corners = new Vector3[0]; }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }

    public static class NavMesh
    {
        /// <summary>
        /// Gives a straight two-corner path, always complete and ignoring the mask, where Unity
        /// searches the baked NavMesh and can fail or return a partial path.
        /// </summary>
        public static bool CalculatePath(Vector3 source, Vector3 target, int passableMask, NavMeshPath path)
        {
            path.corners = new[] { source, target };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
        /// <summary>
        /// Always reports a hit at the source itself, whatever maxDistance and mask; Unity finds
        /// the nearest NavMesh point or returns false.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
        {
            hit = new NavMeshHit { position = sourcePosition, hit = true };
            return true;
        }
    }

    // holds its destination; the game's own path code moves the monsters
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination { get; set; }
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool autoBraking { get; set; } = true;
        public bool hasPath { get; private set; }
        public bool pathPending { get { return false; } }
        public Vector3 velocity { get; set; }
        public Vector3 steeringTarget { get { return destination; } }
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; } }
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
        public int walkableMask { get; set; } = -1;
        public NavMeshPath path { get; set; } = new NavMeshPath();
        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
        public void Stop() { hasPath = false; }
        public void Stop(bool stopUpdates) { hasPath = false; }
        public void Resume() { }
        public void ResetPath() { hasPath = false; }
        public bool Warp(Vector3 p) { transform.position = p; return true; }
        public void Move(Vector3 offset) { transform.position += offset; }
        public bool CalculatePath(Vector3 target, NavMeshPath p) { return NavMesh.CalculatePath(transform.position, target, walkableMask, p); }
    }

    public class NavMeshObstacle : Behaviour
    {
        public float radius { get; set; }
        public float height { get; set; }
        public bool carving { get; set; }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
        public static void PlayFullScreenMovie(string path) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    public enum TouchScreenKeyboardType { Default = 0 }
    public class TouchScreenKeyboard
    {
        public string text { get; set; }
        public bool active { get; set; }
        /// <summary>
        /// Always true, whereas Unity's becomes true only once the user finishes input.
        /// </summary>
        public bool done { get { return true; } }
        public static bool hideInput { get; set; }
        public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text }; }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { return Open(text); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure) { return Open(text); }
    }

    public static class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, int mode) { }
    }
}
