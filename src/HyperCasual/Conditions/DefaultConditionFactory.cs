/*
 * Builds the stock interstitial rule. The time since the last interstitial and the time since the
 * last successful reward ad are each compared with GreaterThanOrEqualTo against one 30-second
 * span, and All joins the two.
 */
using HyperCasual.User;
using HyperCasual.Ads;

namespace HyperCasual.Conditions
{
    public static class DefaultConditionFactory
    {
        public static Condition CreateDefaultConditionToShowInterstitalAds()
        {
            var span = UnityTimeSpan.CreateFromTotalSeconds(30.0f);
            return ConditionFactory.All(
            ConditionFactory.IntervalFromLastInterstitialAd(span, Calculator.CompareOperation.GreaterThanOrEqualTo),
            ConditionFactory.IntervalFromLastRewardAdSuccess(span, Calculator.CompareOperation.GreaterThanOrEqualTo));
        }
    }
}
