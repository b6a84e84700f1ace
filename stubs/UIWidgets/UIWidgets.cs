// Stand-in for UIWidgets: src imports the namespace only; it holds the library's small string helper.
namespace UIWidgets
{
    public static class UtilitiesCompare
    {
        public static int Compare(string x, string y) => string.CompareOrdinal(x, y);
    }
}
