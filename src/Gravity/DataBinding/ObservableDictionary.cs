/*
 * A dictionary that raises CollectionChanged with the key/value pairs added, replaced or removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Gravity.DataBinding
{
    /// <summary>
    /// Wraps a Dictionary. Only the writing members raise CollectionChanged; reads and enumeration
    /// pass straight through.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged
    {
        private readonly Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

        /// <summary>
        /// For Add, Replace and Remove, NewItems and OldItems are one-element arrays of
        /// KeyValuePair, or null for the side that doesn't apply.
        /// </summary>
        public event Action<object, NotifyCollectionChangedEventArgs> CollectionChanged;

        public TValue this[TKey key]
        {
            get { return dictionary[key]; }
            set
            {
                TValue old;
                // An existing key raises Replace with the new pair as NewItems and the previous
                // pair as OldItems. A missing key goes through Add, so it raises Add, not Replace.
                if (dictionary.TryGetValue(key, out old))
                {
                    dictionary[key] = value;
                    Raise(NotifyCollectionChangedAction.Replace, new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, old));
                }
                else
                {
                    Add(key, value);
                }
            }
        }

        /// <summary>
        /// Live views of the inner dictionary; they see later changes.
        /// </summary>
        public ICollection<TKey> Keys { get { return dictionary.Keys; } }
        public ICollection<TValue> Values { get { return dictionary.Values; } }
        public int Count { get { return dictionary.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(TKey key, TValue value)
        {
            // A duplicate key throws here, before Raise, so a failed add sends no event.
            dictionary.Add(key, value);
            Raise(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value), null);
        }

        public bool Remove(TKey key)
        {
            TValue old;
            // A missing key returns false and raises nothing.
            if (!dictionary.TryGetValue(key, out old)) { return false; }
            dictionary.Remove(key);
            Raise(NotifyCollectionChangedAction.Remove, null, new KeyValuePair<TKey, TValue>(key, old));
            return true;
        }

        public void Clear()
        {
            dictionary.Clear();
            // Reset carries no items, so listeners learn nothing of what was removed. It is raised
            // even when the dictionary was already empty.
            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public bool ContainsKey(TKey key) { return dictionary.ContainsKey(key); }
        public bool TryGetValue(TKey key, out TValue value) { return dictionary.TryGetValue(key, out value); }
        public void Add(KeyValuePair<TKey, TValue> item) { Add(item.Key, item.Value); }
        public bool Contains(KeyValuePair<TKey, TValue> item) { return ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Contains(item); }
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int index) { ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).CopyTo(array, index); }
        /// <summary>
        /// Removes only when both key and value match; a matching key with another value is left
        /// alone.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item) { return Contains(item) && Remove(item.Key); }
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return dictionary.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return dictionary.GetEnumerator(); }

        /// <summary>
        /// Nullable pairs let Add and Remove pass null for the side with no item. Each present pair
        /// is wrapped in a one-element array, which is an IList.
        /// </summary>
        private void Raise(NotifyCollectionChangedAction action, KeyValuePair<TKey, TValue>? newItem, KeyValuePair<TKey, TValue>? oldItem)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(action,
                    newItem.HasValue ? new[] { newItem.Value } : null,
                    oldItem.HasValue ? new[] { oldItem.Value } : null));
            }
        }
    }
}
