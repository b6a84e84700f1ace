/*
 * Wraps the EasyMobile Advertising API to show banner, interstitial and rewarded video ads from
 * one settings object. Init starts the EasyMobile runtime once and calls InitAdUnits, which builds
 * the three containers, subscribes to completion events, preloads the two full-screen formats and
 * can show the banner. Each Show request passes a chain of gates: the format is enabled, no
 * blocking product is owned, the key's Condition allows it, the units exist, and for full-screen
 * ads one is ready. The first gate that fails is reported as an Error through onFailure; otherwise
 * the key and callbacks are stored in fields. Completion handlers update the container flags and
 * then queue the callback work on MainThreadActionContainer. They clear the stored callbacks and,
 * for full-screen ads, schedule a reload after intervalToRerequest.
 */
using System;
using System.Collections.Generic;
using EasyMobile;
using HyperCasual.Conditions;
using HyperCasual.Core;
using HyperCasual.Store.Purchase;
using HyperCasual.User;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

namespace HyperCasual.Ads
{
	public class AdManager : SettingsObject<AdManager>, IInitializable
	{
		/// <summary>
		/// Null until InitAdUnits runs, so HideBanner and DestroyBanner need Init first.
		/// </summary>
		[NonSerialized]
		private BannerAdContainer banner;
		[NonSerialized]
		private string bannerKey;
		/// <summary>
		/// Set by _ShowBanner and cleared by the banner loaded and failed handlers after one of the
		/// pair has run; a later request overwrites a pending pair.
		/// </summary>
		[NonSerialized]
		private Action onSuccessBanner;
		[NonSerialized]
		private Action<Error> onFailureBanner;
		private const string DefaultBannerAdKey = "default_banner";
		[NonSerialized]
		private InterstitialAdContainer interstitial;
		[NonSerialized]
		private string interstitialKey;
		[NonSerialized]
		private Action onSuccessInterstitial;
		/// <summary>
		/// Reset when an interstitial is shown and set by the first click, so repeat clicks in one
		/// showing change nothing.
		/// </summary>
		[NonSerialized]
		private bool isInterstitialClicked;
		private const string DefaultInterstitialAdKey = "default_interstitial";
		[NonSerialized]
		private RewardedVideoAdContainer rewardBasedVideo;
		[NonSerialized]
		private string rewardKey;
		[NonSerialized]
		private Action<AdReward> onSuccessRewardBasedVideo;
		[NonSerialized]
		private Action<Error> onFailureRewardBasedVideo;
		/// <summary>
		/// Set by the RewardedAdCompleted handler; whether it is non-null when the video closes
		/// decides between reward and SkippedByUser.
		/// </summary>
		[NonSerialized]
		private AdReward reward;
		[NonSerialized]
		private bool isRewardBasedVideoClicked;
		private const string DefaultRewardBasedVideoAdKey = "default_reward";
		[Header("Debug")]
		[SerializeField]
		private bool showsDebugLog;
		[SerializeField]
		private AdMode modeInDevelopmentBuild;
		/// <summary>
		/// Snapshot of UserDataManager's total game count, taken when an interstitial is dismissed.
		/// </summary>
		[NonSerialized]
		private int totalGamesOnLastInterstitial;
		[SerializeField]
		private bool isAvailable = true;
		/// <summary>
		/// Delay before a full-screen ad is loaded again after it fails or closes; 0.1 seconds by
		/// default.
		/// </summary>
		[SerializeField]
		private UnityTimeSpan intervalToRerequest = UnityTimeSpan.CreateFromTotalSeconds(0.1f);
		[SerializeField]
		private bool setsDefaultConditions = true;
		[Header("Banner")]
		[SerializeField]
		private bool useBanner = true;
		/// <summary>
		/// When non-empty and PurchaseManager reports the product owned, banner requests fail with
		/// SkippedByProduct. The interstitial and rewarded fields below work the same way.
		/// </summary>
		[SerializeField]
		private string unityProductIdForStopLoadingBanner = string.Empty;
		[SerializeField]
		private bool showsBannerOnOpen = true;
		[SerializeField]
		private BannerAdPosition bannerPosition = BannerAdPosition.Bottom;
		[Header("Interstitial")]
		[SerializeField]
		private bool useInterstitial = true;
		[SerializeField]
		private string unityProductIdForStopLoadingInterstitial = string.Empty;
		[Header("Reward Based Video")]
		[SerializeField]
		private bool useRewardBasedVideo = true;
		[SerializeField]
		private string unityProductIdForStopLoadingRewardBasedVideo = string.Empty;
		[NonSerialized]
		private Dictionary<string, Condition> conditionsToShow = new Dictionary<string, Condition>();
		[NonSerialized]
		private DateTime datetimeOnLastInterstitial = DateTime.MinValue;
		[NonSerialized]
		private DateTime datetimeOnLastRewardSuccess = DateTime.MinValue;
		public bool IsAvailable
		{
			get
			{
				return isAvailable;
			}
		}
		public bool IsBannerShown
		{
			get
			{
				return banner != null && banner.IsShown;
			}
		}
		public bool IsInitedAds { get; private set; }
		
