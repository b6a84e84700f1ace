// Stand-in for FairyGUI: the widget classes, chained so that one object (GStandIn) is every widget type.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);

    public class GLabel : GComponent
    {
        public virtual string title { get => text; set => text = value; }
    }

    public class GButton : GLabel
    {
        public bool selected
        {
            get => _selected;
            set { if (_selected == value) return; _selected = value; onChanged.Call(); }
        }
        public EventListener onChanged => L("onChanged");
    }

    public class GComboBox : GButton { }

    public class GProgressBar : GComboBox
    {
        public double min { get => _min; set => _min = (float)value; }
        public double max { get => _max; set => _max = (float)value; }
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

    public class GSlider : GProgressBar { }

    public class GList : GSlider
    {
        public ListItemRenderer itemRenderer;
        public string defaultItem;
        public bool foldInvisibleItems;
        readonly Stack<GObject> _pool = new Stack<GObject>();

        public EventListener onClickItem => L("onClickItem");

        public int selectedIndex
        {
            get => _selectedIndex;
            set
            {
                _selectedIndex = value;
                for (int i = 0; i < ChildList.Count; i++) ChildList[i]._selected = i == value;
            }
        }
        public void ClearSelection() { selectedIndex = -1; }

        internal void ClickItem(GObject item)
        {
            selectedIndex = ChildList.IndexOf(item);
            var l = Existing("onClickItem");
            if (l == null) return;
            var ctx = new EventContext { initiator = item, type = "onClickItem", data = item };
            l.Dispatch(ctx);
        }

        public GObject GetFromPool() => GetFromPool(null);
        public GObject GetFromPool(string url)
        {
            var o = _pool.Count > 0 ? _pool.Pop() : MakeChild("");
            o.visible = true;
            return o;
        }
        public GObject AddItemFromPool() => AddChild(GetFromPool(null));
        public GObject AddItemFromPool(string url) => AddChild(GetFromPool(url));
        public void ReturnToPool(GObject obj) { if (obj != null && !obj.isDisposed) _pool.Push(obj); }
        public void RemoveChildToPoolAt(int index) { ReturnToPool(RemoveChildAt(index)); }
        public void RemoveChildToPool(GObject child) { ReturnToPool(RemoveChild(child)); }
        public void RemoveChildrenToPool() { RemoveChildrenToPool(0, -1); }
        public void RemoveChildrenToPool(int beginIndex, int endIndex)
        {
            if (endIndex < 0 || endIndex >= ChildList.Count) endIndex = ChildList.Count - 1;
            for (int i = endIndex; i >= beginIndex; i--) RemoveChildToPoolAt(i);
        }

        public int numItems
        {
            get => ChildList.Count;
            set
            {
                if (value < 0) value = 0;
                while (ChildList.Count > value) RemoveChildToPoolAt(ChildList.Count - 1);
                while (ChildList.Count < value) AddChild(GetFromPool(defaultItem));
                if (itemRenderer != null) for (int i = 0; i < value && i < ChildList.Count; i++) itemRenderer(i, ChildList[i]);
            }
        }
        public void RefreshVirtualList() { numItems = numItems; }
        public void SetVirtual() { }
        public int ChildIndexToItemIndex(int index) => index;
        public void ScrollToView(int index, bool ani = false, bool setFirst = false)
        {
            if (index >= 0 && index < ChildList.Count) scrollPane.ScrollToView(ChildList[index], ani, setFirst);
        }
    }

    public class GTextField : GList
    {
        public Color color { get => _color; set => _color = value; }
        public bool UBBEnabled, singleLine;
    }

    public class GRichTextField : GTextField { }

    public class GTextInput : GRichTextField
    {
        public string promptText;
        public int maxLength;
        public EventListener onSubmit => L("onSubmit");
        public override string text { get => _text; set { string v = value ?? ""; if (maxLength > 0 && v.Length > maxLength) v = v.Substring(0, maxLength); _text = v; } }
        public void Input(string value) { text = value; onChanged.Call(); }
    }

    public class GLoader : GTextInput
    {
        public string url { get => icon; set => icon = value; }
        public bool autoSize;
        public bool playing = true;
        public int frame;
        GComponent _component;
        public GComponent component => _component ??= (GComponent)MakeChild("");
    }

    public class GImage : GLoader
    {
        public float fillAmount = 1;
    }

    public class GMovieClip : GImage
    {
        public void Rewind() { frame = 0; }
    }

    public class GGraph : GMovieClip
    {
        public void DrawRect(float aWidth, float aHeight, int lineSize, Color lineColor, Color fillColor) { SetSize(aWidth, aHeight); color = fillColor; }
    }

    public class GGroup : GGraph { }

    // What a lookup gives where the package's object is missing: it is every widget type at once.
    public sealed class GStandIn : GGroup { }
}
