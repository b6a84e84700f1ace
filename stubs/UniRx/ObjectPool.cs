// Stand-in for UniRx.Toolkit: ObjectPool<T>, a pool of components that are deactivated while pooled.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx.Toolkit
{
    public abstract class ObjectPool<T> where T : Component
    {
        readonly Queue<T> pool = new Queue<T>();

        public int Count => pool.Count;

        protected abstract T CreateInstance();
        protected virtual void OnBeforeRent(T instance) => instance.gameObject.SetActive(true);
        protected virtual void OnBeforeReturn(T instance) => instance.gameObject.SetActive(false);

        public T Rent()
        {
            T instance = null;
            while (pool.Count > 0 && instance == null) instance = pool.Dequeue();
            if (instance == null) instance = CreateInstance();
            OnBeforeRent(instance);
            return instance;
        }

        public void Return(T instance)
        {
            if (instance == null) throw new ArgumentNullException(nameof(instance));
            OnBeforeReturn(instance);
            // No size limit is checked here, whereas UniRx's pool throws once the queue would
            // reach MaxPoolCount.
            pool.Enqueue(instance);
        }

        // Fills the pool up to preloadCount, creating at most threshold instances a frame; emits once when done.
        public IObservable<Unit> PreloadAsync(int preloadCount, int threshold) =>
            Rx.Create<Unit>(o =>
            {
                var step = new SerialDisposable();
                step.Disposable = FrameLoop.Instance.EveryFrame(() =>
                {
                    for (int i = 0; i < Math.Max(1, threshold) && Count < preloadCount; i++) Return(CreateInstance());
                    if (Count < preloadCount) return;
                    step.Dispose();
                    o.OnNext(Unit.Default);
                    o.OnCompleted();
                });
                return step;
            });
    }
}
