/*
 * Compares the time since install, which UserDataManager reports on each IsSatisfied call, with
 * span converted to a TimeSpan using compare.
 */
using HyperCasual.User;

namespace HyperCasual.Conditions
{
    public class IntervalFromInstallCondition : IntervalCondition
    {
        public IntervalFromInstallCondition(UnityTimeSpan span, Calculator.CompareOperation compare)
            : base(span, compare)
        {
        }

        public override bool IsSatisfied()
        {
            return Calculator.Calculate(SettingsObject<UserDataManager>.Instance.GetTimeSpanFromInstall(), compare, span.ToTimeSpan());
        }
    }
}