		/// <summary>
		/// An empty key or a key with no Condition always passes. For example, "default_banner" has
		/// no default entry, so only a caller-set Condition can block it.
		/// </summary>
		public bool ShouldShowAd(string key)
		{
			return string.IsNullOrEmpty(key) || !conditionsToShow.ContainsKey(key) || conditionsToShow[key].IsSatisfied();
		}
		public void SetConditionToShow(string key, Condition condition)
		{
			SetConditionToShow(key, condition, false);
		}
		/// <summary>
		/// A null condition or an empty key is ignored. A repeated key replaces the earlier
		/// Condition.
		/// </summary>
		private void SetConditionToShow(string key, Condition condition, bool isInternal)
		{
			if (condition == null)
			{
				return;
			}
			if (string.IsNullOrEmpty(key))
			{
				return;
			}
			conditionsToShow[key] = condition;
		}
		public TimeSpan GetTimeSpanFromLastInterstitial()
		{
			return DateTime.Now - datetimeOnLastInterstitial;
		}
		public int GetTotalGamesOnLastInterstitial()
		{
			return totalGamesOnLastInterstitial;
		}
		public TimeSpan GetTimeSpanFromLastRewardSuccess()
		{
			return DateTime.Now - datetimeOnLastRewardSuccess;
		}
		/// <summary>
		/// Runs once; later calls return at once. IsInitedAds turns true once InitAdUnits has made
		/// the ad units.
		/// </summary>
		public void Init()
		{
			if (IsInitialized)
			{
				return;
			}
			// The flag is set before any work, so if a later step throws, Init will not run again.
			IsInitialized = true;
			IsInitedAds = false;
			if (!RuntimeManager.IsInitialized())
			{
				RuntimeManager.Init();
			}
			InitAdUnits();
			// Runs after the ad units exist. It installs the factory Condition for
			// "default_interstitial" and replaces any Condition a caller set for that key before
			// Init.
			if (setsDefaultConditions)
			{
				SetDefaultConditions();
			}
		}
		private void SetDefaultConditions()
		{
			SetConditionToShow("default_interstitial", DefaultConditionFactory.CreateDefaultConditionToShowInterstitalAds(), true);
		}
		public void InitMoPub()
		{
			NativeAdConfig.Set();
		}
		/// <summary>
		/// Logs only when showsDebugLog is on and the build is a development build or the editor.
		/// </summary>
		private void ShowLog(string message)
		{
			if (!showsDebugLog)
			{
				return;
			}
			if (!Debug.isDebugBuild && !Application.isEditor)
			{
				return;
			}
			Debug.Log(message);
		}
		/// <summary>
		/// Each call creates fresh containers and subscribes the listeners again.
		/// </summary>
		public void InitAdUnits()
		{
            Debug.Log("Init Ads");
			banner = new BannerAdContainer();
			interstitial = new InterstitialAdContainer();
			rewardBasedVideo = new RewardedVideoAdContainer();
			banner.Init();
			interstitial.Init();
			rewardBasedVideo.Init();
			AddAdsListeners();
			// Set before the banner request because _ShowBanner rejects with NotInitedYet while
			// this is false.
			IsInitedAds = true;
			interstitial.Load();
			rewardBasedVideo.Load();
			if (showsBannerOnOpen)
			{
				ShowBanner();
			}
		}
		
