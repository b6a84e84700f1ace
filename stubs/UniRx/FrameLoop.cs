// Stand-in for UniRx: the main-thread scheduler, run on the engine stand-in's frame loop and simulated time.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using UnityEngine;

namespace UniRx
{
    // Time-based work is due at Time.time (scaled, as UniRx's main-thread scheduler), frame-based work
    // at a Time.frameCount. Both run in EngineLoop.Frame, after the frame's Update calls.
    internal sealed class FrameLoop : IScheduler
    {
        public static readonly FrameLoop Instance = new FrameLoop();
        static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        const double Epsilon = 1e-4;

        sealed class Item : IDisposable
        {
            public double Due; public int Frame; public long Seq; public Action Run; public bool Cancelled; public IDisposable Inner;
            public void Dispose() { Cancelled = true; Inner?.Dispose(); }
        }

        readonly List<Item> items = new List<Item>();
        long seq;
        event Action onFrame;

        FrameLoop()
        {
            EngineLoop.Frame += Tick;
            EngineLoop.Resetting += () => { items.Clear(); onFrame = null; };
        }

        /// <summary>
        /// Now counts simulated seconds of Time.time from a fixed epoch, so it moves only as frames
        /// are stepped; UniRx's main-thread scheduler takes Now from the system clock.
        /// </summary>
        public DateTimeOffset Now => Epoch + TimeSpan.FromSeconds(Time.time);

        public IDisposable At(double due, int frame, Action run)
        {
            var item = new Item { Due = due, Frame = frame, Seq = seq++, Run = run };
            items.Add(item);
            return item;
        }

        public IDisposable AfterSeconds(double seconds, Action run) => At(Time.time + Math.Max(0, seconds), int.MinValue, run);
        public IDisposable AfterFrames(int frames, Action run) => At(double.MinValue, Time.frameCount + frames, run);

        public IDisposable EveryFrame(Action run)
        {
            onFrame += run;
            return System.Reactive.Disposables.Disposable.Create(() => onFrame -= run);
        }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) => Schedule(state, TimeSpan.Zero, action);
        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) => Schedule(state, dueTime - Now, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            Item item = null;
            item = (Item)AfterSeconds(dueTime.TotalSeconds, () => item.Inner = action(this, state));
            return item;
        }

        // As the engine does with a script's exception: record it, log it and go on with the frame.
        static void Report(Exception e) { EngineLoop.Errors.Add(e); Debug.LogException(e); }

        void Tick()
        {
            double now = Time.time + Epsilon;
            int frame = Time.frameCount;
            var due = new List<Item>();
            int keep = 0;
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (item.Cancelled || item.Due <= now && item.Frame <= frame) due.Add(item);
                else items[keep++] = item;
            }
            items.RemoveRange(keep, items.Count - keep);
            if (due.Count > 0)
            {
                due.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Seq.CompareTo(b.Seq));
                foreach (var item in due)
                {
                    if (item.Cancelled) continue;
                    try { item.Run(); } catch (Exception e) { Report(e); }
                }
            }
            var handlers = onFrame;
            if (handlers == null) return;
            foreach (Action handler in handlers.GetInvocationList())
            {
                try { handler(); } catch (Exception e) { Report(e); }
            }
        }
    }
}
