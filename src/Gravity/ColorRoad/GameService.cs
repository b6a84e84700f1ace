/*
 * Enumerations for ads: the placement or reason an ad is shown, and the state of an ad item's
 * countdown.
 */
using Gravity;
using Gravity.ExcelSerializer;
using Gravity.ColorRoad;
using UnityEngine;
using UnityEngine.UI;

namespace Gravity.ColorRoad
{
    public enum AdCategory
    {
        /// <summary>
        /// None is 0, so an unassigned AdCategory reads as None.
        /// </summary>
        None,
        GetAvatar,
        GetTrial,
        UnlockLevel,
        Revive,
        DoubleReward,
        Reward,
        SkippedLevel,
        LevelFail,
        LevelSuccess,
        BackGame,
        DailyReward,
        PauseGame,
        ExitGame,
        GameSplash,
        MainMenuBanner,
    }

    public enum AdsItemSate
    {
        CountDown,
        CountDownComplete,
        Finish,
    }
}
