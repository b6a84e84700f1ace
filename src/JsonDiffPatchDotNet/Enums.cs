/*
 * Declares the array and text diff modes and the internal diff operation codes; the operation
 * values are explicit and skip 1.
 */
namespace JsonDiffPatchDotNet
{
    public enum ArrayDiffMode
    {
        Efficient = 0,
        Simple = 1,
    }

    internal enum DiffOperation
    {
        Deleted = 0,
        TextDiff = 2,
        ArrayMove = 3,
    }

    public enum TextDiffMode
    {
        Efficient = 0,
        Simple = 1,
    }
}
