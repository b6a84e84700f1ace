/*
 * Compares UserDataManager's GetCurrentGames with count using compare.
 * PlayCountFromInstallCondition reads GetTotalGames instead.
 */
using HyperCasual.User;

namespace HyperCasual.Conditions
{
    public class PlayCountFromOpenCondition: CountCondition
    {
        public PlayCountFromOpenCondition(int count, Calculator.CompareOperation compare)
            :base(count, compare)
        {
        }

        public override bool IsSatisfied()
        {
            return Calculator.Calculate(SettingsObject<UserDataManager>.Instance.GetCurrentGames(), compare, count);
        }
    }
}
