// Stand-in for FairyGUI: the widget classes, chained so that one object (GStandIn) is every widget type.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);
    public delegate string ListItemProvider(int index);

    public enum AlignType { Left, Center, Right }
    public enum VertAlignType { Top, Middle, Bottom }
    public enum FillMethod { None, Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum FillType { None, Scale, ScaleMatchHeight, ScaleMatchWidth, ScaleFree, ScaleNoBorder }
    public enum ButtonMode { Common, Check, Radio }
    public enum ProgressTitleType { Percent, ValueAndMax, Value, Max }
    public enum ListLayoutType { SingleColumn, SingleRow, FlowHorizontal, FlowVertical, Pagination }
    public enum ListSelectionMode { Single, Multiple, Multiple_SingleClick, None }
    public enum AutoSizeType { None, Both, Height, Shrink, Ellipsis }

    public class GLabel : GComponent
    {
        public virtual string title { get => text; set => text = value; }
        public GObject GetTextField() => GetChild("title");
        public Color titleColor { get => _color; set => _color = value; }
        public int titleFontSize;
        public bool editable;
    }

    public class GButton : GLabel
    {
        public ButtonMode mode;
        public string selectedTitle, selectedIcon;
        public Controller relatedController;
        public bool changeStateOnClick = true;
        public bool selected
        {
            get => _selected;
            set { if (_selected == value) return; _selected = value; onChanged.Call(); }
        }
        public EventListener onChanged => L("onChanged");
        public void FireClick(bool downEffect, bool clickCall = false) { onClick.Call(); }
    }

    public class GComboBox : GButton
    {
        public string[] items = new string[0], values = new string[0], icons;
        public int visibleItemCount = 10;
    }

    public class GProgressBar : GComboBox
    {
        public ProgressTitleType titleType;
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
        public void Update(double newValue) { _value = (float)newValue; }
    }

    public class GSlider : GProgressBar
    {
        public bool changeOnClick = true, canDrag = true, wholeNumbers;
    }

    public class GList : GSlider
    {
        public ListItemRenderer itemRenderer;
        public ListItemProvider itemProvider;
        public string defaultItem;
        public ListLayoutType layout;
        public ListSelectionMode selectionMode;
        public int lineCount, columnCount, lineGap, columnGap;
        public bool foldInvisibleItems, autoResizeItem, scrollItemToViewOnClick = true;
        public AlignType align;
        public VertAlignType verticalAlign;
        public Controller selectionController;
        readonly Stack<GObject> _pool = new Stack<GObject>();
        bool _virtual;

        public EventListener onClickItem => L("onClickItem");
        public EventListener onRightClickItem => L("onRightClickItem");

        public int selectedIndex
        {
            get => _selectedIndex;
            set
            {
                _selectedIndex = value;
                for (int i = 0; i < ChildList.Count; i++) if (ChildList[i] is GButton b) b._selected = i == value;
                if (selectionController != null && value >= 0) selectionController.selectedIndex = value;
            }
        }
        public List<int> GetSelection() { var r = new List<int>(); if (_selectedIndex >= 0) r.Add(_selectedIndex); return r; }
        public void AddSelection(int index, bool scrollItToView) { selectedIndex = index; if (scrollItToView) ScrollToView(index); }
        public void RemoveSelection(int index) { if (_selectedIndex == index) selectedIndex = -1; }
        public void ClearSelection() { selectedIndex = -1; }
        public void SelectAll() { }
        public void SelectNone() { ClearSelection(); }

        internal void ClickItem(GObject item)
        {
            if (selectionMode != ListSelectionMode.None) selectedIndex = ChildList.IndexOf(item);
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
                while (ChildList.Count < value) AddChild(GetFromPool(itemProvider?.Invoke(ChildList.Count) ?? defaultItem));
                if (itemRenderer != null) for (int i = 0; i < value && i < ChildList.Count; i++) itemRenderer(i, ChildList[i]);
            }
        }
        public void RefreshVirtualList() { numItems = numItems; }
        public void SetVirtual() { _virtual = true; }
        public void SetVirtualAndLoop() { _virtual = true; }
        public bool isVirtual => _virtual;
        public int ChildIndexToItemIndex(int index) => index;
        public int ItemIndexToChildIndex(int index) => index;
        public int GetFirstChildInView() { for (int i = 0; i < ChildList.Count; i++) if (scrollPane.IsChildInView(ChildList[i])) return i; return -1; }
        public void ScrollToView(int index, bool ani = false, bool setFirst = false)
        {
            if (index >= 0 && index < ChildList.Count) scrollPane.ScrollToView(ChildList[index], ani, setFirst);
        }
        public void ResizeToFit(int itemCount = int.MaxValue, int minSize = 0) { }
        public void EnsureSizeCorrect() { }
    }

    public class GTextField : GList
    {
        public Color color { get => _color; set => _color = value; }
        public bool UBBEnabled, singleLine;
        public AutoSizeType autoSize;
        public Color strokeColor;
        public int stroke, maxWidth;
        public float textWidth => text.Length * 12;
        public string templateVars;
        public GTextField SetVar(string name, string value) { text = text.Replace("{" + name + "}", value); return this; }
        public void FlushVars() { }
    }

    public class GRichTextField : GTextField { }

    public class GTextInput : GRichTextField
    {
        public string promptText, restrict;
        public int maxLength;
        public bool displayAsPassword, keyboardInput = true, hideInput;
        public int caretPosition;
        public EventListener onSubmit => L("onSubmit");
        public void SetSelection(int start, int length) { }
        public void ReplaceSelection(string value) { text = value; }
        public override string text { get => _text; set { string v = value ?? ""; if (maxLength > 0 && v.Length > maxLength) v = v.Substring(0, maxLength); _text = v; } }
        public void Input(string value) { text = value; onChanged.Call(); }
    }

    public class GLoader : GTextInput
    {
        public string url { get => icon; set => icon = value; }
        public FillType fill;
        public bool autoSize, showErrorSign, shrinkOnly;
        public bool playing = true;
        public int frame;
        GComponent _component;
        public GComponent component => _component ??= (GComponent)MakeChild("");
    }

    public class GImage : GLoader
    {
        public FillMethod fillMethod;
        public int fillOrigin;
        public bool fillClockwise;
        public float fillAmount = 1;
        public int flip;
    }

    public class GMovieClip : GImage
    {
        public float timeScale = 1;
        public void Rewind() { frame = 0; }
        public void SetPlaySettings(int start = 0, int end = -1, int times = 0, int endAt = -1) { }
        public EventListener onPlayEnd => L("onPlayEnd");
    }

    public class GGraph : GMovieClip
    {
        public void DrawRect(float aWidth, float aHeight, int lineSize, Color lineColor, Color fillColor) { SetSize(aWidth, aHeight); color = fillColor; }
        public void DrawEllipse(float aWidth, float aHeight, Color fillColor) { SetSize(aWidth, aHeight); color = fillColor; }
    }

    public class GGroup : GGraph { }

    // What a lookup gives where the package's object is missing: it is every widget type at once.
    public sealed class GStandIn : GGroup { }
}
