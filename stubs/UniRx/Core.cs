// Stand-in for UniRx: Unit, Subject and ReactiveProperty (on System.Reactive subjects).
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

    public sealed class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        readonly RxSubjects.Subject<T> inner = new RxSubjects.Subject<T>();
        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
        public void Dispose() => inner.Dispose();
    }

    // Notifies only when the value changes; a new subscriber first gets the current value.
    [Serializable]
    public class ReactiveProperty<T> : IObservable<T>
    {
        readonly RxSubjects.BehaviorSubject<T> subject;

        public ReactiveProperty() : this(default(T)) { }
        public ReactiveProperty(T initialValue) { subject = new RxSubjects.BehaviorSubject<T>(initialValue); }

        public T Value
        {
            get => subject.Value;
            set { if (!EqualityComparer<T>.Default.Equals(subject.Value, value)) subject.OnNext(value); }
        }

        public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);
        public override string ToString() => Value == null ? "(null)" : Value.ToString();
    }
}
