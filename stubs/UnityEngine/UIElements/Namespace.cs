// Stand-in for the Unity engine: the UI Elements namespace, which DemoText names in a using but takes nothing from; an internal marker gives the namespace.
namespace UnityEngine.UIElements
{
    internal static class Marker
    {
    }
}
