/*
 * Contract for a data context that holds a source object and a list of bindings, which are added
 * or removed one at a time or as a sequence.
 */
using System.Collections.Generic;

namespace Gravity.DataBinding
{
    public interface IDataContext
    {
        object Source { get; set; }
        bool IsBound { get; }
        List<IBinding> BindingList { get; }
        void AddBinding(IBinding binding);
        void AddBinding(IEnumerable<IBinding> bindings);
        void RemoveBinding(IBinding binding);
        void RemoveBinding(IEnumerable<IBinding> bindings);
    }
}
