// Stand-in for FairyGUI: GObject, the base of every widget, holding the state all widgets share.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public enum RelationType { Left_Left, Center_Center, Right_Right, Top_Top, Middle_Middle, Bottom_Bottom, Width, Height, Size }

    public partial class GObject
    {
        static uint _nextId;
        public readonly string id = "_n" + (_nextId++);
        public string name = "";
        public object data;
        public string packageItemName;
        public GComponent parent { get; internal set; }
        public bool isDisposed { get; private set; }

        float _x, _y, _z, _width = 100, _height = 100, _scaleX = 1, _scaleY = 1, _rotation, _alpha = 1;
        public float x { get => _x; set => SetXY(value, _y); }
        public float y { get => _y; set => SetXY(_x, value); }
        public float z { get => _z; set => _z = value; }
        public Vector2 xy { get => new Vector2(_x, _y); set => SetXY(value.x, value.y); }
        public Vector3 position { get => new Vector3(_x, _y, _z); set { _z = value.z; SetXY(value.x, value.y); } }
        public void SetXY(float xv, float yv) { SetXY(xv, yv, false); }
        public void SetXY(float xv, float yv, bool topLeftValue) { bool c = xv != _x || yv != _y; _x = xv; _y = yv; if (c) onPositionChanged.Call(); }
        public void SetPosition(float xv, float yv, float zv) { _z = zv; SetXY(xv, yv); }

        public float width { get => _width; set => SetSize(value, _height); }
        public float height { get => _height; set => SetSize(_width, value); }
        public Vector2 size { get => new Vector2(_width, _height); set => SetSize(value.x, value.y); }
        public void SetSize(float wv, float hv) { SetSize(wv, hv, false); }
        public void SetSize(float wv, float hv, bool ignorePivot)
        {
            float dw = wv - _width, dh = hv - _height;
            if (dw == 0 && dh == 0) return;
            _width = wv; _height = hv;
            onSizeChanged.Call();
            if (this is GComponent c)
                foreach (var ch in c.ChildList)
                    if (ch._relTarget == this) ch.SetSize(ch._width + dw, ch._height + dh);
        }

        public float scaleX { get => _scaleX; set => _scaleX = value; }
        public float scaleY { get => _scaleY; set => _scaleY = value; }
        public Vector2 scale { get => new Vector2(_scaleX, _scaleY); set { _scaleX = value.x; _scaleY = value.y; } }
        public void SetScale(float sx, float sy) { _scaleX = sx; _scaleY = sy; }
        public Vector2 pivot;
        public void SetPivot(float px, float py, bool asAnchor = false) { pivot = new Vector2(px, py); }
        public float rotation { get => _rotation; set => _rotation = value; }
        public float alpha { get => _alpha; set => _alpha = value; }
        public bool visible = true;
        public bool touchable = true;
        public bool grayed;
        public bool enabled { get => !grayed && touchable; set { grayed = !value; touchable = value; } }
        public int sortingOrder;

        // shared widget state (text, icon/url, colour, fill, progress, selection)
        protected string _text = "";
        public virtual string text { get => _text; set { _text = value ?? ""; } }
        public virtual string icon { get; set; }
        internal Color _color = Color.white;
        internal float _value, _min, _max = 100;
        internal int _selectedIndex = -1;
        internal bool _selected;

        GObject _relTarget;
        public void AddRelation(GObject target, RelationType relationType) { AddRelation(target, relationType, false); }
        public void AddRelation(GObject target, RelationType relationType, bool usePercent)
        {
            if (relationType == RelationType.Size || relationType == RelationType.Width || relationType == RelationType.Height) _relTarget = target;
        }
        public void RemoveRelation(GObject target, RelationType relationType) { if (_relTarget == target) _relTarget = null; }

        public void Center(bool restraint = false)
        {
            GComponent r = parent ?? (GComponent)GRoot.inst;
            SetXY((int)((r.width - width) / 2), (int)((r.height - height) / 2));
        }
        public void MakeFullScreen() { SetSize(GRoot.inst.width, GRoot.inst.height); }
        public Vector2 LocalToGlobal(Vector2 pt)
        {
            for (GObject o = this; o != null && !(o is GRoot); o = o.parent) pt = new Vector2(pt.x * o._scaleX + o._x, pt.y * o._scaleY + o._y);
            return pt;
        }
        public Vector2 GlobalToLocal(Vector2 pt)
        {
            var stack = new List<GObject>();
            for (GObject o = this; o != null && !(o is GRoot); o = o.parent) stack.Add(o);
            for (int i = stack.Count - 1; i >= 0; i--) { var o = stack[i]; pt = new Vector2((pt.x - o._x) / (o._scaleX == 0 ? 1 : o._scaleX), (pt.y - o._y) / (o._scaleY == 0 ? 1 : o._scaleY)); }
            return pt;
        }

        public void RemoveFromParent() { if (parent != null) parent.RemoveChild(this); }
        public virtual void Dispose()
        {
            if (isDisposed) return;
            RemoveFromParent();
            isDisposed = true;
            GTween.Kill(this);
            if (this is GComponent c) foreach (var ch in c.ChildList.ToArray()) ch.Dispose();
        }

        public GComponent asCom => this as GComponent;
        public GButton asButton => this as GButton;
        public GProgressBar asProgress => this as GProgressBar;
        public GList asList => this as GList;
        public GTextField asTextField => this as GTextField;
        public GTextInput asTextInput => this as GTextInput;
        public GLoader asLoader => this as GLoader;
        public GImage asImage => this as GImage;
        public GGraph asGraph => this as GGraph;
        public GGroup asGroup => this as GGroup;

        Dictionary<string, EventListener> _listeners;
        protected EventListener L(string t)
        {
            _listeners ??= new Dictionary<string, EventListener>();
            if (!_listeners.TryGetValue(t, out var l)) _listeners[t] = l = new EventListener(this, t);
            return l;
        }
        internal EventListener Existing(string t) => _listeners != null && _listeners.TryGetValue(t, out var l) ? l : null;
        public EventListener onClick => L("onClick");
        public EventListener onTouchBegin => L("onTouchBegin");
        public EventListener onTouchMove => L("onTouchMove");
        public EventListener onTouchEnd => L("onTouchEnd");
        public EventListener onAddedToStage => L("onAddedToStage");
        public EventListener onRemovedFromStage => L("onRemovedFromStage");
        public EventListener onPositionChanged => L("onPositionChanged");
        public EventListener onSizeChanged => L("onSizeChanged");

        // A click goes up through the parents as in FairyGUI: a list whose item (or something inside it)
        // was clicked raises onClickItem with the item as data, then each parent's onClick runs.
        internal void BubbleClick(EventContext ctx)
        {
            for (GObject cur = this; cur.parent != null && !ctx.stopped; cur = cur.parent)
            {
                var p = cur.parent;
                if (p is GList l && l.Existing("onClickItem") is EventListener ci && !ci.isEmpty)
                    l.ClickItem(cur);
                if (!ctx.stopped) p.Existing("onClick")?.Dispatch(ctx);
            }
        }

        public override string ToString() => GetType().Name + "(" + name + ")";
    }
}
