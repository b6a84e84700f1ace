// Stand-in for FairyGUI: events (EventContext, EventListener and its callbacks).
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    public class EventContext
    {
        public object sender;
        public object data;
        internal bool stopped, prevented;
    }

    public class EventListener
    {
        readonly List<System.Delegate> _calls = new List<System.Delegate>();
        public readonly object owner;
        public readonly string type;
        public EventListener(object owner, string type) { this.owner = owner; this.type = type; }

        public bool isEmpty => _calls.Count == 0;
        public void Add(EventCallback1 callback) { if (!_calls.Contains(callback)) _calls.Add(callback); }
        public void Add(EventCallback0 callback) { if (!_calls.Contains(callback)) _calls.Add(callback); }
        public void Clear() { _calls.Clear(); }

        public bool Call() => Call(null);
        public bool Call(object data)
        {
            var ctx = new EventContext { data = data };
            Dispatch(ctx);
            // In FairyGUI, Call reaches only this object's callbacks and BubbleCall goes up the
            // parents; this stub also bubbles an onClick Call.
            if (type == "onClick" && owner is GObject g) g.BubbleClick(ctx);
            return ctx.prevented;
        }

        internal void Dispatch(EventContext ctx)
        {
            if (owner is GObject g && g.isDisposed) return;
            ctx.sender = owner;
            foreach (var d in _calls.ToArray())
            {
                if (d is EventCallback1 c1) c1(ctx);
                else ((EventCallback0)d)();
            }
        }
    }
}
