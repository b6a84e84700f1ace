/*
 * Declares the ad request states; the failure states are negative, and AdLoaded is 4, not 3.
 */
namespace Caltevia.Utils {
    public enum MopubAdsRequestStatus {
        Idle = 0,
        Waiting = 1,
        ShowAdAfterLoaded = 2,
        AdLoaded = 4,
        Failed = -1,
        Expired = -2,
    }
}
