// Stand-in for UniRx: AddTo, on the destroy trigger.
using System;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        // Disposed when the component's GameObject is destroyed, or at once when it already is.
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null) { disposable.Dispose(); return disposable; }
            component.gameObject.OnDestroyAsObservable().Subscribe(_ => disposable.Dispose());
            return disposable;
        }
    }
}
