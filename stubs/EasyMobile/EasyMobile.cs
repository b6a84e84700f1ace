// Stand-in for Easy Mobile: the runtime manager and advertising calls; ad networks are not here, so no ad is ever ready or shown.
using System;

namespace EasyMobile
{
    public enum BannerAdPosition { Bottom }

    public class BannerAdSize
    {
        public static readonly BannerAdSize Banner = new BannerAdSize();
    }

    public static class RuntimeManager
    {
        static bool initialized;
        public static bool IsInitialized() => initialized;
        public static void Init() { initialized = true; }
    }

    public static class Advertising
    {
        public static event Action InterstitialAdCompleted, RewardedAdCompleted, RewardedAdSkipped;
        public static bool IsInterstitialAdReady() => false;
        public static bool IsRewardedAdReady() => false;
        public static void ShowBannerAd(BannerAdPosition position, BannerAdSize size) { }
        public static void HideBannerAd() { }
        public static void DestroyBannerAd() { }
        public static void LoadInterstitialAd() { }
        public static void ShowInterstitialAd() { }
        public static void LoadRewardedAd() { }
        public static void ShowRewardedAd() { }
    }
}
