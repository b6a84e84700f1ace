// Stand-in for the Android channel SDK (ads and analytics): the device is not here, so no ad is ever ready or opened and events go nowhere.
using System;
using System.Collections.Generic;

namespace Gravity.Platform.Android
{
    public class AdsOpenResult
    {
        public int result;
        public int status;
    }

    public class AdsStatusChanged
    {
        public int status;
    }

    public class RequestAdsAddGameCoinResult
    {
        public int result;
    }

    public class WBServiceProvider
    {
        private static WBServiceProvider instance;

        public static WBServiceProvider Instance
        {
            get { return instance ?? (instance = new WBServiceProvider()); }
        }

        public event Action<AdsStatusChanged> AdsStatusChangeEvent;
        public event Action<RequestAdsAddGameCoinResult> RequestAdsAddGameCoinEvent;
        public event Action<AdsOpenResult> AdsOpenResultEvent;

        public void SendEvent(string eventName, Dictionary<string, string> properties)
        {
        }

        public bool CheckAdIsReady(string adSceneID)
        {
            return false;
        }

        public void OpenAds(string adSceneID)
        {
        }

        public void CloseAds(string adSceneID)
        {
        }
    }
}
