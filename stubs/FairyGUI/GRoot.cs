// Stand-in for FairyGUI: GRoot, Window, UIPackage, UIContentScaler and the host's path access.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class UIContentScaler
    {
        public enum ScreenMatchMode { MatchWidthOrHeight, MatchWidth, MatchHeight }
    }

    public class GRoot : GComponent
    {
        public static GRoot _inst = new GRoot();
        public static GRoot inst => _inst ??= new GRoot();

        public GRoot() { name = "GRoot"; SetSize(Screen.width, Screen.height); Timers.Hook(); }

        public void SetContentScaleFactor(int designResolutionX, int designResolutionY) { SetContentScaleFactor(designResolutionX, designResolutionY, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight); }
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            float sw = Screen.width, sh = Screen.height, dx = designResolutionX, dy = designResolutionY;
            if (screenMatchMode == UIContentScaler.ScreenMatchMode.MatchWidthOrHeight && (sw > sh) != (dx > dy)) { float t = dx; dx = dy; dy = t; }
            float f = screenMatchMode == UIContentScaler.ScreenMatchMode.MatchWidth ? sw / dx
                : screenMatchMode == UIContentScaler.ScreenMatchMode.MatchHeight ? sh / dy
                : Mathf.Min(sw / dx, sh / dy);
            ApplyScale(f > 0 ? f : 1);
        }
        void ApplyScale(float f)
        {
            SetSize(Mathf.CeilToInt(Screen.width / f), Mathf.CeilToInt(Screen.height / f));
        }

        public static GObject FindByPath(string path) => HostAccess.FindByPath(path);
        internal static void ResetAll() { _inst = new GRoot(); }
    }

    /// <summary>
    /// This is empty here. FairyGUI's Window adds a content pane along with Show, Hide and modal
    /// handling.
    /// </summary>
    public class Window : GComponent
    {
    }

    public class UIPackage
    {
        static readonly Dictionary<string, UIPackage> _packages = new Dictionary<string, UIPackage>();
        public static FairyGUI.Utils.XML stringsSource;
        public string name;

        public static UIPackage AddPackage(string assetPath)
        {
            string n = assetPath.Replace('\\', '/');
            n = n.Substring(n.LastIndexOf('/') + 1);
            int dot = n.LastIndexOf('.'); if (dot > 0) n = n.Substring(0, dot);
            if (n.EndsWith("_fui")) n = n.Substring(0, n.Length - 4);
            // No file is read here. FairyGUI's AddPackage loads the package's description and
            // assets, while this stub only records the name.
            if (!_packages.TryGetValue(n, out var p)) _packages[n] = p = new UIPackage { name = n };
            return p;
        }
        public static UIPackage GetByName(string name) => name != null && _packages.TryGetValue(name, out var p) ? p : null;
        public static string GetItemURL(string pkgName, string resName) => "ui://" + pkgName + "/" + resName;
        public static void SetStringsSource(FairyGUI.Utils.XML source) { stringsSource = source; }

        public static GObject CreateObject(string pkgName, string resName)
        {
            var p = GetByName(pkgName);
            if (p == null) { Debug.LogError("FairyGUI: package not found - " + pkgName); return null; }
            return p.CreateObject(resName);
        }
        public GObject CreateObject(string resName) { StageCamera.CheckMainCamera(); return new GStandIn { name = resName }; }

        internal static void ResetAll() { _packages.Clear(); stringsSource = null; }
    }

    // For the host: reaches an object by the names from GRoot down joined by '/'. A part that names no
    // existing child is looked for among deeper descendants, then taken as an index ("3"), and otherwise
    // made on lookup like any child of the stand-in.
    public static class HostAccess
    {
        public static GObject FindByPath(string path)
        {
            GObject cur = GRoot.inst;
            foreach (var part in path.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                var com = cur.asCom;
                if (com == null) return null;
                cur = Existing(com, part) ?? Deep(com, part);
                if (cur == null) cur = int.TryParse(part, out int i) && i >= 0 ? com.GetChildAt(i) : com.GetChild(part);
            }
            return cur;
        }
        static GObject Existing(GComponent com, string part)
        {
            for (int i = com.ChildList.Count - 1; i >= 0; i--) if (com.ChildList[i].name == part) return com.ChildList[i];
            return null;
        }
        static GObject Deep(GComponent com, string part)
        {
            var q = new Queue<GComponent>(); q.Enqueue(com);
            while (q.Count > 0)
            {
                var c = q.Dequeue();
                for (int i = c.ChildList.Count - 1; i >= 0; i--)
                {
                    var ch = c.ChildList[i];
                    if (ch.name == part && c != com) return ch;
                    if (ch is GComponent cc) q.Enqueue(cc);
                }
            }
            return null;
        }
        // Clicks as a player would: false (and no click) when the object or a parent is hidden or not touchable.
        public static bool Click(string path)
        {
            var o = FindByPath(path);
            if (o == null || o.isDisposed) return false;
            for (var p = o; p != null; p = p.parent) if (!p.visible || !p.touchable) return false;
            // A press comes before the click: touch begin, then click.
            o.Existing("onTouchBegin")?.Call();
            o.onClick.Call();
            return true;
        }
    }
}
