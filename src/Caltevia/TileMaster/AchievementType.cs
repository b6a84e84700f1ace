/*
 * Declares how an achievement repeats: daily, weekly, monthly, custom or once.
 */
using UnityEngine;
using LitJson;

namespace Caltevia.TileMaster {
    public enum AchievementType {
        RepeatDaily,
        RepeatWeekly,
        RepeatMonthly,
        RepeatCustom,
        Once
    }
}
