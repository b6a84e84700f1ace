/*
 * Compares UserDataManager's total games count with count using compare, and reads the count again
 * on every IsSatisfied call.
 */
using HyperCasual.User;

namespace HyperCasual.Conditions
{
    public class PlayCountFromInstallCondition: CountCondition
    {
        public PlayCountFromInstallCondition(int count, Calculator.CompareOperation compare)
            :base(count, compare)
        {
        }

        public override bool IsSatisfied()
        {
            return Calculator.Calculate(SettingsObject<UserDataManager>.Instance.GetTotalGames(), compare, count);
        }
    }
}
