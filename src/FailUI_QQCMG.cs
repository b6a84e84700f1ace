/*
 * Fail screen of the QQCMG game: replay the level or go back to the main menu.
 */
using FairyGUI;
using UnityEngine;

public class FailUI_QQCMG : BaseSprite
{
    public FailUI_QQCMG()
    {
        createUIAsync("MainView_QQCMG", "FailUI", uiComplete);
    }

    void uiComplete(System.Object _data)
    {
        mainView.GetChild("replayBtn").onClick.Add(onReplay);
        mainView.GetChild("backHome").onClick.Add(onBackHome);
    }

    void onReplay()
    {
        SoundManager_QQCMG.PlayBtn();
        EventManager.GetInstance.DispatchEvent("onReplay_QQCMG", null);
    }

    void onBackHome()
    {
        SoundManager_QQCMG.PlayBtn();
        EventManager.GetInstance.DispatchEvent("ShowMain_QQCMG", null);
    }
}
