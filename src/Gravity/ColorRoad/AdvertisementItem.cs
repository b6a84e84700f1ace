/*
 * Data row for one advertisement entry: which ad it is, its optional cooldown and daily-use
 * limits, and the rewards it grants. No behaviour is attached.
 */
using System;
using System.Collections.Generic;
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad
{
    public class AdvertisementItem
    {
        public string ItemID;
        public AdCategory Category;
        [DisplayName("广告类型")]
        public AdsType ItemAdsType;
        [DisplayName("广告ID")]
        public string AdSceneID;
        public string ItemIcon;
        /// <summary>
        /// Each limit has its own switch: EnableCountdown goes with CountDown, and EnableDailyCount
        /// goes with DailyCount.
        /// </summary>
        [DisplayName("是否启用倒计时")]
        public bool EnableCountdown;
        [DisplayName("CD时间")]
        public TimeSpan CountDown;
        [DisplayName("是否启用每日次数限制")]
        public bool EnableDailyCount;
        [DisplayName("每天可用次数")]
        public int DailyCount;
        [DisplayName("奖励物品")]
        public List<Reward> RewardItems;
        [DisplayName("描述")]
        public string Description;
    }
}
