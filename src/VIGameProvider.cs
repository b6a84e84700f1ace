/*
 * Connects ad requests to the platform's shared service provider and turns its events into
 * CloseEvent results. Show checks the scene ID and readiness, marks a rewarded video as pending
 * with state Ask, then opens the ad. An open result moves Ask to Success and sends the reward, or
 * reports Failed. A Closed status tries SendReward again. A coin-request result reports directly.
 * The pending ID and state are shared by these handlers, and resetting them makes each reward fire
 * only once.
 */
using System;
using UnityEngine;
using Gravity.Platform.Android;

// 广告
public class VIGameProvider : IAdProvider
{
	// 广告状态
	enum ADItemStatus {
		ADItemStaus_Loading               = 1,    ///< 广告加载中（广告激活后第1步状态码，用于监测广告加载速度）
		ADItemStaus_LoadUnknow            = 2,    ///< 未知加载状态（广告激活后可能存在的加载其它状态）
		ADItemStaus_LoadSuccess           = 3,    ///< 广告已载入完成（广告激活后第2步状态码）
		ADItemStaus_LoadFail              = 4,    ///< 广告载入失败（用于监测广告失败比）
		ADItemStaus_PreOpening            = 5,    ///< 广告预打开（SDK调起前，广告SDK对数据处理阶段）
		ADItemStaus_Opening               = 6,    ///< 广告正打开（用于监测广告打开成功率，客户端被唤起可能的中间状态）
		ADItemStaus_Opened                = 7,    ///< 广告已打开（用于广告打开后的动作）
		ADItemStaus_Closing               = 8,    ///< 广告正关闭（SDK关闭广告后的数据处理阶段）
		ADItemStaus_Closed                = 9,    ///< 广告关闭（用于跟踪SDK关闭广告后的数据处理）
		/// <summary>
		/// These two open-result codes reuse the values 0 and 1 in the same enum. They are only
		/// compared with AdsOpenResult.result, never with a status.
		/// </summary>
		ADOpenResult_Success              = 0,    ///回调参数ADsOpenReslut的result：0 || 1
		ADOpenResult_Fail                 = 1,
	};

	enum AdsState
	{
		None = -2,
		Ask = -1,
		Success = 0,
		Failed = 1,
		Cancel = 2
	}

	private bool enableDebug = false;

	/// <summary>
	/// A non-empty ID with state Ask means an open result is still awaited. Success means the
	/// reward is ready to send. None means nothing is pending.
	/// </summary>
	private string pendingRewardADSceneID;
	private AdsState pendingRewardADOpenState;

	private WBServiceProvider serviceProvider;

	public event Action<AdsResult> CloseEvent;

	public bool IsReady
	{
		get
		{
			return true;
		}
	}

    public VIGameProvider()
    {
		if (enableDebug)
		{
			Debug.Log("==> VIGameProvider");
		}

		serviceProvider = WBServiceProvider.Instance;

		// Each instance that is built adds its own set of handlers to the shared service.
		serviceProvider.AdsStatusChangeEvent += OnAdsStatusChangeEvent;
		serviceProvider.RequestAdsAddGameCoinEvent += OnRequestAdsAddGameCoinEvent;
		serviceProvider.AdsOpenResultEvent += OnAdsOpenResultEvent;
	}

    public void Show(string adSceneID,AdsType adsType)
    {
		// Failures go out through CloseEvent rather than a return value, so the manager's stored
		// callback still receives them.
		if (string.IsNullOrEmpty(adSceneID))
		{
			CloseEvent(AdsResult.NotReady);
			return;
		}

		bool isReady = serviceProvider.CheckAdIsReady(adSceneID);

		if (enableDebug)
		{
			Debug.LogFormat("serviceProvider.CheckAdIsReady = {0}, {1}", adSceneID, isReady);
		}

		if (!isReady)
		{
			CloseEvent(AdsResult.NotReady);
			return;
		}

		// Only rewarded videos are tracked. Other ad types open without any pending state, so
		// their open results are ignored.
		if (adsType == AdsType.RewardedVideo)
		{
			pendingRewardADOpenState = AdsState.Ask;
			pendingRewardADSceneID = adSceneID;
		}

		serviceProvider.OpenAds(adSceneID);
	}

   //广告
    public void ShowImmediately(string adSceneID,AdsType adsType)
    {
		// Opens the ad with no readiness check and no pending state, so no reward is tracked on
		// this path.
		serviceProvider.OpenAds(adSceneID);
    }

    //关闭广告
    public void CloseImmediately(string adSceneID)
    {
		serviceProvider.CloseAds(adSceneID);
	}

    //广告 id
    public bool IsRewardVideoAvailable(string adSceneID)
    {
		return serviceProvider.CheckAdIsReady(adSceneID);
	}

    void SendReward()
    {
		// Both fields are reset before Finished is raised. A later call then finds state None and
		// does nothing, so one ad gives one reward.
		if (pendingRewardADOpenState == AdsState.Success
            && !string.IsNullOrEmpty(pendingRewardADSceneID))
		{
			pendingRewardADSceneID = string.Empty;
			pendingRewardADOpenState = AdsState.None;

			CloseEvent(AdsResult.Finished);
		}
	}

	void OnAdsOpenResultEvent(AdsOpenResult result)
	{
		if (enableDebug)
		{
			Debug.LogFormat("OnAdsOpenResultEvent result = {0}, status = {1}", result.result, result.status);
		}

		// For example, Show sets Ask for a scene ID, and result 0 turns it into Success, so
		// SendReward raises Finished at once. The later Closed status (9) then calls SendReward
		// with state None, and nothing more happens.
		if (result.result == (int)ADItemStatus.ADOpenResult_Success)
		{
			if (enableDebug)
			{
				Debug.LogFormat("pendingRewardADOpenState = {0}, pendingRewardADSceneID = {1}", pendingRewardADOpenState, pendingRewardADSceneID);
			}

			if (pendingRewardADOpenState == AdsState.Ask
				&& !string.IsNullOrEmpty(pendingRewardADSceneID))
			{
				pendingRewardADOpenState = AdsState.Success;

				SendReward();
			}
		}
		else
		{
			// Any nonzero result while Ask is pending clears the state and reports Failed. Without
			// a pending reward, the result is ignored.
			if (pendingRewardADOpenState == AdsState.Ask
			    && !string.IsNullOrEmpty(pendingRewardADSceneID))
			{
				pendingRewardADSceneID = string.Empty;
				pendingRewardADOpenState = AdsState.None;

				CloseEvent(AdsResult.Failed);
			}
		}
	}

	void OnAdsStatusChangeEvent(AdsStatusChanged result)
	{
		// Only status 9, Closed, has an effect; every other status code is ignored.
		if (result.status == (int)ADItemStatus.ADItemStaus_Closed)
		{
			if (enableDebug)
			{
				Debug.LogFormat("pendingRewardADOpenState = {0}, pendingRewardADSceneID = {1}", pendingRewardADOpenState, pendingRewardADSceneID);
			}

			SendReward();
		}
	}

	void OnRequestAdsAddGameCoinEvent(RequestAdsAddGameCoinResult result)
	{
		// Result 0 reports Finished and any other value reports Failed, whatever the pending
		// reward state is.
		if (result.result == 0)
		{
			CloseEvent(AdsResult.Finished);
		}
		else
		{
			CloseEvent(AdsResult.Failed);
		}
	}
}
