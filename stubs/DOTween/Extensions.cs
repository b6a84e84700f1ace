// Stand-in for DOTween: the DOxxx shortcuts on engine types and the settings/control extensions of tweens.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static TweenerCore<T, T, NoOptions> Make<T>(object target, DOGetter<T> g, DOSetter<T> s, T end, float duration)
            => DOTween.Add(new TweenerCore<T, T, NoOptions>(target, g, s, end, duration));

        static float Shortest(float d) { d %= 360f; if (d > 180f) d -= 360f; else if (d < -180f) d += 360f; return d; }

        static Tweener Rotate(Transform t, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration, RotateMode mode)
        {
            var tw = Make(t, g, s, end, duration);
            if (mode == RotateMode.Fast)
                tw.fixEnd = (a, b) => new Vector3(a.x + Shortest(b.x - a.x), a.y + Shortest(b.y - a.y), a.z + Shortest(b.z - a.z));
            return tw;
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
            => Make(t, () => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
            => Make(t, () => t.position.x, x => { var p = t.position; p.x = x; t.position = p; }, endValue, duration);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
            => Make(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, endValue, duration);
        public static Tweener DOMoveZ(this Transform t, float endValue, float duration)
            => Make(t, () => t.position.z, z => { var p = t.position; p.z = z; t.position = p; }, endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
            => Make(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
            => Make(t, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
            => Make(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration);
        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration)
            => Make(t, () => t.localPosition.z, z => { var p = t.localPosition; p.z = z; t.localPosition = p; }, endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(t, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration, mode);
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(t, () => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), endValue, duration, mode);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => Make(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
            => Make(t, () => t.localScale.x, x => { var s = t.localScale; s.x = x; t.localScale = s; }, endValue, duration);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
            => Make(t, () => t.localScale.y, y => { var s = t.localScale; s.y = y; t.localScale = s; }, endValue, duration);
        public static Tweener DOScaleZ(this Transform t, float endValue, float duration)
            => Make(t, () => t.localScale.z, z => { var s = t.localScale; s.z = z; t.localScale = s; }, endValue, duration);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
            => Make(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration);

        public static Tweener DOColor(this Material m, Color endValue, float duration)
            => Make(m, () => m.color, c => m.color = c, endValue, duration);

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
            => Make(g, () => g.alpha, a => g.alpha = a, endValue, duration);
    }

    public static class TweenSettingsExtensions
    {
        static bool Ok(Tween t) => t != null && t.active;

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (Ok(t)) t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (Ok(t) && !t.started) t.delay = delay; return t; }
        /// <summary>
        /// A loop count below -1 is stored as given in this stub, and a tween inside a sequence has
        /// its count left unchanged without a message; DOTween turns any count below -1 into -1,
        /// meaning endless loops, and this stub does the same for neither overload.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (Ok(t) && t.parent == null) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (Ok(t) && t.parent == null) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }
        public static T SetRelative<T>(this T t) where T : Tween { if (Ok(t) && !t.started) t.relative = true; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { if (Ok(t)) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (Ok(t)) t.independent = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (Ok(t)) t.onUpdate = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) => Ok(s) ? s.Append(t) : s;
        public static Sequence Join(this Sequence s, Tween t) => Ok(s) ? s.Join(t) : s;
        public static Sequence AppendInterval(this Sequence s, float interval) => Ok(s) ? s.Interval(interval) : s;
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => Ok(s) ? s.Add(s.duration, null, callback) : s;
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t != null && t.parent == null) t.Kill(complete); }
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.active && !t.complete) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.active) t.playing = false; return t; }
        public static void PlayForward(this Tween t)
        {
            if (t == null || !t.active) return;
            t.backwards = false;
            if (!t.complete) t.playing = true;
        }
        public static void PlayBackwards(this Tween t)
        {
            if (t == null || !t.active) return;
            t.backwards = true;
            if (t.full > 0f) t.playing = true;
        }
    }
}
