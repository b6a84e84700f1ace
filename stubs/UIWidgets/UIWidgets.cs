// Stand-in for UIWidgets: src imports the namespace only; it holds one of the library's classes so that the namespace exists.
namespace UIWidgets
{
    public static class UtilitiesCompare
    {
    }
}