		private void AddAdsListeners()
		{
			// Both rewarded events end in OnRewardedVideoClosed. Completion builds an AdReward
			// with amount 1 first, so the close handler reports success; a skip leaves reward
			// null, so it reports SkippedByUser.
			Advertising.InterstitialAdCompleted += () => OnInterstitialDismissed(this, EventArgs.Empty);
			Advertising.RewardedAdCompleted += () =>
			{
				reward = new AdReward(rewardKey, 1f);
				OnRewardedVideoClosed(this, EventArgs.Empty);
			};
			Advertising.RewardedAdSkipped += () => OnRewardedVideoClosed(this, EventArgs.Empty);
		}
		public void ShowBanner(Action onSuccess = null, Action<Error> onFailure = null)
		{
			_ShowBanner("default_banner", bannerPosition, onSuccess, onFailure);
		}
		public void ShowBanner(BannerAdPosition position, Action onSuccess = null, Action<Error> onFailure = null)
		{
			_ShowBanner("default_banner", position, onSuccess, onFailure);
		}
		/// <summary>
		/// Banners have no readiness gate. Passing the gates stores the callbacks and position, and
		/// the container's Load asks EasyMobile to show the banner at once.
		/// </summary>
		private void _ShowBanner(string key, BannerAdPosition position, Action onSuccess, Action<Error> onFailure)
		{
			if (!isAvailable || !useBanner)
			{
				if (onFailure != null)
				{
					onFailure(Error.NotAvailable);
				}
				return;
			}
			if (!string.IsNullOrEmpty(unityProductIdForStopLoadingBanner) && PurchaseManager.Instance.HasProduct(unityProductIdForStopLoadingBanner))
			{
				if (onFailure != null)
				{
					onFailure(Error.SkippedByProduct);
				}
				return;
			}
			if (!IsInitedAds)
			{
				if (onFailure != null)
				{
					onFailure(Error.NotInitedYet);
				}
				return;
			}
			if (!ShouldShowAd(key))
			{
				if (onFailure != null)
				{
					onFailure(Error.SkippedByConditionToShow);
				}
				return;
			}
			bannerKey = key;
			onSuccessBanner = onSuccess;
			onFailureBanner = onFailure;
			// The position is remembered, so a later ShowBanner without a position reuses the last
			// one.
			bannerPosition = position;
			banner.Load(bannerPosition);
		}
		public void HideBanner()
		{
			banner.Hide();
		}
		public void DestroyBanner()
		{
			banner.Destroy();
		}
		/// <summary>
		/// Callbacks run on the main thread, and both are cleared so that only one of them fires
		/// per request.
		/// </summary>
		private void OnBannerLoaded(object sender, EventArgs args)
		{
			ShowLog("OnBannerLoaded: ");
			banner.IsLoaded = true;
			banner.IsShown = true;
			MainThreadActionContainer.Instance.AddActionOnUpdate(delegate
				{
					if (onSuccessBanner != null)
					{
						onSuccessBanner();
					}
					onSuccessBanner = null;
					onFailureBanner = null;
				});
		}
		private void OnBannerFailed(object sender, EventArgs args)
		{
			ShowLog("OnBannerFailed");
			banner.Destroy();
			MainThreadActionContainer.Instance.AddActionOnUpdate(delegate
				{
					if (onFailureBanner != null)
					{
						onFailureBanner(Error.FailedToLoad);
					}
					onSuccessBanner = null;
					onFailureBanner = null;
				});
		}
		private void OnBannerClicked(object sender, EventArgs args)
		{
			ShowLog("OnBannerClicked: ");
		}
		private void OnBannerExpanded(object sender, EventArgs args)
		{
			ShowLog("OnBannerExpanded: ");
		}
		private void OnBannerCollapsed(object sender, EventArgs args)
		{
			ShowLog("OnBannerCollapsed: ");
		}
		/// <summary>
		/// True if OnInterstitialLoaded has set the flag or EasyMobile reports an interstitial
		/// ready.
		/// </summary>
		public bool IsInterstitialLoaded()
		{
			return interstitial != null && (interstitial.IsLoaded || Advertising.IsInterstitialAdReady());
		}
		public void ShowInterstitial(Action onSuccess = null, Action<Error> onFailure = null)
		{
			_ShowInterstitial("default_interstitial", onSuccess, onFailure);
		}
		/// <summary>
		/// Unlike the banner path, the Condition is checked before init state. No failure callback
		/// is stored, so once the ad is shown only onSuccess can run.
		/// </summary>
		private void _ShowInterstitial(string key, Action onSuccess, Action<Error> onFailure)
		{
			if (!isAvailable || !useInterstitial)
			{
				if (onFailure != null)
				{
					onFailure(Error.NotAvailable);
				}
				return;
			}
			if (!string.IsNullOrEmpty(unityProductIdForStopLoadingInterstitial) && PurchaseManager.Instance.HasProduct(unityProductIdForStopLoadingInterstitial))
			{
				if (onFailure != null)
				{
					onFailure(Error.SkippedByProduct);
				}
				return;
			}
			if (!ShouldShowAd(key))
			{
				if (onFailure != null)
				{
					onFailure(Error.SkippedByConditionToShow);
				}
				return;
			}
			if (!IsInitedAds)
			{
				if (onFailure != null)
				{
					onFailure(Error.NotInitedYet);
				}
				return;
			}
			if (!IsInterstitialLoaded())
			{
				if (onFailure != null)
				{
					// A missing ad is reported as NotInternetReachable when the device has no
					// network, and as NotLoadedYet otherwise.
					if (Application.internetReachability == NetworkReachability.NotReachable)
					{
						onFailure(Error.NotInternetReachable);
					}
					else
					{
						onFailure(Error.NotLoadedYet);
					}
				}
				return;
			}
			interstitialKey = key;
			onSuccessInterstitial = onSuccess;
			interstitial.Show();
		}
		private void OnInterstitialLoaded(object sender, EventArgs args)
		{
			ShowLog("OnInterstitialLoaded");
			interstitial.IsLoaded = true;
		}
		private void OnInterstitialFailed(object sender, EventArgs args)
		{
			ShowLog("OnInterstitialFailed: ");
			interstitial.IsLoaded = false;
			// The retry is first queued on the main thread and then delayed by intervalToRerequest
			// before loading again.
			MainThreadActionContainer.Instance.AddActionOnUpdate(delegate
				{
					SingletonMonoBehaviour<ApplicationStatusDetector>.Instance.DoAfterSeconds(intervalToRerequest.ToTotalSeconds(), delegate
						{
							interstitial.Load();
						});
				});
		}
		
