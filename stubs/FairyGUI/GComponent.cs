// Stand-in for FairyGUI: GComponent (children made on first lookup), Controller, Transition, ScrollPane.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void PlayCompleteCallback();
    public delegate void TransitionHook();

    public class GComponent : GObject
    {
        internal readonly List<GObject> ChildList = new List<GObject>();
        readonly List<Controller> _controllers = new List<Controller>();
        readonly List<Transition> _transitions = new List<Transition>();
        ScrollPane _scrollPane;
        public bool opaque, fairyBatching;
        public object rootContainer, container, mask;
        public Margin margin;

        // A child that the missing package would have held: one object that is every widget type.
        protected internal virtual GObject MakeChild(string childName) => new GStandIn { name = childName ?? "" };

        public int numChildren => ChildList.Count;
        public List<Controller> Controllers => _controllers;
        public List<Transition> Transitions => _transitions;
        public GObject[] GetChildren() => ChildList.ToArray();

        public GObject AddChild(GObject child) => AddChildAt(child, ChildList.Count);
        public virtual GObject AddChildAt(GObject child, int index)
        {
            if (child == null || child == this) return child;
            if (child.parent == this) { SetChildIndex(child, index); return child; }
            child.RemoveFromParent();
            index = Mathf.Clamp(index, 0, ChildList.Count);
            ChildList.Insert(index, child);
            child.parent = this;
            child.Existing("onAddedToStage")?.Call();
            return child;
        }
        public GObject RemoveChild(GObject child, bool dispose = false)
        {
            int i = ChildList.IndexOf(child);
            if (i >= 0) RemoveChildAt(i, dispose);
            return child;
        }
        public virtual GObject RemoveChildAt(int index, bool dispose = false)
        {
            var child = ChildList[index];
            ChildList.RemoveAt(index);
            child.parent = null;
            child.Existing("onRemovedFromStage")?.Call();
            if (dispose) child.Dispose();
            return child;
        }
        public void RemoveChildren() { RemoveChildren(0, -1, false); }
        public void RemoveChildren(int beginIndex, int endIndex, bool dispose)
        {
            if (endIndex < 0 || endIndex >= ChildList.Count) endIndex = ChildList.Count - 1;
            for (int i = endIndex; i >= beginIndex; i--) RemoveChildAt(i, dispose);
        }

        public GObject GetChild(string name)
        {
            foreach (var c in ChildList) if (c.name == name) return c;
            return AddChild(MakeChild(name));
        }
        public GObject GetChildAt(int index)
        {
            if (index < 0) throw new System.ArgumentOutOfRangeException(nameof(index));
            while (ChildList.Count <= index) AddChild(MakeChild(""));
            return ChildList[index];
        }
        public GObject GetChildById(string id) { foreach (var c in ChildList) if (c.id == id) return c; return null; }
        public GObject GetChildByPath(string path)
        {
            GObject o = this;
            foreach (var part in path.Split('.')) o = o.asCom.GetChild(part);
            return o;
        }
        public GObject GetChildInGroup(GGroup group, string name) => GetChild(name);
        public int GetChildIndex(GObject child) => ChildList.IndexOf(child);
        public void SetChildIndex(GObject child, int index)
        {
            int i = ChildList.IndexOf(child);
            if (i < 0) return;
            ChildList.RemoveAt(i);
            ChildList.Insert(Mathf.Clamp(index, 0, ChildList.Count), child);
        }
        public void SwapChildren(GObject a, GObject b)
        {
            int i = ChildList.IndexOf(a), j = ChildList.IndexOf(b);
            if (i >= 0 && j >= 0) { ChildList[i] = b; ChildList[j] = a; }
        }
        public bool IsAncestorOf(GObject obj)
        {
            for (var p = obj?.parent; p != null; p = p.parent) if (p == this) return true;
            return false;
        }

        public Controller GetController(string name)
        {
            foreach (var c in _controllers) if (c.name == name) return c;
            var n = new Controller { name = name, parent = this };
            _controllers.Add(n);
            return n;
        }
        public Controller GetControllerAt(int index)
        {
            while (_controllers.Count <= index) GetController("c" + (_controllers.Count + 1));
            return _controllers[index];
        }
        public void AddController(Controller c) { c.parent = this; _controllers.Add(c); }
        public void RemoveController(Controller c) { _controllers.Remove(c); }
        public Transition GetTransition(string name)
        {
            foreach (var t in _transitions) if (t.name == name) return t;
            var n = new Transition(this) { name = name };
            _transitions.Add(n);
            return n;
        }
        public Transition GetTransitionAt(int index)
        {
            while (_transitions.Count <= index) GetTransition("t" + _transitions.Count);
            return _transitions[index];
        }

        public ScrollPane scrollPane => _scrollPane ??= new ScrollPane(this);
        public float viewWidth { get => width; set => width = value; }
        public float viewHeight { get => height; set => height = value; }
        public void EnsureBoundsCorrect() { }
        public void InvalidateBatchingState() { }
        public void SetBoundsChangedFlag() { }
        public EventListener onDrop => L("onDrop");
        public EventListener onScroll => scrollPane.onScroll;
        public override void Dispose()
        {
            if (isDisposed) return;
            foreach (var t in _transitions) t.Stop();
            base.Dispose();
        }
    }

    public struct Margin { public int left, right, top, bottom; }

    public class ScrollPane
    {
        public readonly GComponent owner;
        public float posX, posY;
        public bool bouncebackEffect, touchEffect, inertiaDisabled, mouseWheelEnabled = true;
        public EventListener onScroll, onScrollEnd, onPullDownRelease, onPullUpRelease;
        public ScrollPane(GComponent owner)
        {
            this.owner = owner;
            onScroll = new EventListener(owner, "onScroll"); onScrollEnd = new EventListener(owner, "onScrollEnd");
            onPullDownRelease = new EventListener(owner, "onPullDownRelease"); onPullUpRelease = new EventListener(owner, "onPullUpRelease");
        }
        public float viewWidth => owner.width;
        public float viewHeight => owner.height;
        public float contentWidth { get { float w = 0; foreach (var c in owner.ChildList) w = Mathf.Max(w, c.x + c.width); return w; } }
        public float contentHeight { get { float h = 0; foreach (var c in owner.ChildList) h = Mathf.Max(h, c.y + c.height); return h; } }
        public float percX { get => contentWidth > viewWidth ? posX / (contentWidth - viewWidth) : 0; set => SetPercX(value, false); }
        public float percY { get => contentHeight > viewHeight ? posY / (contentHeight - viewHeight) : 0; set => SetPercY(value, false); }
        public void SetPosX(float v, bool ani) { posX = Mathf.Clamp(v, 0, Mathf.Max(0, contentWidth - viewWidth)); onScroll.Call(); }
        public void SetPosY(float v, bool ani) { posY = Mathf.Clamp(v, 0, Mathf.Max(0, contentHeight - viewHeight)); onScroll.Call(); }
        public void SetPercX(float v, bool ani) { SetPosX(Mathf.Clamp01(v) * Mathf.Max(0, contentWidth - viewWidth), ani); }
        public void SetPercY(float v, bool ani) { SetPosY(Mathf.Clamp01(v) * Mathf.Max(0, contentHeight - viewHeight), ani); }
        public void ScrollTop(bool ani = false) { SetPercY(0, ani); }
        public void ScrollBottom(bool ani = false) { SetPercY(1, ani); }
        public void ScrollLeft(float ratio = 1, bool ani = false) { SetPosX(posX - 10 * ratio, ani); }
        public void ScrollRight(float ratio = 1, bool ani = false) { SetPosX(posX + 10 * ratio, ani); }
        public void ScrollUp(float ratio = 1, bool ani = false) { SetPosY(posY - 10 * ratio, ani); }
        public void ScrollDown(float ratio = 1, bool ani = false) { SetPosY(posY + 10 * ratio, ani); }
        public void ScrollToView(GObject obj, bool ani = false, bool setFirst = false)
        {
            if (obj == null) return;
            if (obj.y < posY || setFirst) SetPosY(obj.y, ani); else if (obj.y + obj.height > posY + viewHeight) SetPosY(obj.y + obj.height - viewHeight, ani);
            if (obj.x < posX || setFirst) SetPosX(obj.x, ani); else if (obj.x + obj.width > posX + viewWidth) SetPosX(obj.x + obj.width - viewWidth, ani);
        }
        public bool IsChildInView(GObject obj) => obj.y + obj.height > posY && obj.y < posY + viewHeight && obj.x + obj.width > posX && obj.x < posX + viewWidth;
        public void CancelDragging() { }
    }

    public class Controller
    {
        public string name = "";
        public GComponent parent;
        public bool autoRadioGroupDepth;
        readonly List<string> _pages = new List<string>();
        int _selectedIndex, _previousIndex = -1;
        public EventListener onChanged;
        public Controller() { onChanged = new EventListener(this, "onChanged"); }

        public int selectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (_selectedIndex == value) return;
                _previousIndex = _selectedIndex;
                _selectedIndex = value;
                onChanged.Call();
            }
        }
        public void SetSelectedIndex(int value) { _previousIndex = _selectedIndex; _selectedIndex = value; }
        public int previsousIndex => _previousIndex;
        public int previousIndex => _previousIndex;
        string PageName(int i) => i >= 0 && i < _pages.Count && _pages[i] != null ? _pages[i] : (i < 0 ? null : i.ToString());
        public string selectedPage
        {
            get => PageName(_selectedIndex);
            set => selectedIndex = PageIndex(value);
        }
        public void SetSelectedPage(string value) { SetSelectedIndex(PageIndex(value)); }
        public string previousPage => PageName(_previousIndex);
        int PageIndex(string page)
        {
            int i = _pages.IndexOf(page);
            if (i >= 0) return i;
            if (int.TryParse(page, out i)) return i;
            _pages.Add(page);
            return _pages.Count - 1;
        }
        public int pageCount => Mathf.Max(_pages.Count, _selectedIndex + 1);
        public string GetPageName(int index) => PageName(index);
        public string GetPageId(int index) => index.ToString();
        public bool HasPage(string aName) => _pages.Contains(aName);
        public void AddPage(string aName = "") { _pages.Add(aName); }
        public void ClearPages() { _pages.Clear(); _selectedIndex = 0; }
    }

    // Transitions have no timeline here (the package is not here): Play completes on the next frame
    // after its delay, times over (-1 plays until Stop).
    public class Transition
    {
        public string name = "";
        public readonly GComponent owner;
        public bool playing { get; private set; }
        public float timeScale = 1;
        public bool invalidateBatchingEveryFrame, ignoreEngineTimeScale;
        PlayCompleteCallback _onComplete;
        int _times;
        TimerCallback _tick;
        public Transition(GComponent owner) { this.owner = owner; _tick = Tick; }

        public void Play() { Play(1, 0, null); }
        public void Play(PlayCompleteCallback onComplete) { Play(1, 0, onComplete); }
        public void Play(int times, float delay, PlayCompleteCallback onComplete) { Play(times, delay, 0, -1, onComplete); }
        public void Play(int times, float delay, float startTime, float endTime, PlayCompleteCallback onComplete)
        {
            Stop(true, true);
            playing = true;
            _times = times;
            _onComplete = onComplete;
            Timers.inst.Add(Mathf.Max(delay, 0.0001f), times > 0 ? times : 0, _tick);
        }
        public void PlayReverse() { Play(); }
        public void PlayReverse(PlayCompleteCallback onComplete) { Play(onComplete); }
        public void PlayReverse(int times, float delay, PlayCompleteCallback onComplete) { Play(times, delay, onComplete); }
        public void ChangePlayTimes(int value) { _times = value; }
        void Tick(object p)
        {
            if (_times > 0 && --_times == 0) Finish(true);
        }
        void Finish(bool callback)
        {
            Timers.inst.Remove(_tick);
            if (!playing) return;
            playing = false;
            var cb = _onComplete;
            _onComplete = null;
            if (callback) cb?.Invoke();
        }
        public void Stop() { Stop(true, false); }
        public void Stop(bool setToComplete, bool processCallback) { Finish(processCallback); }
        public void SetPaused(bool paused) { }
        public void SetHook(string label, TransitionHook callback) { }
        public void ClearHooks() { }
        public void SetValue(string label, params object[] aParams) { }
        public void SetDuration(string label, float value) { }
        public float totalDuration => 0;
    }
}
