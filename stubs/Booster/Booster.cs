// Stand-in for the Booster library: GameDataManager imports the namespace but uses none of its types; an internal marker gives the namespace.
namespace Booster
{
    internal static class Marker
    {
    }
}
