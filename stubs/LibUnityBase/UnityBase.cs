// Stand-in for the Lib.UnityBase library: AvatarViewModel imports the namespace but uses none of its types; an internal marker gives the namespace.
namespace Lib.UnityBase
{
    internal static class Marker
    {
    }
}
