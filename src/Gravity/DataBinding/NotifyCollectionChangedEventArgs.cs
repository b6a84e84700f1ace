/*
 * What changed in an observable collection: the kind of change and the items added or removed.
 */
using System.Collections;

namespace Gravity.DataBinding
{
    public class NotifyCollectionChangedEventArgs
    {
        public NotifyCollectionChangedAction Action { get; private set; }
        public IList NewItems { get; private set; }
        public IList OldItems { get; private set; }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList newItems = null, IList oldItems = null)
        {
            Action = action;
            NewItems = newItems;
            OldItems = oldItems;
        }
    }
}
