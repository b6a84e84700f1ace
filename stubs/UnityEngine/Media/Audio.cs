// Stand-in for the Unity engine: audio clips, sources and the listener; playback is timed but silent.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
        public int frequency { get; set; } = 44100;
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float startedAt, pausedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        float Now => Time.unscaledTime;
        float Elapsed => ((paused ? pausedAt : Now) - startedAt) * Math.Abs(pitch);
        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clip == null) return false;
                if (!loop && Elapsed >= clip.length) { playing = false; return false; }
                return true;
            }
        }
        public float time
        {
            get { if (!playing || clip == null) return 0f; float e = Elapsed; return loop && clip.length > 0f ? e % clip.length : Math.Min(e, clip.length); }
            set { startedAt = (paused ? pausedAt : Now) - value / Math.Max(1e-6f, Math.Abs(pitch)); }
        }
        public int timeSamples
        {
            get => clip == null ? 0 : (int)(time * clip.frequency);
            set { if (clip != null && clip.frequency > 0) time = (float)value / clip.frequency; }
        }

        public void Play() { playing = true; paused = false; startedAt = Now; }
        /// <summary>
        /// Both PlayOneShot overloads are empty here; Unity plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Now; } }
        public void UnPause() { if (paused) { paused = false; startedAt += Now - pausedAt; } }
    }

    public class AudioListener : Behaviour
    {
        /// <summary>
        /// No source reads this here, so setting it pauses nothing; in Unity it pauses all audio
        /// sources.
        /// </summary>
        public static bool pause { get; set; }
    }
}
