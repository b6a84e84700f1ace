/*
 * Contract for a collection view with a filter predicate, a comparison-style Sort, on-demand
 * Refresh and a ViewChanged event.
 */
using System;

namespace Gravity.DataBinding
{
    public interface ICollectionView
    {
        event Action ViewChanged;
        int Count { get; }
        Predicate<object> Filter { get; set; }
        Func<object, object, int> Sort { get; set; }
        void Refresh();
    }
}
