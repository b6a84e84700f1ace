// Stand-in for UnityEngine.Analytics: the ColorRoad files import the namespace but call nothing of
// it; the empty Analytics class only makes the namespace exist in the stand-in library.
namespace UnityEngine.Analytics
{
    public static class Analytics
    {
    }
}
