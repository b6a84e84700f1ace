// Stand-in for the UNToolsDll tools library: BallMove imports the namespace but uses none of its types; an internal marker gives the namespace.
namespace UNToolsDll
{
    internal static class Marker
    {
    }
}
