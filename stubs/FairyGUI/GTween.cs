// Stand-in for FairyGUI: GTweener and GObject's Tween* helpers, interpolating over the engine's frames.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void GTweenCallback();
    public delegate void GTweenCallback1(GTweener tweener);

    public class GTweener
    {
        static readonly List<GTweener> _active = new List<GTweener>();
        readonly System.Action<float> _apply;
        readonly TimerCallback _tick;
        float _delay, _duration, _elapsed;
        GTweenCallback _onComplete, _onUpdate;
        GTweenCallback1 _onComplete1, _onUpdate1;
        public object target { get; private set; }
        public bool completed { get; private set; }
        public float normalizedTime { get; private set; }

        internal GTweener(object target, float duration, System.Action<float> apply)
        {
            this.target = target; _duration = duration; _apply = apply; _tick = Tick;
            _active.Add(this);
            Timers.inst.AddUpdate(_tick);
        }
        public GTweener SetDelay(float value) { _delay = value; return this; }
        public GTweener OnComplete(GTweenCallback callback) { _onComplete = callback; return this; }
        public GTweener OnComplete(GTweenCallback1 callback) { _onComplete1 = callback; return this; }
        public GTweener OnUpdate(GTweenCallback callback) { _onUpdate = callback; return this; }
        public GTweener OnUpdate(GTweenCallback1 callback) { _onUpdate1 = callback; return this; }

        void Tick(object p)
        {
            _elapsed += Time.deltaTime;
            float t = _elapsed - _delay;
            if (t < 0) return;
            normalizedTime = _duration <= 0 ? 1 : Mathf.Clamp01(t / _duration);
            _apply(normalizedTime);
            _onUpdate?.Invoke(); _onUpdate1?.Invoke(this);
            if (normalizedTime >= 1) { completed = true; Stop(); _onComplete?.Invoke(); _onComplete1?.Invoke(this); }
        }
        void Stop() { Timers.inst.Remove(_tick); _active.Remove(this); }
        public void Kill(bool complete = false)
        {
            if (completed || !_active.Contains(this)) return;
            Stop();
            if (complete) { completed = true; _apply(1); _onComplete?.Invoke(); _onComplete1?.Invoke(this); }
        }
        internal static void ResetAll() { _active.Clear(); }
        internal static void KillAll(object target, bool complete)
        {
            foreach (var t in _active.ToArray()) if (target == null || t.target == target) t.Kill(complete);
        }
    }

    public static class GTween
    {
        public static void Kill(object target, bool complete = false) { GTweener.KillAll(target, complete); }
    }

    public partial class GObject
    {
        public GTweener TweenMove(Vector2 endValue, float duration) { var s = xy; return new GTweener(this, duration, k => xy = Vector2.Lerp(s, endValue, k)); }
        public GTweener TweenScale(Vector2 endValue, float duration) { var s = scale; return new GTweener(this, duration, k => scale = Vector2.Lerp(s, endValue, k)); }
    }
}
