// Stand-in for the Unity engine: PlayableDirector and timeline assets as play state over the game clock.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing, Delayed }
    public enum DirectorWrapMode { Hold, Loop, None }
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }

    public abstract class PlayableAsset : ScriptableObject { public virtual double duration => 0; }

    public class PlayableDirector : Behaviour
    {
        double t;
        float lastClock;
        PlayState playing = PlayState.Paused;
        public PlayableAsset playableAsset { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public bool playOnAwake { get; set; } = true;
        public double initialTime { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0;
        public event Action<PlayableDirector> played, paused, stopped;

        float Clock => timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledTime : Time.time;
        // Time moves with the clock while playing; at the end it holds, loops or stops as the wrap mode says.
        void Advance()
        {
            if (playing != PlayState.Playing || timeUpdateMode == DirectorUpdateMode.Manual) { lastClock = Clock; return; }
            t += Clock - lastClock;
            lastClock = Clock;
            if (t < duration) return;
            if (extrapolationMode == DirectorWrapMode.Loop && duration > 0) t %= duration;
            else if (extrapolationMode == DirectorWrapMode.Hold) t = duration;
            else { t = 0; playing = PlayState.Paused; stopped?.Invoke(this); }
        }
        public double time { get { Advance(); return t; } set { Advance(); t = value; } }
        public PlayState state { get { Advance(); return playing; } }

        public void Play() { Advance(); playing = PlayState.Playing; lastClock = Clock; played?.Invoke(this); }
        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
        public void Pause() { Advance(); playing = PlayState.Paused; paused?.Invoke(this); }
        public void Stop() { Advance(); bool was = playing == PlayState.Playing; playing = PlayState.Paused; t = initialTime; if (was) stopped?.Invoke(this); }
        public void Evaluate() { }
    }
}

namespace UnityEngine.Timeline
{
    public class TimelineAsset : UnityEngine.Playables.PlayableAsset { }
}
