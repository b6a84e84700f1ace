/*
 * Compares two values by a CompareOperation, and names the operation as a mark (">=") for
 * conditions or as a short word ("GE") for achievement keys.
 */
using System;

namespace HyperCasual
{
    public static class Calculator
    {
        /// <summary>
        /// ToMarkString and ToShortString index their arrays by this ordinal, so reordering or
        /// inserting members needs both arrays changed in step.
        /// </summary>
        public enum CompareOperation
        {
            LessThan,
            LessThanOrEqualTo,
            EqualTo,
            NotEqualTo,
            GreaterThanOrEqualTo,
            GreaterThan
        }

        /// <summary>
        /// Works from the sign of CompareTo. For example, Calculate(3, GreaterThanOrEqualTo, 3)
        /// gets c = 0 and returns true. For a reference type T, left must not be null.
        /// </summary>
        public static bool Calculate<T>(T left, CompareOperation compare, T right) where T : IComparable<T>
        {
            var c = left.CompareTo(right);
            switch (compare)
            {
                case CompareOperation.LessThan: return c < 0;
                case CompareOperation.LessThanOrEqualTo: return c <= 0;
                case CompareOperation.EqualTo: return c == 0;
                case CompareOperation.NotEqualTo: return c != 0;
                case CompareOperation.GreaterThanOrEqualTo: return c >= 0;
                // Default covers GreaterThan and also any value cast from outside the enum.
                default: return c > 0;
            }
        }

        public static string ToMarkString(CompareOperation compare)
        {
            // A value outside 0..5 throws IndexOutOfRangeException.
            return new[] { "<", "<=", "==", "!=", ">=", ">" }[(int)compare];
        }

        public static string ToShortString(CompareOperation compare)
        {
            // Same ordinal indexing as ToMarkString: GreaterThanOrEqualTo gives "GE".
            return new[] { "LT", "LE", "EQ", "NE", "GE", "GT" }[(int)compare];
        }
    }
}
