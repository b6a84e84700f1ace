// Stand-in for the Unity engine: ParticleSystem with its play state, timing and settings; no particles are drawn.
using System;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color, TwoColors = 2 }

    public struct MinMaxCurve
    {
        public ParticleSystemCurveMode mode;
        public float constant, constantMin, constantMax, curveMultiplier;
        public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; this.constant = constantMin = constantMax = constant; curveMultiplier = 1f; }
        public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constant = max; constantMin = min; constantMax = max; curveMultiplier = 1f; }
        public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        public float Evaluate(float time) => mode == ParticleSystemCurveMode.TwoConstants ? (constantMin + constantMax) * 0.5f : constant;
    }

    public struct MinMaxGradient
    {
        public ParticleSystemGradientMode mode;
        public Color color, colorMin, colorMax;
        public MinMaxGradient(Color color) { mode = ParticleSystemGradientMode.Color; this.color = colorMin = colorMax = color; }
        public MinMaxGradient(Color min, Color max) { mode = ParticleSystemGradientMode.TwoColors; color = max; colorMin = min; colorMax = max; }
        public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
    }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        internal float duration_ = 5f, simulationSpeed_ = 1f;
        internal bool loop_ = true, playOnAwake_ = true;
        internal MinMaxCurve startLifetime_ = 5f, startSpeed_ = 5f, startSize_ = 1f, startDelay_ = 0f;
        internal MinMaxGradient startColor_ = Color.white;
        internal bool emissionOn = true;
        bool playing, paused;
        float simTime;
        int emitted;
        int lastFrame;

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration_; set => ps.duration_ = value; }
            public bool loop { get => ps.loop_; set => ps.loop_ = value; }
            public bool playOnAwake { get => ps.playOnAwake_; set => ps.playOnAwake_ = value; }
            public MinMaxCurve startLifetime { get => ps.startLifetime_; set => ps.startLifetime_ = value; }
            public MinMaxCurve startSpeed { get => ps.startSpeed_; set => ps.startSpeed_ = value; }
            public MinMaxCurve startSize { get => ps.startSize_; set => ps.startSize_ = value; }
            public MinMaxGradient startColor { get => ps.startColor_; set => ps.startColor_ = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionOn; set => ps.emissionOn = value; }
        }

        public MainModule main => new MainModule(this);

        public Color startColor { get => startColor_.color; set => startColor_ = value; }
        public float startSize { get => startSize_.constant; set => startSize_ = value; }
        public float startSpeed { get => startSpeed_.constant; set => startSpeed_ = value; }
        public float startLifetime { get => startLifetime_.constant; set => startLifetime_ = value; }
        public float duration => duration_;
        public bool loop { get => loop_; set => loop_ = value; }
        public bool playOnAwake { get => playOnAwake_; set => playOnAwake_ = value; }

        // Simulated time advances with the game clock while playing.
        void Advance()
        {
            if (lastFrame == Time.frameCount) return;
            if (playing && !paused) simTime += Time.deltaTime * simulationSpeed_ * (lastFrame == 0 ? 0f : Time.frameCount - lastFrame);
            lastFrame = Time.frameCount;
        }
        bool Emitting => playing && (loop_ || simTime < duration_ + startDelay_.constant);
        public float time { get { Advance(); return loop_ && duration_ > 0f ? simTime % duration_ : Math.Min(simTime, duration_); } set { Advance(); simTime = value; } }
        public bool isPlaying { get { Advance(); return playing && !paused && (loop_ || simTime < duration_ + startDelay_.constant + startLifetime_.constant); } }

        ParticleSystem[] Family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Family(withChildren)) p.Start(); }
        void Start() { Advance(); if (!playing || !Emitting) { simTime = 0f; emitted = 0; } playing = true; paused = false; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            foreach (var p in Family(withChildren)) { p.Advance(); p.playing = false; p.paused = false; }
        }
        public void Pause(bool withChildren = true) { foreach (var p in Family(withChildren)) { p.Advance(); if (p.playing) p.paused = true; } }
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
        public Mesh mesh { get; set; }
    }
}
