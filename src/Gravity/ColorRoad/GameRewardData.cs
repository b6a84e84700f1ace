/*
 * Row that maps a Rank to the experience and currency amounts granted for it.
 */
namespace Gravity.ColorRoad
{
    public class GameRewardData
    {
        public int Rank;
        public int ExperienceReward;
        public int CurrencyReward;
    }
}