		private void OnInterstitialShown(object sender, EventArgs args)
		{
			ShowLog("OnInterstitialShown: ");
			interstitial.IsShown = true;
			isInterstitialClicked = false;
		}
		private void OnInterstitialClicked(string adUnitId)
		{
			ShowLog("OnInterstitialClicked: " + adUnitId);
			MainThreadActionContainer.Instance.AddActionOnUpdate(delegate
				{
					if (isInterstitialClicked)
					{
						return;
					}
					isInterstitialClicked = true;
				});
		}
		/// <summary>
		/// The flags are cleared at once. On the main thread, the time and game count are recorded
		/// before onSuccess runs, so the callback sees GetTimeSpanFromLastInterstitial near zero; a
		/// reload is then scheduled.
		/// </summary>
		private void OnInterstitialDismissed(object sender, EventArgs args)
		{
			ShowLog("OnInterstitialDismissed: ");
			interstitial.IsShown = false;
			interstitial.IsLoaded = false;
			MainThreadActionContainer.Instance.AddActionOnUpdate(delegate
				{
					datetimeOnLastInterstitial = DateTime.Now;
					totalGamesOnLastInterstitial = UserDataManager.Instance.GetTotalGames();
					if (onSuccessInterstitial != null)
					{
						onSuccessInterstitial();
					}
					onSuccessInterstitial = null;
					SingletonMonoBehaviour<ApplicationStatusDetector>.Instance.DoAfterSeconds(intervalToRerequest.ToTotalSeconds(), delegate
						{
							interstitial.Load();
						});
				});
		}
		private void OnInterstitialExpired(string adUnitId)
		{
			ShowLog("OnInterstitialExpired: " + adUnitId);
			interstitial.IsLoaded = false;
		}
		/// <summary>
		/// Unlike IsInterstitialLoaded, this ignores the container's IsLoaded flag and trusts only
		/// EasyMobile's readiness.
		/// </summary>
		public bool IsRewardBasedVideoLoaded()
		{
            return rewardBasedVideo != null && Advertising.IsRewardedAdReady();
		}
		public void ShowRewardBasedVideo(Action<AdReward> onSuccess = null, Action<Error> onFailure = null)
		{
			_ShowRewardBasedVideo("default_reward", onSuccess, onFailure);
		}
		private void _ShowRewardBasedVideo(string key, Action<AdReward> onSuccess, Action<Error> onFailure)
		{
			if (!isAvailable || !useRewardBasedVideo)
			{
				if (onFailure != null)
				{
					onFailure(Error.NotAvailable);
				}
				return;
			}
			if (!string.IsNullOrEmpty(unityProductIdForStopLoadingRewardBasedVideo) && PurchaseManager.Instance.HasProduct(unityProductIdForStopLoadingRewardBasedVideo))
			{
				if (onFailure != null)
				{
					onFailure(Error.SkippedByProduct);
				}
				return;
			}
			if (!ShouldShowAd(key))
			{
				if (onFailure != null)
				{
					onFailure(Error.SkippedByConditionToShow);
				}
				return;
			}
			if (!IsInitedAds)
			{
				if (onFailure != null)
				{
					onFailure(Error.NotInitedYet);
				}
				return;
			}
			if (!IsRewardBasedVideoLoaded())
			{
				if (onFailure != null)
				{
					if (Application.internetReachability == NetworkReachability.NotReachable)
					{
						onFailure(Error.NotInternetReachable);
					}
					else
					{
						onFailure(Error.NotLoadedYet);
					}
				}
				return;
			}
			// The key becomes the Label of the AdReward passed to onSuccess.
			rewardKey = key;
			onSuccessRewardBasedVideo = onSuccess;
			onFailureRewardBasedVideo = onFailure;
			rewardBasedVideo.Show();
		}
        
