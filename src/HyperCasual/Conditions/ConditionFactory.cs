/*
 * Static entry points that build each Condition type, so callers compose rules such as
 * All(IntervalFromLastInterstitialAd(30f, GreaterThanOrEqualTo), Probability(0.5f)) without naming
 * the classes. Each method only constructs an object. Nothing is measured until IsSatisfied is
 * called, so play counts and times are read live at each check. Count and interval builders use
 * LessThanOrEqualTo unless a compare is passed; DefaultConditionFactory passes
 * GreaterThanOrEqualTo. Each float overload turns its seconds into a UnityTimeSpan through
 * CreateFromTotalSeconds and otherwise matches the span overload.
 */
using System;

namespace HyperCasual.Conditions
{
    public static class ConditionFactory
    {
        public static Condition Satisfied()
        {
            return new SatisfiedCondition();
        }

        public static Condition NonSatisfied()
        {
            return new NonSatisfiedCondition();
        }

        public static Condition All(params Condition[] conditions)
        {
            return new AllCondition(conditions);
        }

        public static Condition Any(params Condition[] conditions)
        {
            return new AnyCondition(conditions);
        }

        /// <summary>
        /// Declared with this, so it can be called as cond.Not(). A null condition becomes
        /// NotCondition over SatisfiedCondition, which is never satisfied.
        /// </summary>
        public static Condition Not(this Condition condition)
        {
            return new NotCondition(condition);
        }

        /// <summary>
        /// ProbabilityCondition clamps rate to 0..1, so Probability(1.5f) acts as 1 and
        /// Probability(-1f) is never satisfied.
        /// </summary>
        public static Condition Probability(float rate)
        {
            return new ProbabilityCondition(rate);
        }

        /// <summary>
        /// The measured value is UserDataManager's total games count, read when IsSatisfied runs.
        /// </summary>
        public static Condition PlayCountFromInstall(int count, Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo)
        {
            return new PlayCountFromInstallCondition(count, compare);
        }

        public static Condition IntervalFromInstall(UnityTimeSpan span, Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo)
        {
            return new IntervalFromInstallCondition(span, compare);
        }
        public static Condition IntervalFromInstall(float seconds, Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo)
        {
            return new IntervalFromInstallCondition(UnityTimeSpan.CreateFromTotalSeconds(seconds), compare);
        }

        /// <summary>
        /// The measured value is the games played since the last interstitial: total games minus
        /// the total AdManager stored at that ad.
        /// </summary>
        public static Condition PlayCountFromLastInterstitialAd(int count, Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo)
        {
            return new PlayCountFromLastInterstitialAdCondition(count, compare);
        }

        public static Condition IntervalFromLastInterstitialAd(UnityTimeSpan span, Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo)
        {
            return new IntervalFromLastInterstitialAdCondition(span, compare);
        }
        public static Condition IntervalFromLastInterstitialAd(float seconds, Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo)
        {
            return new IntervalFromLastInterstitialAdCondition(UnityTimeSpan.CreateFromTotalSeconds(seconds), compare);
        }

        public static Condition IntervalFromLastRewardAdSuccess(UnityTimeSpan span, Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo)
        {
            return new IntervalFromLastRewardAdSuccessCondition(span, compare);
        }
        public static Condition IntervalFromLastRewardAdSuccess(float seconds, Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo)
        {
            return new IntervalFromLastRewardAdSuccessCondition(UnityTimeSpan.CreateFromTotalSeconds(seconds), compare);
        }

        /// <summary>
        /// Uses UserDataManager's GetCurrentGames instead of the total that PlayCountFromInstall
        /// uses.
        /// </summary>
        public static Condition PlayCountFromOpen(int count, Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo)
        {
            return new PlayCountFromOpenCondition(count, compare);
        }

        /// <summary>
        /// Compares Time.time, the seconds since the app started, not a stored timestamp.
        /// </summary>
        public static Condition IntervalFromOpen(UnityTimeSpan span, Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo)
        {
            return new IntervalFromOpenCondition(span, compare);
        }
        public static Condition IntervalFromOpen(float seconds, Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo)
        {
            return new IntervalFromOpenCondition(UnityTimeSpan.CreateFromTotalSeconds(seconds), compare);
        }

        /// <summary>
        /// e is called again on every IsSatisfied, so it sees the state at the time of the check.
        /// </summary>
        public static Condition Wrapped(Func<bool> e)
        {
            return new WrappedCondition(e);
        }
    }
}
