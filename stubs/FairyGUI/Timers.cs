// Stand-in for FairyGUI: Timers ticking on the engine's frame loop, and the reset of the UI state.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void TimerCallback(object param);

    public class Timers
    {
        class Entry { public float interval, elapsed; public int repeat; public TimerCallback callback; public object param; public bool deleted; }

        static Timers _inst;
        public static Timers inst => _inst ??= new Timers();
        readonly List<Entry> _items = new List<Entry>();
        static bool _hooked;

        Timers() { Hook(); }

        internal static void Hook()
        {
            if (_hooked) return;
            _hooked = true;
            EngineLoop.Frame += () => _inst?.Update();
            // On each engine reset the shared instance is dropped and the resets of GTweener,
            // GRoot and UIPackage run, so the next call to inst starts with no timers; FairyGUI's
            // own Timers has no such reset.
            EngineLoop.Resetting += () => { _inst = null; GTweener.ResetAll(); GRoot.ResetAll(); UIPackage.ResetAll(); };
        }

        Entry Find(TimerCallback callback)
        {
            foreach (var e in _items) if (!e.deleted && e.callback == callback) return e;
            return null;
        }
        public void Add(float interval, int repeat, TimerCallback callback) { Add(interval, repeat, callback, null); }
        public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
        {
            if (callback == null) return;
            var e = Find(callback);
            if (e == null) { e = new Entry { callback = callback }; _items.Add(e); }
            e.interval = interval; e.repeat = repeat; e.param = callbackParam; e.elapsed = 0;
        }
        public void AddUpdate(TimerCallback callback) { Add(0, 0, callback, null); }
        public void AddUpdate(TimerCallback callback, object callbackParam) { Add(0, 0, callback, callbackParam); }
        public void Remove(TimerCallback callback)
        {
            var e = Find(callback);
            if (e != null) { e.deleted = true; _items.Remove(e); }
        }

        void Update()
        {
            float dt = Time.unscaledDeltaTime;
            foreach (var e in _items.ToArray())
            {
                if (e.deleted) continue;
                e.elapsed += dt;
                if (e.elapsed < e.interval) continue;
                e.elapsed -= e.interval;
                if (e.elapsed < 0 || e.elapsed > 0.03f) e.elapsed = 0;
                if (e.repeat > 0 && --e.repeat == 0) { e.deleted = true; _items.Remove(e); }
                try { e.callback(e.param); }
                catch (System.Exception ex) { EngineLoop.Errors.Add(ex); Debug.LogException(ex); }
            }
        }
    }
}
