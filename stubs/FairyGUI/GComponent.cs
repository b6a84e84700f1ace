// Stand-in for FairyGUI: GComponent (children made on first lookup), Controller, Transition.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void PlayCompleteCallback();

    public class GComponent : GObject
    {
        internal readonly List<GObject> ChildList = new List<GObject>();
        readonly List<Controller> _controllers = new List<Controller>();
        readonly List<Transition> _transitions = new List<Transition>();
        ScrollPane _scrollPane;

        // A child that the missing package would have held: one object that is every widget type.
        protected internal virtual GObject MakeChild(string childName) => new GStandIn { name = childName ?? "" };

        public int numChildren => ChildList.Count;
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
        public int GetChildIndex(GObject child) => ChildList.IndexOf(child);
        public void SetChildIndex(GObject child, int index)
        {
            int i = ChildList.IndexOf(child);
            if (i < 0) return;
            ChildList.RemoveAt(i);
            ChildList.Insert(Mathf.Clamp(index, 0, ChildList.Count), child);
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
        public override void Dispose()
        {
            if (isDisposed) return;
            foreach (var t in _transitions) t.Stop();
            base.Dispose();
        }
    }

    public class ScrollPane
    {
        public readonly GComponent owner;
        public float posX, posY;
        public ScrollPane(GComponent owner) { this.owner = owner; }
        public void ScrollToView(GObject obj, bool ani = false, bool setFirst = false)
        {
            if (obj == null) return;
            if (obj.y < posY || setFirst) posY = obj.y; else if (obj.y + obj.height > posY + owner.height) posY = obj.y + obj.height - owner.height;
            if (obj.x < posX || setFirst) posX = obj.x; else if (obj.x + obj.width > posX + owner.width) posX = obj.x + obj.width - owner.width;
        }
    }

    public class Controller
    {
        public string name = "";
        public GComponent parent;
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
        public int previousIndex => _previousIndex;
        string PageName(int i) => i >= 0 && i < _pages.Count && _pages[i] != null ? _pages[i] : (i < 0 ? null : i.ToString());
        public string selectedPage
        {
            get => PageName(_selectedIndex);
            set => selectedIndex = PageIndex(value);
        }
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
        public void AddPage(string aName = "") { _pages.Add(aName); }
    }

    // Transitions have no timeline here (the package is not here): Play completes on the next frame
    // after its delay, times over (-1 plays until Stop).
    public class Transition
    {
        public string name = "";
        public readonly GComponent owner;
        public bool playing { get; private set; }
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
    }
}
