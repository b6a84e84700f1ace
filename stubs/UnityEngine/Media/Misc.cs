// Stand-in for the Unity engine: fonts, immediate-mode GUI (nothing drawn; a Rect button takes a mouse press inside it), gizmos (no-ops), handheld vibration and system info.
using System;

namespace UnityEngine
{
    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; } = 14;
        public Material material { get; set; }
    }

    public class GUIContent
    {
        public string text, tooltip;
        public Texture image;
        public static GUIContent none => new GUIContent("");
        public GUIContent() { text = ""; }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image) { this.image = image; text = ""; }
    }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public bool wordWrap, richText = true;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; wordWrap = other.wordWrap; }
        public static GUIStyle none => new GUIStyle();
    }
    public class GUIStyleState { public Color textColor = Color.black; public Texture2D background; }

    public class GUISkin : ScriptableObject
    {
        public Font font;
        public GUIStyle box = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle(), window = new GUIStyle(), toggle = new GUIStyle();
    }

    public sealed class GUILayoutOption { internal GUILayoutOption() { } }

    // Nothing is drawn: controls return what they were given; a button placed by Rect is pressed by a mouse press inside it this frame.
    public static class GUI
    {
        // GUI y runs down from the top of the screen.
        static bool Pressed(Rect r) => Input.GetMouseButtonDown(0) && r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        public delegate void WindowFunction(int id);
        static GUISkin s;
        public static GUISkin skin { get => s ??= ScriptableObject.CreateInstance<GUISkin>(); set => s = value; }
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static bool changed { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void Label(Rect r, string text) { }
        public static void Label(Rect r, string text, GUIStyle style) { }
        public static void Label(Rect r, GUIContent c) { }
        public static void Box(Rect r, string text) { }
        public static void Box(Rect r, GUIContent c) { }
        public static bool Button(Rect r, string text) => Pressed(r);
        public static bool Button(Rect r, string text, GUIStyle style) => Pressed(r);
        public static bool Button(Rect r, GUIContent c) => Pressed(r);
        public static bool Toggle(Rect r, bool value, string text) => value;
        public static string TextField(Rect r, string text) => text;
        public static string TextArea(Rect r, string text) => text;
        public static float HorizontalSlider(Rect r, float value, float left, float right) => value;
        public static Rect Window(int id, Rect r, WindowFunction func, string title) { func(id); return r; }
        public static void DragWindow() { }
        public static void DragWindow(Rect r) { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view) => scroll;
        public static void EndScrollView() { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float w) => new GUILayoutOption();
        public static GUILayoutOption Height(float h) => new GUILayoutOption();
        public static void Label(string text, params GUILayoutOption[] o) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] o) { }
        public static void Label(Texture image, params GUILayoutOption[] o) { }
        public static void Label(GUIContent c, params GUILayoutOption[] o) { }
        public static void Box(string text, params GUILayoutOption[] o) { }
        public static bool Button(string text, params GUILayoutOption[] o) => false;
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o) => false;
        public static bool Button(GUIContent c, params GUILayoutOption[] o) => false;
        public static bool Button(Texture image, params GUILayoutOption[] o) => false;
        public static bool Toggle(bool value, string text, params GUILayoutOption[] o) => value;
        public static string TextField(string text, params GUILayoutOption[] o) => text;
        public static string TextField(string text, int maxLength, params GUILayoutOption[] o) => text;
        public static string TextArea(string text, params GUILayoutOption[] o) => text;
        public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] o) => value;
        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] o) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] o) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] o) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] o) { }
        public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] o) => scroll;
        public static void EndScrollView() { }
        public static Rect Window(int id, Rect r, GUI.WindowFunction func, string text, params GUILayoutOption[] o) { func(id); return r; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public static class SystemInfo
    {
        static string id;
        // A stable identifier for this machine, made from the host name.
        public static string deviceUniqueIdentifier => id ??= StableId(Environment.MachineName);
        static string StableId(string s) { unchecked { ulong h = 1469598103934665603UL; foreach (char c in s) h = (h ^ c) * 1099511628211UL; return h.ToString("x16"); } }
    }
}
