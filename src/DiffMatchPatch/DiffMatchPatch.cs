/*
 * Text-diff building blocks: extension helpers that mimic Java-style list splicing and substring
 * calls, and the Diff record pairing an operation with its text. Diff equality and hashing both
 * use the operation and text together, so Diffs compare and key dictionaries by value.
 */
using System;
using System.Collections.Generic;

namespace DiffMatchPatch
{
    static class CompatibilityExtensions
    {
        /// <summary>
        /// Removes count items at start, inserts objects in their place and returns the removed
        /// items; e.g. [a,b,c,d].Splice(1, 2, x) leaves [a,x,d] and returns [b,c].
        /// </summary>
        public static List<T> Splice<T>(this List<T> input, int start, int count, params T[] objects)
        {
            List<T> deletedRange = input.GetRange(start, count);
            input.RemoveRange(start, count);
            input.InsertRange(start, objects);

            return deletedRange;
        }

        // JavaSubstring begins at begin and extends to the character BEFORE end.
        public static string JavaSubstring(this string s, int begin, int end)
        {
            // E.g. "hello".JavaSubstring(1, 3) gives "el"; end before begin gives a negative
            // length and Substring throws.
            return s.Substring(begin, (end - begin));
        }

    }

    public class Diff
    {
        public Operation operation;
        // One of: INSERT, DELETE or EQUAL.
        public string text;
        // The text associated with this diff operation.

        /// <summary>
        /// Constructor.  Initializes the diff with the provided values.
        /// </summary>
        /// <param name="operation">One of INSERT, DELETE or EQUAL</param>
        /// <param name="text">The text being applied</param>
        public Diff(Operation operation, string text)
        {
            // construct a diff with an operation and a string.
            this.operation = operation;
            this.text = text;
        }

        /// <summary>
        /// Display a human-readable version of this Diff.
        /// </summary>
        /// <returns>text version</returns>
        public override string ToString()
        {
            // Newlines become pilcrows so the output stays on one line.
            string prettyText = this.text.Replace('\n', '¶');
            return "Diff(" + this.operation + ",\"" + prettyText + "\")";
        }

        /// <summary>
        /// Is this Diff equivalent to another Diff?
        /// </summary>
        /// <param name="obj">Another Diff to compare against</param>
        /// <returns>true or false</returns>
        public override bool Equals(System.Object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to Diff return false.
            Diff p = obj as Diff;
            // The object cast forces a reference null check rather than any equality operator.
            if ((object)p == null)
            {
                return false;
            }

            // Return true if the fields match:
            return (p.operation == this.operation) && (p.text == this.text);
        }

        public bool Equals(Diff obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // Return true if the fields match:
            return (obj.operation == this.operation) && (obj.text == this.text);
        }

        public override int GetHashCode()
        {
            // XOR of the two field hashes keeps equal Diffs hashing equal.
            return text.GetHashCode() ^ operation.GetHashCode();
        }
    }
}
