/*
 * Stands in for a real ad source: it is always ready, and Show raises CloseEvent with Finished at
 * once, inside the call.
 */
using System;
using static AdvertisementManager;

//虚拟广告
public class DummyProvider : IAdProvider
{
    public event Action<AdsResult> CloseEvent;

    public bool IsReady
    {
        get
        {
            return true;
        }
    }

    public void Show(string adSceneID,AdsType adsType)
    {
        CloseEvent(AdsResult.Finished);
    }

    public bool IsRewardVideoAvailable(string adGroupID)
    {
        return true;
    }
}
