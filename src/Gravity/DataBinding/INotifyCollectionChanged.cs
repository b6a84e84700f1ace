/*
 * Declares the kinds of collection change, which include an OnClick action, and an event raised
 * with the sender and the change arguments.
 */
using System;

namespace Gravity.DataBinding
{
    public enum NotifyCollectionChangedAction
    {
        Add = 0,
        Remove = 1,
        Replace = 2,
        Move = 3,
        Reset = 4,
        OnClick = 5,
    }

    public interface INotifyCollectionChanged
    {
        event Action<object, NotifyCollectionChangedEventArgs> CollectionChanged;
    }
}
