// Stand-in for FairyGUI: GRoot, Window, UIPackage, UIContentScaler, UIConfig, Stage and the host's path access.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
    public class UIContentScaler
    {
        public enum ScreenMatchMode { MatchWidthOrHeight, MatchWidth, MatchHeight }
        public static float scaleFactor = 1;
        public static int scaleLevel;
    }

    public static class UIConfig
    {
        public static string defaultFont = "";
        public static string buttonSound, globalModalWaiting, popupMenu;
        public static Color modalLayerColor = new Color(0, 0, 0, 0.4f);
    }

    public class Stage
    {
        static Stage _inst;
        public static Stage inst => _inst ??= new Stage();
        public static bool isTouchOnUI => false;
        public Vector2 touchPosition => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        public int touchCount => Input.touchCount;
        public readonly EventListener onTouchBegin, onTouchEnd;
        Stage() { onTouchBegin = new EventListener(this, "onTouchBegin"); onTouchEnd = new EventListener(this, "onTouchEnd"); }
        internal static void Reset() { _inst = null; }
    }

    public class GRoot : GComponent
    {
        public static GRoot _inst = new GRoot();
        public static GRoot inst => _inst ??= new GRoot();
        public static float contentScaleFactor => UIContentScaler.scaleFactor;
        public static int contentScaleLevel => UIContentScaler.scaleLevel;
        readonly List<GObject> _popups = new List<GObject>();
        GGraph _modalLayer;
        GObject _modalWait;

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
        public void SetContentScaleFactor(float constantScaleFactor) { ApplyScale(constantScaleFactor); }
        void ApplyScale(float f)
        {
            UIContentScaler.scaleFactor = f;
            UIContentScaler.scaleLevel = f > 3 ? 3 : f > 2 ? 2 : f > 1 ? 1 : 0;
            SetSize(Mathf.CeilToInt(Screen.width / f), Mathf.CeilToInt(Screen.height / f));
        }

        public void ShowWindow(Window win)
        {
            AddChild(win);
            win.AfterShown();
        }
        public void HideWindow(Window win) { win.Hide(); }
        public void HideWindowImmediately(Window win, bool dispose = false)
        {
            if (win.parent == this) { RemoveChild(win, false); win.AfterHidden(); }
            if (dispose) win.Dispose();
        }
        public void BringToFront(Window win) { SetChildIndex(win, numChildren - 1); }
        public Window GetTopWindow() { for (int i = ChildList.Count - 1; i >= 0; i--) if (ChildList[i] is Window w) return w; return null; }
        public void CloseAllWindows() { foreach (var c in ChildList.ToArray()) if (c is Window w) HideWindowImmediately(w); }
        public void CloseAllExceptModals() { foreach (var c in ChildList.ToArray()) if (c is Window w && !w.modal) HideWindowImmediately(w); }
        public bool hasModalWindow { get { foreach (var c in ChildList) if (c is Window w && w.modal) return true; return false; } }
        public GGraph modalLayer => _modalLayer ??= new GStandIn { name = "modalLayer" };
        public void ShowModalWait() { if (_modalWait == null) { _modalWait = new GStandIn { name = "modalWait" }; AddChild(_modalWait); } }
        public void CloseModalWait() { if (_modalWait != null) { RemoveChild(_modalWait, true); _modalWait = null; } }
        public bool modalWaiting => _modalWait != null;

        public void ShowPopup(GObject popup) { ShowPopup(popup, null, false); }
        public void ShowPopup(GObject popup, GObject target) { ShowPopup(popup, target, false); }
        public void ShowPopup(GObject popup, GObject target, bool downward)
        {
            if (!_popups.Contains(popup)) _popups.Add(popup);
            AddChild(popup);
            if (target != null) { var p = target.LocalToGlobal(Vector2.zero); popup.SetXY(p.x, p.y + target.height); }
            else popup.Center();
        }
        public void HidePopup() { foreach (var p in _popups.ToArray()) HidePopup(p); }
        public void HidePopup(GObject popup)
        {
            if (!_popups.Remove(popup)) return;
            if (popup is Window w) HideWindowImmediately(w); else RemoveChild(popup);
        }
        public bool hasAnyPopup => _popups.Count > 0;

        public static GObject FindByPath(string path) => HostAccess.FindByPath(path);
        public static bool ClickPath(string path) => HostAccess.Click(path);
        internal static void ResetAll() { _inst = new GRoot(); UIContentScaler.scaleFactor = 1; UIContentScaler.scaleLevel = 0; Stage.Reset(); }
    }

    public class Window : GComponent
    {
        GComponent _contentPane;
        bool _inited;
        public bool modal;
        public GObject closeButton;
        public GComponent frame => _contentPane?.GetChild("frame").asCom;
        public GComponent contentPane
        {
            get => _contentPane;
            set
            {
                if (_contentPane == value) return;
                if (_contentPane != null) RemoveChild(_contentPane);
                _contentPane = value;
                if (value != null) { AddChild(value); SetSize(value.width, value.height); }
            }
        }
        public bool isShowing => parent != null;
        public bool isTop => parent != null && parent.GetChildIndex(this) == parent.numChildren - 1;
        public void Show() { GRoot.inst.ShowWindow(this); }
        public void ShowOn(GRoot r) { (r ?? GRoot.inst).ShowWindow(this); }
        public void Hide() { if (isShowing) DoHideAnimation(); }
        public void HideImmediately() { (parent as GRoot ?? GRoot.inst).HideWindowImmediately(this); }
        public void BringToFront() { GRoot.inst.BringToFront(this); }
        public void CenterOn(GRoot r, bool restraint = false) { Center(restraint); }
        public void Init() { if (_inited) return; _inited = true; OnInit(); }
        internal void AfterShown() { Init(); DoShowAnimation(); }
        internal void AfterHidden() { OnHide(); }
        protected virtual void OnInit() { }
        protected virtual void OnShown() { }
        protected virtual void OnHide() { }
        protected virtual void DoShowAnimation() { OnShown(); }
        protected virtual void DoHideAnimation() { HideImmediately(); }
        public override void Dispose() { if (parent != null) HideImmediately(); base.Dispose(); }
    }

    public class UIPackage
    {
        public delegate void CreateObjectCallback(GObject result);
        static readonly Dictionary<string, UIPackage> _packages = new Dictionary<string, UIPackage>();
        public static FairyGUI.Utils.XML stringsSource;
        public string name, id, assetPath;

        public static UIPackage AddPackage(string assetPath)
        {
            string n = assetPath.Replace('\\', '/');
            n = n.Substring(n.LastIndexOf('/') + 1);
            int dot = n.LastIndexOf('.'); if (dot > 0) n = n.Substring(0, dot);
            if (n.EndsWith("_fui")) n = n.Substring(0, n.Length - 4);
            if (!_packages.TryGetValue(n, out var p)) _packages[n] = p = new UIPackage { name = n, id = n, assetPath = assetPath };
            return p;
        }
        public static UIPackage GetByName(string name) => name != null && _packages.TryGetValue(name, out var p) ? p : null;
        public static void RemovePackage(string packageIdOrName) { _packages.Remove(packageIdOrName); }
        public static void RemoveAllPackages() { _packages.Clear(); }
        public static string GetItemURL(string pkgName, string resName) => "ui://" + pkgName + "/" + resName;
        public static void SetStringsSource(FairyGUI.Utils.XML source) { stringsSource = source; }

        public static GObject CreateObject(string pkgName, string resName)
        {
            var p = GetByName(pkgName);
            if (p == null) { Debug.LogError("FairyGUI: package not found - " + pkgName); return null; }
            return p.CreateObject(resName);
        }
        public static GObject CreateObjectFromURL(string url)
        {
            if (url == null || !url.StartsWith("ui://")) return null;
            var parts = url.Substring(5).Split('/');
            return parts.Length < 2 ? null : CreateObject(parts[0], parts[1]);
        }
        public static void CreateObjectAsync(string pkgName, string resName, CreateObjectCallback callback)
        {
            var o = CreateObject(pkgName, resName);
            Timers.inst.CallLater(_ => callback?.Invoke(o));
        }
        public GObject CreateObject(string resName) { StageCamera.CheckMainCamera(); return new GStandIn { name = resName, packageItemName = GetItemURL(name, resName) }; }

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
            // A press comes before the click: touch begin, touch end, then click.
            o.Existing("onTouchBegin")?.Call();
            o.Existing("onTouchEnd")?.Call();
            o.onClick.Call();
            return true;
        }
        public static string Dump()
        {
            var sb = new StringBuilder();
            void Walk(GObject o, string indent)
            {
                sb.Append(indent).Append(o.name == "" ? "(unnamed)" : o.name);
                if (!o.visible) sb.Append(" [hidden]");
                if (o.text != "") sb.Append(" text=\"").Append(o.text).Append('"');
                sb.Append('\n');
                if (o is GComponent c) foreach (var ch in c.ChildList) Walk(ch, indent + "  ");
            }
            Walk(GRoot.inst, "");
            return sb.ToString();
        }
    }
}
