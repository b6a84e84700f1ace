// Constants of the ColorRoad game that files import with `using static`; none is defined yet.
namespace Gravity.ColorRoad
{
    public static class ConstDefine
    {
    }
}
