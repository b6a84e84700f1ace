// Stand-in for UniRx: CompositeDisposable and AddTo (on System.Reactive's CompositeDisposable and the destroy trigger).
using System;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public sealed class CompositeDisposable : IDisposable
    {
        readonly System.Reactive.Disposables.CompositeDisposable inner = new System.Reactive.Disposables.CompositeDisposable();
        public void Add(IDisposable item) => inner.Add(item);
        public void Clear() => inner.Clear();
        public void Dispose() => inner.Dispose();
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        // Disposed when the component's GameObject is destroyed, or at once when it already is.
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null) { disposable.Dispose(); return disposable; }
            component.gameObject.OnDestroyAsObservable().Subscribe(_ => disposable.Dispose());
            return disposable;
        }
    }
}
