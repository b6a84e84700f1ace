// Stand-in for FairyGUI: GTweener and GObject's Tween* helpers, interpolating over the engine's frames.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GTweener
    {
        static readonly List<GTweener> _active = new List<GTweener>();
        readonly System.Action<float> _apply;
        readonly TimerCallback _tick;
        float _duration, _elapsed;
        public object target { get; private set; }
        public bool completed { get; private set; }
        public float normalizedTime { get; private set; }

        internal GTweener(object target, float duration, System.Action<float> apply)
        {
            this.target = target; _duration = duration; _apply = apply; _tick = Tick;
            _active.Add(this);
            Timers.inst.AddUpdate(_tick);
        }

        void Tick(object p)
        {
            _elapsed += Time.deltaTime;
            float t = _elapsed;
            normalizedTime = _duration <= 0 ? 1 : Mathf.Clamp01(t / _duration);
            // Time is applied linearly here, whereas FairyGUI's GTweener applies a QuadOut ease by
            // default.
            _apply(normalizedTime);
            if (normalizedTime >= 1) { completed = true; Stop(); }
        }
        void Stop() { Timers.inst.Remove(_tick); _active.Remove(this); }
        public void Kill()
        {
            if (completed || !_active.Contains(this)) return;
            Stop();
        }
        internal static void ResetAll() { _active.Clear(); }
        internal static void KillAll(object target)
        {
            foreach (var t in _active.ToArray()) if (target == null || t.target == target) t.Kill();
        }
    }

    public static class GTween
    {
        public static void Kill(object target) { GTweener.KillAll(target); }
    }

    public partial class GObject
    {
        public GTweener TweenMove(Vector2 endValue, float duration) { var s = xy; return new GTweener(this, duration, k => xy = Vector2.Lerp(s, endValue, k)); }
        public GTweener TweenScale(Vector2 endValue, float duration) { var s = scale; return new GTweener(this, duration, k => scale = Vector2.Lerp(s, endValue, k)); }
    }
}
