// Stand-in for the Unity engine: ParticleSystem with its play state, timing and settings; no particles are drawn.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only Constant is defined here, while Unity also has Curve, TwoCurves and TwoConstants.
    /// </summary>
    public enum ParticleSystemCurveMode { Constant }
    /// <summary>
    /// Only Color is defined here, while Unity also has Gradient, TwoColors, TwoGradients and
    /// RandomColor.
    /// </summary>
    public enum ParticleSystemGradientMode { Color }

    public struct MinMaxCurve
    {
        public ParticleSystemCurveMode mode;
        public float constant, constantMin, constantMax, curveMultiplier;
        public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; this.constant = constantMin = constantMax = constant; curveMultiplier = 1f; }
        public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
    }

    public struct MinMaxGradient
    {
        public ParticleSystemGradientMode mode;
        public Color color, colorMin, colorMax;
        public MinMaxGradient(Color color) { mode = ParticleSystemGradientMode.Color; this.color = colorMin = colorMax = color; }
        public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
    }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        internal float duration_ = 5f, simulationSpeed_ = 1f;
        internal bool loop_ = true;
        internal MinMaxCurve startDelay_ = 0f;
        internal MinMaxGradient startColor_ = Color.white;
        bool playing, paused;
        float simTime;
        int emitted;
        int lastFrame;

        public Color startColor { get => startColor_.color; set => startColor_ = value; }

        // Simulated time advances with the game clock while playing.
        void Advance()
        {
            if (lastFrame == Time.frameCount) return;
            if (playing && !paused) simTime += Time.deltaTime * simulationSpeed_ * (lastFrame == 0 ? 0f : Time.frameCount - lastFrame);
            lastFrame = Time.frameCount;
        }
        bool Emitting => playing && (loop_ || simTime < duration_ + startDelay_.constant);
        public float time { get { Advance(); return loop_ && duration_ > 0f ? simTime % duration_ : Math.Min(simTime, duration_); } set { Advance(); simTime = value; } }

        ParticleSystem[] Family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Family(withChildren)) p.Start(); }
        void Start() { Advance(); if (!playing || !Emitting) { simTime = 0f; emitted = 0; } playing = true; paused = false; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            foreach (var p in Family(withChildren)) { p.Advance(); p.playing = false; p.paused = false; }
        }
        public void Clear(bool withChildren = true) { foreach (var p in Family(withChildren)) p.emitted = 0; }
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (var p in Family(withChildren))
            {
                p.Advance();
                if (restart) { p.simTime = 0f; p.emitted = 0; }
                p.simTime += t;
                p.playing = true; p.paused = true;
            }
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
