/*
 * One day's entry in a daily reward table: the day number, a title, a description and the list of
 * Reward items granted.
 */
using System.Collections.Generic;
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad {
    public class DailyRewardData {
        public int Day;
        public string Title;
        [DisplayName("描述")]
        public string Description;
        [DisplayName("奖励列表")]
        public List<Reward> Rewards;
    }
}
