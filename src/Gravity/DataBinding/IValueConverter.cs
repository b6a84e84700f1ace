/*
 * Contract for a named converter that maps values to a target Type and back.
 */
using System;

namespace Gravity.DataBinding
{
    public interface IValueConverter
    {
        string Name { get; }
        object Convert(object value, Type targetType);
        object ConvertBack(object value, Type targetType);
    }
}
