// Stand-in for UniRx: Observable factories and the operators src calls, ticking on the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<Unit> ReturnUnit() => Rx.Return(Unit.Default);
        public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] seconds) => Rx.Merge(new[] { first }.Concat(seconds));

        public static IObservable<long> TimerFrame(int dueTimeFrameCount) =>
            Rx.Create<long>(o => FrameLoop.Instance.AfterFrames(dueTimeFrameCount, () => { o.OnNext(0); o.OnCompleted(); }));

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) =>
            Shift(source, run => FrameLoop.Instance.AfterSeconds(dueTime.TotalSeconds, run));

        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount) =>
            Shift(source, run => FrameLoop.Instance.AfterFrames(frameCount, run));

        // Passes each value and the completion on later, as `later` schedules them; errors pass at once.
        static IObservable<T> Shift<T>(IObservable<T> source, Func<Action, IDisposable> later) =>
            Rx.Create<T>(o =>
            {
                var pending = new HashSet<IDisposable>();
                void Later(Action run)
                {
                    IDisposable handle = null;
                    handle = later(() => { pending.Remove(handle); run(); });
                    pending.Add(handle);
                }
                var subscription = System.ObservableExtensions.Subscribe(source, x => Later(() => o.OnNext(x)), o.OnError, () => Later(o.OnCompleted));
                return Disposable.Create(() =>
                {
                    subscription.Dispose();
                    foreach (var handle in pending.ToArray()) handle.Dispose();
                    pending.Clear();
                });
            });
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            System.ObservableExtensions.Subscribe(source, onNext);
    }
}
