/*
 * Declares a daily reward's claim state: claimed, claimable or unclaimable.
 */
using UnityEngine;
using LitJson;

namespace Caltevia.TileMaster {
    public enum DailyRewardType {
        Claimed,
        Claimable,
        Unclaimable,
    }
}
