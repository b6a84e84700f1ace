// Stand-in for UniRx.Triggers: OnDestroyAsObservable through a component that reports its GameObject's OnDestroy.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        // Kept outside the component's fields, so a copy made by Instantiate gets a subject of its own.
        static readonly ConditionalWeakTable<ObservableDestroyTrigger, Subject<Unit>> subjects = new ConditionalWeakTable<ObservableDestroyTrigger, Subject<Unit>>();
        public bool IsCalledOnDestroy { get; private set; }

        void OnDestroy()
        {
            if (IsCalledOnDestroy) return;
            IsCalledOnDestroy = true;
            if (subjects.TryGetValue(this, out var subject)) { subject.OnNext(Unit.Default); subject.OnCompleted(); }
        }

        public IObservable<Unit> OnDestroyAsObservable()
        {
            if (this == null || IsCalledOnDestroy) return Observable.ReturnUnit();
            return subjects.GetValue(this, _ => new Subject<Unit>());
        }
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject)
        {
            if (gameObject == null) return Observable.ReturnUnit();
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null) trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            return trigger.OnDestroyAsObservable();
        }
    }
}