		private void OnRewardedVideoLoaded(object sender, EventArgs args)
		{
			ShowLog("OnRewardedVideoLoaded: ");
            rewardBasedVideo.IsLoaded = true;
		}
		private void OnRewardedVideoFailed(object sender, EventArgs args)
		{
			ShowLog("OnRewardedVideoFailed: ");
			rewardBasedVideo.IsLoaded = false;
			MainThreadActionContainer.Instance.AddActionOnUpdate(delegate
				{
					SingletonMonoBehaviour<ApplicationStatusDetector>.Instance.DoAfterSeconds(intervalToRerequest.ToTotalSeconds(), delegate
						{
							rewardBasedVideo.Load();
						});
				});
		}
		
		private void OnRewardedVideoShown(object sender, EventArgs args)
		{
			ShowLog("OnRewardedVideoShown: ");
		}
		private void OnRewardedVideoClicked(string adUnitId)
		{
			ShowLog("OnRewardedVideoClicked: " + adUnitId);
			MainThreadActionContainer.Instance.AddActionOnUpdate(delegate
				{
					if (isRewardBasedVideoClicked)
					{
						return;
					}
					isRewardBasedVideoClicked = true;
				});
		}
		private void OnRewardedVideoFailedToPlay(string adUnitId, string error)
		{
			ShowLog(string.Concat(new string[]
			{
				"OnRewardedVideoFailedToPlay: ",
				adUnitId,
				" error: ",
				error
			}));
		}
		
		/// <summary>
		/// Worked case: a completed "default_reward" video gives reward ("default_reward", 1), so
		/// onSuccess gets it and the success time is stamped. A skip gives reward null and
		/// SkippedByUser. With no success callback the reward is discarded and the time is left
		/// unchanged.
		/// </summary>
		private void OnRewardedVideoClosed(object sender, EventArgs args)
		{
			ShowLog("OnRewardedVideoClosed: ");
			rewardBasedVideo.IsShown = false;
			rewardBasedVideo.IsLoaded = false;
			MainThreadActionContainer.Instance.AddActionOnUpdate(delegate
				{
					if (reward != null)
					{
						if (onSuccessRewardBasedVideo != null)
						{
							datetimeOnLastRewardSuccess = DateTime.Now;
							onSuccessRewardBasedVideo(reward);
						}
						reward = null;
					}
					else
					{
						if (onFailureRewardBasedVideo != null)
						{
							onFailureRewardBasedVideo(Error.SkippedByUser);
						}
					}
					onSuccessRewardBasedVideo = null;
					onFailureRewardBasedVideo = null;
					SingletonMonoBehaviour<ApplicationStatusDetector>.Instance.DoAfterSeconds(intervalToRerequest.ToTotalSeconds(), delegate
						{
							rewardBasedVideo.Load();
						});
				});
		}
		private void OnRewardedVideoLeavingApplication(object sender, EventArgs eventArgs)
		{
			ShowLog("OnRewardedVideoLeavingApplication");
		}
		private void OnRewardedVideoExpired(string adUnitId)
		{
			ShowLog("OnRewardedVideoExpired: " + adUnitId);
			rewardBasedVideo.IsShown = false;
			rewardBasedVideo.IsLoaded = false;
		}
		
