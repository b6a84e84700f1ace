// Stand-in for DOTween: tweens, tweeners, sequences and the DOTween manager ticking on the engine frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// DOTween's LoopType also has Yoyo, which plays each second loop backwards; this stub has only
    /// Restart and Incremental.
    /// </summary>
    public enum LoopType { Restart, Incremental }
    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd; this stub has only Fast and
    /// FastBeyond360.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        public TweenCallback onComplete, onUpdate, onRewind;
        internal object target;
        internal float duration, delay, delayDone, full;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool relative, independent, autoKill = DOTween.defaultAutoKill;
        internal bool active = true, playing = true, started, complete, backwards;
        internal Sequence parent;

        internal float Total => duration <= 0f ? 0f : loops < 0 ? float.PositiveInfinity : duration * loops;
        internal float FullDuration => delay + (duration <= 0f ? 0f : duration * Math.Max(1, loops));

        internal virtual void Startup() { started = true; }
        internal abstract void Render(float p, int loop);
        internal virtual bool TargetGone() => target is UnityEngine.Object o && o == null;

        void Split(float f, out int loop, out float p)
        {
            if (duration <= 0f) { loop = 0; p = 0f; return; }
            loop = (int)Math.Floor(f / duration);
            p = f - loop * duration;
            if (loops > 0 && loop >= loops) { loop = loops - 1; p = duration; }
        }

        // Moves to a position on the timeline (delay excluded), completing each loop passed.
        internal void Goto(float to)
        {
            float total = Total;
            if (to > total) to = total;
            if (to < 0f) to = 0f;
            if (!started) Startup();
            Split(full, out int oldLoop, out _);
            Split(to, out int newLoop, out float p);
            for (; oldLoop < newLoop && active; oldLoop++) Render(duration, oldLoop);
            full = to;
            if (!active) return;
            Render(p, newLoop);
            onUpdate?.Invoke();
            if (!backwards && to >= total)
            {
                if (complete) return;
                complete = true;
                if (parent == null) playing = false;
                onComplete?.Invoke();
                if (parent == null && autoKill && complete && active) DOTween.Remove(this);
            }
            else
            {
                complete = false;
                if (backwards && to <= 0f && parent == null) { playing = false; onRewind?.Invoke(); }
            }
        }

        // One frame of a top-level tween.
        internal void Update(float dt)
        {
            if (!playing || !active) return;
            if (!backwards && delayDone < delay)
            {
                delayDone += dt;
                if (delayDone < delay) return;
                dt = delayDone - delay;
                delayDone = delay;
            }
            Goto(backwards ? full - dt : full + dt);
        }

        // A nested tween placed at local time within its sequence (delay included).
        internal void GotoNested(float local) { Goto(local - delay); }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete && loops >= 0) { backwards = false; Goto(Total); }
            DOTween.Remove(this);
        }

        internal virtual void Deactivate() { active = false; playing = false; }
    }

    public abstract class Tweener : Tween { }

    public class Sequence : Tween
    {
        class Part { public float start, cur = -1f; public Tween tween; public TweenCallback call; }
        readonly List<Part> parts = new List<Part>();
        float lastAppend, lastTT = -1f;
        int lastLoop = -1;

        internal Sequence() { ease = Ease.Linear; }

        internal Sequence Add(float start, Tween t, TweenCallback call)
        {
            if (!active) return this;
            if (t != null)
            {
                if (!t.active || t.parent != null) return this;
                DOTween.Detach(t);
                t.parent = this;
                if (t.loops < 0) t.loops = 1;
                duration = Math.Max(duration, start + t.FullDuration);
            }
            else duration = Math.Max(duration, start);
            int i = parts.Count;
            while (i > 0 && parts[i - 1].start > start) i--;
            parts.Insert(i, new Part { start = start, tween = t, call = call });
            return this;
        }

        internal Sequence Append(Tween t) { lastAppend = duration; return Add(duration, t, null); }
        internal Sequence Join(Tween t) => Add(lastAppend, t, null);
        internal Sequence Interval(float d) { duration += d; return this; }

        internal override void Render(float p, int loop)
        {
            float tt = duration > 0f ? EaseManager.Evaluate(ease, p, duration) * duration : 0f;
            if (loop != lastLoop || tt < lastTT)
            {
                for (int i = parts.Count - 1; i >= 0; i--)
                {
                    var pt = parts[i];
                    if (pt.tween == null || pt.cur < 0f) continue;
                    float local = Local(pt, tt);
                    if (local < pt.cur) { pt.tween.GotoNested(Math.Max(local, 0f)); pt.cur = local; }
                }
                if (loop != lastLoop) lastTT = -1f;
            }
            for (int i = 0; i < parts.Count && active; i++)
            {
                var pt = parts[i];
                if (pt.call != null) { if (pt.start > lastTT && pt.start <= tt) pt.call(); continue; }
                float local = Local(pt, tt);
                if (local >= 0f && local > pt.cur) { pt.tween.GotoNested(local); pt.cur = local; }
            }
            lastTT = tt;
            lastLoop = loop;
        }

        static float Local(Part pt, float tt) => tt < pt.start ? -1f : Math.Min(tt - pt.start, pt.tween.FullDuration);

        internal override bool TargetGone()
        {
            foreach (var pt in parts) if (pt.tween != null && pt.tween.TargetGone()) return true;
            return false;
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (var pt in parts) pt.tween?.Deactivate();
        }
    }

    public static class DOTween
    {
        public static bool defaultAutoKill = true;
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.Frame += Tick;
            EngineLoop.Resetting += () => Clear();
        }

        static void Tick()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetGone()) { Remove(t); continue; }
                try { t.Update(t.independent ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { EngineLoop.Errors.Add(e); Debug.LogException(e); Remove(t); }
            }
        }

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }
        internal static void Detach(Tween t) { tweens.Remove(t); }
        internal static void Remove(Tween t) { t.Deactivate(); tweens.Remove(t); }

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>
        /// DOTween has To overloads for many value types, such as vectors and colors; this stub has
        /// only the float one.
        /// </summary>
        public static TweenerCore<float, float, Plugins.Options.FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Add(new TweenerCore<float, float, Plugins.Options.FloatOptions>(null, getter, setter, endValue, duration));

        public static int Clear(bool destroy = false)
        {
            int n = tweens.Count;
            foreach (var t in tweens.ToArray()) t.Deactivate();
            tweens.Clear();
            if (destroy) defaultAutoKill = true;
            return n;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    internal struct NoOptions { }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    internal static class Plug<T>
    {
        internal static readonly Func<T, T, T> Add;
        internal static readonly Func<T, T, float, T> Lerp;

        static Plug()
        {
            object add, lerp;
            if (typeof(T) == typeof(float)) { add = (Func<float, float, float>)((a, b) => a + b); lerp = (Func<float, float, float, float>)((a, b, t) => a + (b - a) * t); }
            else if (typeof(T) == typeof(Vector2)) { add = (Func<Vector2, Vector2, Vector2>)((a, b) => a + b); lerp = (Func<Vector2, Vector2, float, Vector2>)((a, b, t) => a + (b - a) * t); }
            else if (typeof(T) == typeof(Vector3)) { add = (Func<Vector3, Vector3, Vector3>)((a, b) => a + b); lerp = (Func<Vector3, Vector3, float, Vector3>)((a, b, t) => a + (b - a) * t); }
            else if (typeof(T) == typeof(Color)) { add = (Func<Color, Color, Color>)((a, b) => a + b); lerp = (Func<Color, Color, float, Color>)((a, b, t) => a + (b - a) * t); }
            else throw new NotSupportedException("DOTween stand-in: no plugin for " + typeof(T));
            Add = (Func<T, T, T>)add;
            Lerp = (Func<T, T, float, T>)lerp;
        }
    }

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly T1 endValue;
        T1 startV, endV;
        internal Func<T1, T1, T1> fixEnd;

        internal TweenerCore(object target, DOGetter<T1> getter, DOSetter<T1> setter, T1 endValue, float duration)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.endValue = endValue;
            this.duration = duration; ease = Ease.OutQuad;
        }

        internal override void Startup()
        {
            base.Startup();
            startV = getter();
            endV = relative ? Plug<T1>.Add(startV, endValue) : endValue;
            if (fixEnd != null) endV = fixEnd(startV, endV);
        }

        internal override void Render(float p, int loop)
        {
            T1 s = startV, e = endV;
            if (loopType == LoopType.Incremental && loop > 0) { s = Plug<T1>.Lerp(startV, endV, loop); e = Plug<T1>.Lerp(startV, endV, loop + 1); }
            setter(Plug<T1>.Lerp(s, e, EaseManager.Evaluate(ease, p, duration)));
        }
    }
}
