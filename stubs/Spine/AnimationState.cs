// Stand-in for the Spine runtime: skeleton data, animations and the animation state with its track entries and timed events.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public float Duration { get; set; }
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public override string ToString() => Name;
    }

    public class EventData { public string Name { get; } public EventData(string name) { Name = name; } }
    public class Event
    {
        public EventData Data { get; }
        public float Time { get; }
        public Event(float time, EventData data) { Time = time; Data = data; }
    }

    public class AtlasPage { public string name; public int width, height; }

    // Skeleton files are art and not here: an animation that no file describes lasts DefaultDuration.
    public class SkeletonData
    {
        public const float DefaultDuration = 1f;
        public string Name;
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        public SkeletonData(string name = null) { Name = name; }
        public IEnumerable<Animation> Animations => animations.Values;
        public void AddAnimation(string name, float duration) => animations[name] = new Animation(name, duration);
        public Animation FindAnimation(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (!animations.TryGetValue(name, out var a)) animations[name] = a = new Animation(name, DefaultDuration);
            return a;
        }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; }
        public string Skin { get; private set; }
        public Skeleton(SkeletonData data) { Data = data; }
        public void SetSkin(string skinName) { Skin = skinName; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;
        public TrackEntry Next { get; internal set; }
        internal bool completed;
        public event AnimationState.TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        internal void OnStart() => Start?.Invoke(this);
        internal void OnInterrupt() => Interrupt?.Invoke(this);
        internal void OnEnd() { End?.Invoke(this); Dispose?.Invoke(this); }
        internal void OnComplete() => Complete?.Invoke(this);
        public override string ToString() => Animation?.Name ?? "<none>";
    }

    // Keeps the current entry of each track and its queue; time moves only through Update (the
    // Unity side calls it once a frame), which raises Complete each time an entry passes its
    // duration (once for a non-looping one) and starts the queued entry when its delay is reached.
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Start, Interrupt, End, Dispose, Complete;
        public float TimeScale { get; set; } = 1f;
        public SkeletonData Data { get; }
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { Data = data ?? new SkeletonData(); }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;
        public IEnumerable<TrackEntry> Tracks => tracks;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => SetAnimation(trackIndex, Data.FindAnimation(animationName), loop);
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            var entry = new TrackEntry { Animation = animation, Loop = loop };
            SetCurrent(trackIndex, entry, true);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) => AddAnimation(trackIndex, Data.FindAnimation(animationName), loop, delay);
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            var entry = new TrackEntry { Animation = animation, Loop = loop };
            var last = GetCurrent(trackIndex);
            if (last == null) { entry.Delay = Math.Max(0f, delay); SetCurrent(trackIndex, entry, false); return entry; }
            while (last.Next != null) last = last.Next;
            last.Next = entry;
            if (delay <= 0f)
            {
                float d = last.Animation.Duration;
                if (d <= 0f) delay += last.TrackTime;
                else if (last.Loop) delay += d * (1 + (int)(last.TrackTime / d));
                else delay += Math.Max(d, last.TrackTime);
            }
            entry.Delay = delay;
            return entry;
        }

        void SetCurrent(int index, TrackEntry entry, bool interrupt)
        {
            while (tracks.Count <= index) tracks.Add(null);
            var old = tracks[index];
            tracks[index] = entry;
            if (old != null)
            {
                old.Next = null;
                if (interrupt) { old.OnInterrupt(); Interrupt?.Invoke(old); }
                old.OnEnd(); End?.Invoke(old); Dispose?.Invoke(old);
            }
            entry.OnStart(); Start?.Invoke(entry);
        }

        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var cur = tracks[i];
                if (cur == null) continue;
                float d = delta * cur.TimeScale;
                if (cur.Delay > 0f)
                {
                    cur.Delay -= d;
                    if (cur.Delay > 0f) continue;
                    d = -cur.Delay; cur.Delay = 0f;
                }
                float before = cur.TrackTime;
                cur.TrackTime += d;
                FireComplete(cur, before);
                var next = cur.Next;
                if (next != null && cur.TrackTime >= next.Delay && tracks[i] == cur)
                {
                    float over = cur.TrackTime - next.Delay;
                    next.Delay = 0f;
                    SetCurrent(i, next, true);
                    next.TrackTime = over;
                    FireComplete(next, 0f);
                }
            }
        }

        void FireComplete(TrackEntry e, float before)
        {
            float dur = e.Animation.Duration;
            if (e.Loop)
            {
                if (dur <= 0f) return;
                int n = (int)(e.TrackTime / dur) - (int)(before / dur);
                for (int k = 0; k < n && e.Loop; k++) { e.OnComplete(); Complete?.Invoke(e); }
            }
            else if (!e.completed && e.TrackTime >= dur)
            {
                e.completed = true;
                e.OnComplete(); Complete?.Invoke(e);
            }
        }
    }
}
