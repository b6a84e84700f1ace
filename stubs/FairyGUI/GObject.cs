// Stand-in for FairyGUI: GObject, the base of every widget, holding the state all widgets share.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// FairyGUI's RelationType has many more values, such as Width and Height; this stub has only
    /// Size.
    /// </summary>
    public enum RelationType { Size }

    public partial class GObject
    {
        public string name = "";
        public object data;
        public GComponent parent { get; internal set; }
        public bool isDisposed { get; private set; }

        float _x, _y, _z, _width = 100, _height = 100, _scaleX = 1, _scaleY = 1, _rotation;
        public float x { get => _x; set => SetXY(value, _y); }
        public float y { get => _y; set => SetXY(_x, value); }
        public Vector2 xy { get => new Vector2(_x, _y); set => SetXY(value.x, value.y); }
        public Vector3 position { get => new Vector3(_x, _y, _z); set { _z = value.z; SetXY(value.x, value.y); } }
        /// <summary>
        /// This only stores the values. FairyGUI's SetXY also raises onPositionChanged and updates
        /// objects related to this one.
        /// </summary>
        public void SetXY(float xv, float yv) { _x = xv; _y = yv; }

        public float width { get => _width; set => SetSize(value, _height); }
        public float height { get => _height; set => SetSize(_width, value); }
        public void SetSize(float wv, float hv)
        {
            float dw = wv - _width, dh = hv - _height;
            if (dw == 0 && dh == 0) return;
            _width = wv; _height = hv;
            if (this is GComponent c)
                foreach (var ch in c.ChildList)
                    if (ch._relTarget == this) ch.SetSize(ch._width + dw, ch._height + dh);
        }

        public float scaleX { get => _scaleX; set => _scaleX = value; }
        public Vector2 scale { get => new Vector2(_scaleX, _scaleY); set { _scaleX = value.x; _scaleY = value.y; } }
        public void SetScale(float sx, float sy) { _scaleX = sx; _scaleY = sy; }
        /// <summary>
        /// Both arguments are ignored here. In FairyGUI, SetPivot sets the point that scale and
        /// rotation turn about.
        /// </summary>
        public void SetPivot(float px, float py) { }
        public float rotation { get => _rotation; set => _rotation = value; }
        public bool visible = true;
        public bool touchable = true;
        public bool grayed;
        public bool enabled { get => !grayed && touchable; set { grayed = !value; touchable = value; } }

        // shared widget state (text, icon/url, fill, progress)
        protected string _text = "";
        public virtual string text { get => _text; set { _text = value ?? ""; } }
        public virtual string icon { get; set; }
        internal float _value;

        GObject _relTarget;
        public void AddRelation(GObject target, RelationType relationType)
        {
            if (relationType == RelationType.Size) _relTarget = target;
        }

        public void Center()
        {
            GComponent r = parent ?? (GComponent)GRoot.inst;
            SetXY((int)((r.width - width) / 2), (int)((r.height - height) / 2));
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
        public GProgressBar asProgress => this as GProgressBar;
        public GList asList => this as GList;
        public GTextField asTextField => this as GTextField;
        public GLoader asLoader => this as GLoader;
        public GImage asImage => this as GImage;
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
