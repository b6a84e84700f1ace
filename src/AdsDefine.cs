/*
 * The ad and analytics provider contracts that AdvertisementManager and AnalyticsManager drive.
 */
using System;

public enum AdsType
{
    Interstitial,
    RewardedVideo,
    Banner,
}

public enum AdsResult
{
    Finished,
    Failed,
    NotReady,
    NetworkNotReachable,
}

/// <summary>
/// An ad service: Show takes an ad scene ID and an ad kind, and CloseEvent carries the AdsResult.
/// </summary>
public interface IAdProvider
{
    event Action<AdsResult> CloseEvent;
    bool IsReady { get; }
    void Show(string adSceneID, AdsType adsType);
    bool IsRewardVideoAvailable(string adSceneID);
}

/// <summary>
/// Events go in as plain objects; EnableDebug can be read and set.
/// </summary>
public interface IAnalyticsProvider
{
    bool EnableDebug { get; set; }
    void SendEvent(object obj);
    void SendStandardEvent(object obj);
}
