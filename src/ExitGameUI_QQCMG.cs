/*
 * Exit dialog of the QQCMG game, for devices without their own: leave the game or go on playing.
 */
using FairyGUI;
using UnityEngine;

public class ExitGameUI_QQCMG : BaseSprite
{
    public ExitGameUI_QQCMG()
    {
        createUIAsync("MainView_QQCMG", "ExitGameUI", uiComplete, false, "Guide");
    }

    void uiComplete(System.Object _data)
    {
        mainView.GetChild("exitBtn").onClick.Add(exitGame);
        mainView.GetChild("cancelBtn").onClick.Add(dispose);
    }

    void exitGame()
    {
        Debug.Log("退出游戏");
        AndroidManager.ApplicationExit();
    }
}
