// Stand-in for UniRx: Unit, Subject, ReactiveProperty and the disposal helpers (on System.Reactive subjects).
using System;
using System.Collections.Generic;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    [Serializable]
    public readonly struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = default;
        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
        public static bool operator ==(Unit a, Unit b) => true;
        public static bool operator !=(Unit a, Unit b) => false;
    }

    public interface ISubject<T> : IObserver<T>, IObservable<T> { }

    public sealed class Subject<T> : ISubject<T>, IDisposable
    {
        readonly RxSubjects.Subject<T> inner = new RxSubjects.Subject<T>();
        public bool HasObservers => inner.HasObservers;
        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
        public void Dispose() => inner.Dispose();
    }

    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    // Notifies only when the value changes; a new subscriber first gets the current value.
    [Serializable]
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        readonly RxSubjects.BehaviorSubject<T> subject;

        public ReactiveProperty() : this(default(T)) { }
        public ReactiveProperty(T initialValue) { subject = new RxSubjects.BehaviorSubject<T>(initialValue); }

        public T Value
        {
            get => subject.Value;
            set { if (!EqualityComparer<T>.Default.Equals(subject.Value, value)) subject.OnNext(value); }
        }

        public void SetValueAndForceNotify(T value) => subject.OnNext(value);
        public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);
        public void Dispose() => subject.OnCompleted();
        public override string ToString() => Value == null ? "(null)" : Value.ToString();
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, UnityEngine.GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            System.ObservableExtensions.Subscribe(Triggers.ObservableTriggerExtensions.OnDestroyAsObservable(gameObject), _ => disposable.Dispose());
            return disposable;
        }

        public static T AddTo<T>(this T disposable, UnityEngine.Component component) where T : IDisposable
        {
            if (component == null) { disposable.Dispose(); return disposable; }
            return AddTo(disposable, component.gameObject);
        }

        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }
}
