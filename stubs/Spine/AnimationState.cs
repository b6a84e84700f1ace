// Stand-in for the Spine runtime: skeleton data, animations and the animation state with its track entries.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public override string ToString() => Name;
    }

    public class Event
    {
    }

    public class AtlasPage { }

    // Skeleton files are art and not here: an animation that no file describes lasts DefaultDuration.
    public class SkeletonData
    {
        public const float DefaultDuration = 1f;
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        public Animation FindAnimation(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            // An unknown name creates and keeps a new animation, so the same name always gives the
            // same object. Spine's FindAnimation gives null for a name it does not know.
            if (!animations.TryGetValue(name, out var a)) animations[name] = a = new Animation(name, DefaultDuration);
            return a;
        }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; }
        public Skeleton(SkeletonData data) { Data = data; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public TrackEntry Next { get; internal set; }
        public override string ToString() => Animation?.Name ?? "<none>";
    }

    // Keeps the current entry of each track and its queue; time moves only through Update (the
    // Unity side calls it once a frame), which starts the queued entry when its delay is reached.
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        /// <summary>
        /// Start is the only event here, raised from SetCurrent. Spine's AnimationState also raises
        /// Interrupt, End, Dispose, Complete and Event.
        /// </summary>
        public event TrackEntryDelegate Start;
        public SkeletonData Data { get; }
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>
        /// Null data gets an empty SkeletonData here, where Spine's constructor throws
        /// ArgumentNullException.
        /// </summary>
        public AnimationState(SkeletonData data) { Data = data ?? new SkeletonData(); }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => SetAnimation(trackIndex, Data.FindAnimation(animationName), loop);
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            var entry = new TrackEntry { Animation = animation, Loop = loop };
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) => AddAnimation(trackIndex, Data.FindAnimation(animationName), loop, delay);
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            var entry = new TrackEntry { Animation = animation, Loop = loop };
            var last = GetCurrent(trackIndex);
            if (last == null) { entry.Delay = Math.Max(0f, delay); SetCurrent(trackIndex, entry); return entry; }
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

        void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index) tracks.Add(null);
            var old = tracks[index];
            tracks[index] = entry;
            if (old != null) old.Next = null;
            Start?.Invoke(entry);
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var cur = tracks[i];
                if (cur == null) continue;
                float d = delta;
                if (cur.Delay > 0f)
                {
                    cur.Delay -= d;
                    if (cur.Delay > 0f) continue;
                    d = -cur.Delay; cur.Delay = 0f;
                }
                cur.TrackTime += d;
                var next = cur.Next;
                if (next != null && cur.TrackTime >= next.Delay && tracks[i] == cur)
                {
                    float over = cur.TrackTime - next.Delay;
                    next.Delay = 0f;
                    SetCurrent(i, next);
                    next.TrackTime = over;
                }
            }
        }

    }
}
