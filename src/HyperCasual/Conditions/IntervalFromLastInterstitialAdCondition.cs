/*
 * Compares the time since the last interstitial, read from AdManager on each call, with span as a
 * TimeSpan. DefaultConditionFactory uses it with 30 seconds and GreaterThanOrEqualTo.
 */
using HyperCasual.Ads;

namespace HyperCasual.Conditions
{
    public class IntervalFromLastInterstitialAdCondition : IntervalCondition
    {
        public IntervalFromLastInterstitialAdCondition(UnityTimeSpan span, Calculator.CompareOperation compare)
            : base(span, compare)
        {
        }

        public override bool IsSatisfied()
        {
            var totalSpnFromLastInterstitial = SettingsObject<AdManager>.Instance.GetTimeSpanFromLastInterstitial();
            return Calculator.Calculate(totalSpnFromLastInterstitial, compare, span.ToTimeSpan());
        }
    }
}
