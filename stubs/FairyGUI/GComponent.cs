// Stand-in for FairyGUI: GComponent (children made on first lookup), Controller, Transition.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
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
            // FairyGUI returns null when no child has that name. This stub adds a newly made child
            // with that name instead.
            return AddChild(MakeChild(name));
        }
        public GObject GetChildAt(int index)
        {
            // FairyGUI throws for any index at or past numChildren too. Here the list is filled
            // with made children up to that index.
            if (index < 0) throw new System.ArgumentOutOfRangeException(nameof(index));
            while (ChildList.Count <= index) AddChild(MakeChild(""));
            return ChildList[index];
        }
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
            // FairyGUI returns null for a controller name the component lacks. This stub makes
            // one, and GetTransition does the same.
            var n = new Controller { name = name };
            _controllers.Add(n);
            return n;
        }
        public Transition GetTransition(string name)
        {
            foreach (var t in _transitions) if (t.name == name) return t;
            var n = new Transition { name = name };
            _transitions.Add(n);
            return n;
        }

        public ScrollPane scrollPane => _scrollPane ??= new ScrollPane();
        public float viewWidth { get => width; set => width = value; }
    }

    public class ScrollPane
    {
        public float posX;
    }

    public class Controller
    {
        public string name = "";
        int _selectedIndex;

        public int selectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (_selectedIndex == value) return;
                _selectedIndex = value;
            }
        }
    }

    // Transitions have no timeline here (the package is not here), so Play has nothing to run.
    public class Transition
    {
        public string name = "";
        public void Play() { }
    }
}
