/*
 * Failure screen: on creation it calls SetCancelProp with the current skin index, opens the
 * PlaqueAd ad and loads the "FailUI" component. Once loaded, it shows the native ad "yuans" and
 * wires replay and home to play the button sound and dispatch onReplay or ShowMain(false). dispose
 * closes both ads.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 失败界面
/// </summary>
public class FailUI : BaseSprite
{
    public FailUI()
    {
        SaveDataManager.Instance.SetCancelProp(SaveDataManager.Instance.SaveSkinIndex);
        Debug.Log("失败" + PayManager.PlaqueAd);


        ADManager.Instance.OpenAd(PayManager.PlaqueAd);

        createUIAsync("Main", "FailUI", uiComplete, false, "Sprite", true);
    }

    private void uiComplete(object _data)
    {
        Debug.Log("打开失败界面");
        if (SetLanguage.Instance.Language)
        {
            Debug.Log("英文的原生广告");
            // Only the placement numbers differ between the two language branches; both use the ad
            // name that dispose closes.
            ADManager.Instance.NativeADAdapter("yuans", 511, 495, 70, 233, 640, 1136);
        }
        else
        {
            ADManager.Instance.NativeADAdapter("yuans", 584, 333, 30, 296, 640, 1136);
        }
        mainView.GetChild("replayBtn").onClick.Add(onReplay);
        mainView.GetChild("backHome").onClick.Add(onBackHome);
        Debug.Log(mainView.GetChild("n4").position);
    }

    private void onBackHome(EventContext context)
    {
        SaveBallAudio.Instance.PlayAudioBut();

        EventManager.GetInstance.DispatchEvent("ShowMain", false);

    }

    public override void dispose()
    {
        base.dispose();
        ADManager.Instance.CloseAd("yuans");
        ADManager.Instance.CloseAd(PayManager.PlaqueAd);
    }
    /// <summary>
    /// 再玩一次
    /// </summary>
    /// <param name="context"></param>
    private void onReplay(EventContext context)
    {
        SaveBallAudio.Instance.PlayAudioBut();

        EventManager.GetInstance.DispatchEvent("onReplay", null);

    }
}
