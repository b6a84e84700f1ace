/*
 * Compares the games played since the last interstitial with count. The value is total games minus
 * the total AdManager recorded at that ad. Example: 12 games in total and 9 at the ad gives 3.
 */
using HyperCasual.Ads;
using HyperCasual.User;

namespace HyperCasual.Conditions
{
    public class PlayCountFromLastInterstitialAdCondition: CountCondition
    {
        public PlayCountFromLastInterstitialAdCondition(int count, Calculator.CompareOperation compare)
            :base(count, compare)
        {
        }

        public override bool IsSatisfied()
        {
            var totalGamesOnLastIntersitital = SettingsObject<AdManager>.Instance.GetTotalGamesOnLastInterstitial();
            return Calculator.Calculate(SettingsObject<UserDataManager>.Instance.GetTotalGames() - totalGamesOnLastIntersitital, compare, count);
        }
    }
}
