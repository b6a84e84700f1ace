// Stand-in for the Unity engine: fonts, immediate-mode GUI (nothing drawn; a Rect button takes a mouse press inside it), gizmos (no-ops), handheld vibration and system info.
using System;

namespace UnityEngine
{
    public class Font : Object
    {
    }

    public sealed class GUILayoutOption { internal GUILayoutOption() { } }

    // Nothing is drawn: controls return what they were given; a button placed by Rect is pressed by a mouse press inside it this frame.
    public static class GUI
    {
        // GUI y runs down from the top of the screen.
        static bool Pressed(Rect r) => Input.GetMouseButtonDown(0) && r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        public delegate void WindowFunction(int id);
        public static bool Button(Rect r, string text) => Pressed(r);
        public static void DragWindow() { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float w) => new GUILayoutOption();
        public static void Label(string text, params GUILayoutOption[] o) { }
        public static bool Button(string text, params GUILayoutOption[] o) => false;
        public static string TextField(string text, params GUILayoutOption[] o) => text;
        public static void BeginHorizontal(params GUILayoutOption[] o) { }
        public static void EndHorizontal() { }
        public static Rect Window(int id, Rect r, GUI.WindowFunction func, string text, params GUILayoutOption[] o) { func(id); return r; }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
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
