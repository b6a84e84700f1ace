/*
 * Markers and column types of the Excel serializer: the sheet column a field is read from, fields
 * kept out of the sheet, and cells that hold a list or a keyed set of values.
 */
using System;
using System.Collections.Generic;

namespace Gravity.ExcelSerializer
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DisplayNameAttribute : Attribute
    {
        public string DisplayName { get; private set; }

        public DisplayNameAttribute(string displayName)
        {
            DisplayName = displayName;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ExcelIgnoreAttribute : Attribute
    {
    }

    public class ListDataColumn<T> : List<T>
    {
    }

    public class ObjectDataColumn<T> : Dictionary<string, T>
    {
    }
}
