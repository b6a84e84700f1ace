/*
 * Shows the level-complete screen. It opens the game_win ad on creation, then a native ad once the
 * view is built, and offers the next level or a return home. Both buttons close the native ad
 * before raising their event.
 */
using FairyGUI;
using UnityEngine;
/**
 * 成功界面
 */
public class SuccessUI : BaseSprite
{
    public SuccessUI()
    {
        ADManager.Instance.OpenAd("game_win");
        createUIAsync("Main", "SuccessUI", uiComplete, false, E_CreateSprite_Type.Sprite, true);
    }

    void uiComplete(System.Object _data)
    {
        // Only the native ad layout arguments change with the language.
        if (SetLanguage.Instance.Language)
        {
            Debug.Log("英文的原生广告");
            ADManager.Instance.NativeADAdapter("yuans", 511, 495, 70, 233, 640, 1136);
        }
        else
        {
            ADManager.Instance.NativeADAdapter("yuans", 584, 333, 30, 296, 640, 1136);
        }
        mainView.GetChild("nextBtn").onClick.Add(onNextLevel);
        mainView.GetChild("backHome").onClick.Add(onBackHome);
    }
    private void onBackHome(EventContext context)
    {
        ADManager.Instance.CloseAd("yuans");
        SaveBallAudio.Instance.PlayAudioBut();
        EventManager.GetInstance.DispatchEvent("ShowMain",true);
    }
    private void onNextLevel(EventContext context)
    {
        ADManager.Instance.CloseAd("yuans");
        SaveBallAudio.Instance.PlayAudioBut();
        EventManager.GetInstance.DispatchEvent("NextLevel", null);
    }
}
