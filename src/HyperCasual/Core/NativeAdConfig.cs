/*
 * Native ad set-up for the MoPub network. The network is not here, so there is nothing to set.
 */
namespace HyperCasual.Core
{
    public static class NativeAdConfig
    {
        public static void Set()
        {
        }
    }
}
