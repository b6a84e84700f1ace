/*
 * Shows the revive offer after a failed level, with the level number, the completion percent and a
 * countdown. If the player does nothing, the failure result follows on its own. Timers started in
 * uiComplete drive the countdown and the animations. Pressing revive clears them and waits on a
 * rewarded video whose result either revives the player or fails the level.
 */
using FairyGUI;
using UnityEngine;

/**
 * 失败界面
 */
public class ReliveUI : BaseSprite
{
    private int per;
    /// <summary>
    /// Countdown value; setNum shows it and then decrements it, so the label reads 9, 8, 7 on
    /// successive ticks.
    /// </summary>
    private int count = 9;
    public ReliveUI(int per)
    {
        this.per = per;
        createUIAsync("Main", "ReliveUI", uiComplete, false, E_CreateSprite_Type.Sprite, true);
    }
    void uiComplete(System.Object _data)
    {
        mainView.GetChild("reliveBtn").onClick.Add(onReLive);
        mainView.GetChild("resultBtn").onClick.Add(ShowFail);
        mainView.GetChild("circle2").asCom.GetTransition("t0").Play();
        mainView.GetChild("levelTxt").text = "关卡" + PlayerPrefs.GetInt("Level", 1);
        mainView.GetChild("perTxt").text = "已完成" + per + "%";

        // The second ring animation starts at 5, and ShowFail is raised automatically at 10.
        doOnce(5, play2);
        doOnce(10, showOver);
        doLoop(1, setNum);
    }
    private void setNum(object param)
    {
        mainView.GetChild("num").text = "" + count--;
    }
    private void showOver(object param)
    {
        EventManager.GetInstance.DispatchEvent("ShowFail", null);
    }
    private void play2(object param)
    {
        mainView.GetChild("circle1").asCom.GetTransition("t0").Play();
    }
    private void ShowFail(EventContext context)
    {
        SaveBallAudio.Instance.PlayAudioBut();
        EventManager.GetInstance.DispatchEvent("ShowFail", null);
    }
    private void onReLive(EventContext context)
    {
        SaveBallAudio.Instance.PlayAudioBut();
        // Stops the countdown and the automatic ShowFail so that the ad result alone decides the
        // outcome.
        clearAllTime();
        Debug.Log("KKKKKKKKKKKKKKKKKKKKKKKK");
        //开始复活
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_success",getReLive);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_fail", addTime);
        ADManager.Instance.OpenAd("level_fail_mfzs");
    }
    private void addTime(object _data)
    {
        // A failed video ends on the failure screen, the same as letting the countdown run out.
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_success", getReLive);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_fail", addTime);
        EventManager.GetInstance.DispatchEvent("ShowFail", null);
    }
    private void getReLive(object param) {
        EventManager.GetInstance.DispatchEvent("onReLive", null);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_success", getReLive);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_fail", addTime);
        // After reviving, SetSaveModel is raised; this is the same event SaveSkinUI raises after
        // changing the active skin.
        EventManager.GetInstance.DispatchEvent("SetSaveModel", null);
    }
}
