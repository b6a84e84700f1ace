// Stand-in for DOTween: the Ease values that src uses and their curves.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InCubic, OutCubic,
        InQuint, OutQuint, InExpo, OutExpo, OutElastic, InBack, OutBack, OutBounce
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>
        /// The Back eases use this fixed overshoot. DOTween takes the overshoot from each tween's
        /// settings, and its default is this same value.
        /// </summary>
        const float BackS = 1.70158f;

        // Eased fraction (0..1, may overshoot for Back/Elastic) at time of duration.
        public static float Evaluate(Ease ease, float time, float duration)
        {
            if (duration <= 0f) return 1f;
            float t = time / duration;
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(1 - Math.Cos(Math.PI * t)) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = 1f - t; return 1f - u * u * u; }
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: { float u = 1f - t; return 1f - u * u * u * u * u; }
                case Ease.InExpo: return (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InBack: return (BackS + 1f) * t * t * t - BackS * t * t;
                case Ease.OutBack: { float u = t - 1f; return 1f + (BackS + 1f) * u * u * u + BackS * u * u; }
                case Ease.OutBounce: return Bounce(t);
                default: { float u = 1f - t; return 1f - u * u; } // OutQuad, the default
            }
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }
    }
}
