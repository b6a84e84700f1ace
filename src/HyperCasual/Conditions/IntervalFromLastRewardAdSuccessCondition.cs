/*
 * Compares the time since the last successful reward ad, read from AdManager on each call, with
 * span as a TimeSpan. DefaultConditionFactory pairs it with the interstitial interval.
 */
using HyperCasual.Ads;

namespace HyperCasual.Conditions
{
    public class IntervalFromLastRewardAdSuccessCondition : IntervalCondition
    {
        public IntervalFromLastRewardAdSuccessCondition(UnityTimeSpan span, Calculator.CompareOperation compare)
            : base(span, compare)
        {
        }

        public override bool IsSatisfied()
        {
            var totalSpanFromLastRewardSuccess = SettingsObject<AdManager>.Instance.GetTimeSpanFromLastRewardSuccess();
            return Calculator.Calculate(totalSpanFromLastRewardSuccess, compare, span.ToTimeSpan());
        }
    }
}