		/// <summary>
		/// The key selects which Condition in conditionsToShow gates this banner.
		/// </summary>
		public void ShowBannerWithKey(string key, Action onSuccess, Action<Error> onFailure)
		{
			_ShowBanner(key, bannerPosition, onSuccess, onFailure);
		}
		public void ShowBannerWithKey(string key, BannerAdPosition position, Action onSuccess, Action<Error> onFailure)
		{
			_ShowBanner(key, position, onSuccess, onFailure);
		}
		public void ShowInterstitialWithKey(string key, Action onSuccess, Action<Error> onFailure)
		{
			_ShowInterstitial(key, onSuccess, onFailure);
		}
		public void ShowRewardBasedVideoWithKey(string key, Action<AdReward> onSuccess, Action<Error> onFailure)
		{
            Debug.Log("Abc2");
            _ShowRewardBasedVideo(key, onSuccess, onFailure);
		}
		/// <summary>
		/// Checks the manager passed in, not this instance; true when at least one ad format is
		/// enabled.
		/// </summary>
		public bool IsValid(AdManager manager)
		{
			return manager.useBanner || manager.useInterstitial || manager.useRewardBasedVideo;
		}
		/// <summary>
		/// Requests the banner again at the stored position with the pending callbacks, but only
		/// while one is shown.
		/// </summary>
		private void OnDeviceOrientationChanged(DeviceOrientation orientation)
		{
			if (IsBannerShown)
			{
				_ShowBanner("default_banner", bannerPosition, onSuccessBanner, onFailureBanner);
			}
		}
		
		public class AdReward
		{
			public AdReward(string label, float amount)
			{
				Label = label;
				Amount = amount;
			}
			public string Label { get; private set; }
			public float Amount { get; private set; }
		}
		/// <summary>
		/// IsShown and IsLoaded are plain flags written mostly by AdManager's event handlers; the
		/// containers only forward calls to EasyMobile.
		/// </summary>
		private abstract class AdContainer
		{
			public bool IsShown;
			public bool IsLoaded;
			public abstract void Init();
			public abstract void Load();
			public abstract void Show();
		}
		/// <summary>
		/// Load stores the position and shows the banner through EasyMobile, then marks it not
		/// loaded until OnBannerLoaded sets the flag. Destroy acts only when IsLoaded is true.
		/// </summary>
		private class BannerAdContainer : AdContainer
		{
			public BannerAdPosition Position { get; private set; }
			public override void Init()
			{
				if (!RuntimeManager.IsInitialized())
				{
					RuntimeManager.Init();
				}
			}
			public void Load(BannerAdPosition position)
			{
				Position = position;
				Load();
			}
			public override void Load()
			{
                Advertising.ShowBannerAd(Position, BannerAdSize.Banner);
				IsLoaded = false;
			}
			public override void Show()
			{
                Advertising.ShowBannerAd(Position, BannerAdSize.Banner);

				if (IsLoaded)
				{
					IsShown = true;
				}
			}
			public void Hide()
			{
                Advertising.HideBannerAd();
				IsShown = false;
			}
			public void Destroy()
			{
				if (IsLoaded)
				{
                    Advertising.DestroyBannerAd();
					IsLoaded = false;
					IsShown = false;
				}
			}
		}
		private class InterstitialAdContainer : AdContainer
		{
			public override void Init()
			{
				if (!RuntimeManager.IsInitialized())
				{
					RuntimeManager.Init();
				}
			}
			public override void Load()
			{
                Advertising.LoadInterstitialAd();
			}

			public override void Show()
			{
                Advertising.ShowInterstitialAd();
			}
		}
		private class RewardedVideoAdContainer : AdContainer
		{
			public override void Init()
			{
				if (!RuntimeManager.IsInitialized())
				{
					RuntimeManager.Init();
				}
			}
			public override void Load()
			{
                Advertising.LoadRewardedAd();
			}

			public override void Show()
			{
                Advertising.ShowRewardedAd();
			}
		}
		private enum AdMode
		{
			Demo,
			SameAsRelease
		}
		/// <summary>
		/// Reasons passed to onFailure callbacks; each Show path reports the first gate that fails.
		/// </summary>
		public enum Error
		{
			NotAvailable,
			NotDecidedConsent,
			NotInternetReachable,
			NotInitedYet,
			FailedToLoad,
			NotLoadedYet,
			SkippedByUser,
			SkippedByProduct,
			SkippedByConditionToShow
		}
	}
}
