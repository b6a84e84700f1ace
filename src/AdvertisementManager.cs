/*
 * Sends ad requests to the current provider in a list and passes each result to a single pending
 * callback. Show checks the callback, the network and the provider's readiness, then stores the
 * callback and asks the provider to show the ad. When the provider raises CloseEvent, the callback
 * runs once, is cleared, and the list moves on to the next provider.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdvertisementManager
{
    public enum AdProviderType
    {
        YoMob,
    }

    public bool enableDebug = false;

    private List<IAdProvider> providerList;
    private IAdProvider currentProvider;
    private int currentProviderIndex;

    /// <summary>
    /// Holds the caller's callback from Show until CloseEvent delivers a result. It is cleared
    /// after one call, so a later close event does not reach an old caller.
    /// </summary>
    private Action<AdsResult> callback;

    public static AdvertisementManager Instance
    {
        get
        {
            return Nested.instance;
        }
    }

    public bool IsReady
    {
        get
        {
            return currentProvider.IsReady;
        }
    }

    public AdProviderType CurrentProviderType
    {
        get
        {
            return ((AdProviderType)currentProviderIndex);
        }
    }

    private AdvertisementManager()
    {
        providerList = new List<IAdProvider> {
              new DummyProvider(),
        };

        // Only the first provider's close event is hooked up, which covers the single provider in
        // the list.
        providerList[0].CloseEvent += OnCloseEvent;

        currentProviderIndex = 0;
        currentProvider = providerList[currentProviderIndex];

        if (enableDebug)
        {
            Debug.LogFormat("Current provider {0}", CurrentProviderType);
        }
    }

    void OnCloseEvent(AdsResult result)
    {
        if (callback != null)
        {
            Action<AdsResult> pending = callback;
            callback = null;
            pending(result);
        }

        // The list moves on after every close, whether the ad succeeded or failed. With one
        // provider, (0 + 1) % 1 gives 0, so the current provider stays the same.
        ChooseNextProvider();
    }

    void ChooseNextProvider()
    {
        currentProviderIndex = (currentProviderIndex + 1) % providerList.Count;
        currentProvider = providerList[currentProviderIndex];

        if (enableDebug)
        {
            Debug.LogFormat("Current provider {0}", CurrentProviderType);
        }
    }

    public bool IsRewardVideoAvailable(string adGroupID)
    {
        return currentProvider.IsRewardVideoAvailable(adGroupID);
    }

    public void Show(string adSceneID, AdsType adType, Action<AdsResult> callback)
    {
        if (callback == null)
        {
            Debug.LogError("callback is null");
            return;
        }

        // Failures found before showing call the callback at once and never store it.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            callback(AdsResult.NetworkNotReachable);
            return;
        }

        if (!currentProvider.IsReady)
        {
            callback(AdsResult.NotReady);
            return;
        }

        // The callback is stored before Show because a provider may raise CloseEvent inside Show
        // itself, as DummyProvider does. If it were stored afterward, that result would be lost.
        this.callback = callback;
       currentProvider.Show(adSceneID,adType);
    }


    private class Nested
    {
        /// <summary>
        /// The nested class delays building the instance until Instance is first read, and the
        /// language's static initializer makes that creation happen only once.
        /// </summary>
        internal static readonly AdvertisementManager instance = new AdvertisementManager();
    }
}
