/*
 * Wraps the HyperCasual AdManager with the game's interstitial and rewarded-video calls. Each
 * interstitial method runs its action whether the ad succeeds or fails, and each rewarded method
 * calls success or failure accordingly, so the game flow continues either way. ShowReward records
 * that a rewarded video succeeded.
 */
using UnityEngine;

public class AdController : HyperCasual.SingletonMonoBehaviour<AdController>
{
    bool ShowReward;
    void Start()
    {
        HyperCasual.SettingsObject<HyperCasual.Ads.AdManager>.Instance.Init();
    }

    public void ShowIntersticialWhenGameEnd(System.Action action)
    {
        // The end-of-game interstitial shows only when at least IntersticialSec seconds have
        // passed since the last one. With a 60-second setting, 45 seconds since the last ad skips
        // straight to action.
        if (HyperCasual.SettingsObject<HyperCasual.Ads.AdManager>.Instance.GetTimeSpanFromLastInterstitial().TotalSeconds >= HyperCasual.SingletonMonoBehaviour<SettingManager>.Instance.IntersticialSec)
        {
            HyperCasual.SettingsObject<HyperCasual.Ads.AdManager>.Instance.ShowInterstitialWithKey("ad_of_cancel_reward_roulette", () =>
            {
                action();
            }, (error) =>
            {
                action();
            });
        }
        else
        {
            action();
        }
    }

    public void ShowInterstisialWhenCancelRewardInRoulette(System.Action action)
    {
        // Once any rewarded video here has succeeded, cancelling the roulette reward skips the
        // interstitial and just runs action.
        if (ShowReward == false)
        {
            ShowReward = false;
            HyperCasual.SettingsObject<HyperCasual.Ads.AdManager>.Instance.ShowInterstitialWithKey("ad_of_cancel_reward_roulette", () =>
            {
                action();
            }, (error) =>
            {
                action();
            });
        }
        else
        {
            action();
        }
    }

    public void ShowRewardWhenGetExtendLife(System.Action success, System.Action failure)
    {
        Debug.Log("Abc1");
        // success runs only from the ad's success callback, after ShowReward has been set.
        HyperCasual.SettingsObject<HyperCasual.Ads.AdManager>.Instance.ShowRewardBasedVideoWithKey("extend_life", (obj) =>
        {
            ShowReward = true;
            success();
            Debug.Log("Abc1222222222222222222");

        }, (error) =>
        {
            failure();
            Debug.Log("Abc133333333333333333333");
        });
    }

    public void ShowRewardBeforeSpineRoulette(System.Action success, System.Action failure)
    {
        HyperCasual.SettingsObject<HyperCasual.Ads.AdManager>.Instance.ShowRewardBasedVideoWithKey("spin_roulette", (obj) =>
        {
            ShowReward = true;
            success();

        }, (error) =>
        {
            failure();
        });
    }

    public void ShowRewardWhenDoubleExp(System.Action success, System.Action failure)
    {
        HyperCasual.SettingsObject<HyperCasual.Ads.AdManager>.Instance.ShowRewardBasedVideoWithKey("double_exp", (obj) =>
        {
            ShowReward = true;
            success();

        }, (error) =>
        {
            failure();
        });
    }
}
