/*
 * A list that raises CollectionChanged for each add, remove, replace and clear.
 */
using System;
using System.Collections.ObjectModel;

namespace Gravity.DataBinding
{
    /// <summary>
    /// Collection&lt;T&gt; routes Add, Insert, Remove, RemoveAt, the indexer setter and Clear
    /// through these four overrides, so each change raises exactly one event.
    /// </summary>
    public class ObservableList<T> : Collection<T>, INotifyCollectionChanged
    {
        public event Action<object, NotifyCollectionChangedEventArgs> CollectionChanged;

        protected override void InsertItem(int index, T item)
        {
            // Raised after the base change, so handlers see the updated list. The args carry the
            // item but no index.
            base.InsertItem(index, item);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new[] { item }, null));
        }

        protected override void RemoveItem(int index)
        {
            // The item is read first, because after removal the index points at a different
            // element or past the end.
            T item = this[index];
            base.RemoveItem(index);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, null, new[] { item }));
        }

        protected override void SetItem(int index, T item)
        {
            // The old value is captured before the overwrite so it can go out as OldItems.
            T old = this[index];
            base.SetItem(index, item);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new[] { item }, new[] { old }));
        }

        protected override void ClearItems()
        {
            // Reset carries no OldItems, so handlers must rescan the list.
            base.ClearItems();
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void Raise(NotifyCollectionChangedEventArgs args)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, args);
            }
        }
    }
}
