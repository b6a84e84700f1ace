// Stand-in for FairyGUI: the widget classes, chained so that one object (GStandIn) is every widget type.
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);

    public class GButton : GComponent
    {
        public EventListener onChanged => L("onChanged");
    }

    /// <summary>
    /// From here each widget class derives from the one before: a progress bar from a button, a
    /// list from a progress bar, a text field from a list. In FairyGUI these classes sit side by
    /// side under GComponent or GObject.
    /// </summary>
    public class GProgressBar : GButton
    {
        public double value { get => _value; set { KillTween(); _value = (float)value; } }
        GTweener _tween;
        void KillTween() { _tween?.Kill(); _tween = null; }
        public GTweener TweenValue(double value, float duration)
        {
            KillTween();
            float from = _value, to = (float)value;
            return _tween = new GTweener(this, duration, k => _value = from + (to - from) * k);
        }
    }

    public class GList : GProgressBar
    {
        public ListItemRenderer itemRenderer;
        public bool foldInvisibleItems;
        readonly Stack<GObject> _pool = new Stack<GObject>();

        public EventListener onClickItem => L("onClickItem");

        internal void ClickItem(GObject item)
        {
            var l = Existing("onClickItem");
            if (l == null) return;
            var ctx = new EventContext { data = item };
            l.Dispatch(ctx);
        }

        GObject GetFromPool()
        {
            var o = _pool.Count > 0 ? _pool.Pop() : MakeChild("");
            o.visible = true;
            return o;
        }
        public GObject AddItemFromPool() => AddChild(GetFromPool());
        void ReturnToPool(GObject obj) { if (obj != null && !obj.isDisposed) _pool.Push(obj); }
        void RemoveChildToPoolAt(int index) { ReturnToPool(RemoveChildAt(index)); }

        public int numItems
        {
            get => ChildList.Count;
            set
            {
                if (value < 0) value = 0;
                while (ChildList.Count > value) RemoveChildToPoolAt(ChildList.Count - 1);
                while (ChildList.Count < value) AddChild(GetFromPool());
                if (itemRenderer != null) for (int i = 0; i < value && i < ChildList.Count; i++) itemRenderer(i, ChildList[i]);
            }
        }
    }

    public class GTextField : GList
    {
    }

    public class GTextInput : GTextField
    {
        public void Input(string value) { text = value; onChanged.Call(); }
    }

    public class GLoader : GTextInput
    {
        public string url { get => icon; set => icon = value; }
        GComponent _component;
        public GComponent component => _component ??= (GComponent)MakeChild("");
    }

    public class GImage : GLoader
    {
        public float fillAmount = 1;
    }

    public class GGroup : GImage { }

    // What a lookup gives where the package's object is missing: it is every widget type at once.
    public sealed class GStandIn : GGroup { }
}
