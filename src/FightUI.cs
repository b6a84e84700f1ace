/*
 * In-level progress bar: it shows the current and next level numbers, this scene's saved best
 * percentage as the maxPer marker, and a nowPer marker driven by GamePer events. When progress
 * reaches 100 it stops listening, and after 1.5 seconds it saves 100 as the scene's best and
 * dispatches ShowSuccess. Controller c1 switches to state 1 once Level is at or above maxLevel.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 战斗UI
/// </summary>
public class FightUI : BaseSprite
{
    private int per = 0;
    /// <summary>
    /// 最大关卡
    /// </summary>
    public static int maxLevel = 100;
    public FightUI()
    {
        Debug.Log("FightUI");
        createUIAsync("Main", "FightUI", uiComplete, false, "Sprite", true);
    }

    private void uiComplete(object _data)
    {
        per = PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "Per", 0);
        if (per == 0)
        {
            mainView.GetChild("bar").asCom.GetChild("maxPer").visible = false;
        }
        else
        {
            mainView.GetChild("bar").asCom.GetChild("maxPer").visible = true;
            // Markers sit at y = 451 - 467 * per / 100 in integer math, so 0% is at 451, 50% at
            // 451 - 233 = 218, and 100% at -16.
            mainView.GetChild("bar").asCom.GetChild("maxPer").y = 451 - 467 * per / 100;
            mainView.GetChild("bar").asCom.GetChild("maxPer").asCom.GetChild("txt").text = per + "%";
        }

        mainView.GetChild("bar").asCom.GetChild("nowPer").y = 451;
        mainView.GetChild("bar").asCom.GetChild("nowPer").asCom.GetChild("txt").text = "0%";
        EventManager.GetInstance.AddEventListener("GamePer", updatePer);
        EventManager.GetInstance.AddEventListener("showFightAnimation", showAni);
        mainView.GetChild("bar").asCom.GetChild("nowTxt").text = "" + PlayerPrefs.GetInt("Level", 1);
        mainView.GetChild("bar").asCom.GetChild("nextTxt").text = "" + (PlayerPrefs.GetInt("Level", 1) + 1);
        if (PlayerPrefs.GetInt("Level", 1) >= maxLevel)
        {
            mainView.GetChild("bar").asCom.GetController("c1").selectedIndex = 1;
        }
        else
        {
            mainView.GetChild("bar").asCom.GetController("c1").selectedIndex = 0;
        }
    }

    void showAni(object _data)
    {
        mainView.GetTransition("t0").Play();
    }

    private void updatePer(object _data)
    {
        if (per == 0)
        {
            mainView.GetChild("bar").asCom.GetChild("maxPer").visible = false;
        }
        // Values from 0 to 100 move the marker and tween the bar; exactly 100 is also handled by
        // the block below.
        if ((int)_data >= 0 && (int)_data <= 100)
        {
            mainView.GetChild("bar").asCom.GetChild("nowPer").asCom.GetChild("txt").text = _data + "%";
            mainView.GetChild("bar").asCom.GetChild("nowPer").y = 451 - 467 * (int)_data / 100;
            mainView.GetChild("bar").asCom.GetChild("now").asProgress.TweenValue((int)_data, 0.1f);
        }
        if ((int)_data >= 100)
        {
            mainView.GetChild("bar").asCom.GetChild("nowPer").asCom.GetChild("txt").text = "100%";
            mainView.GetChild("bar").asCom.GetChild("nowPer").y = -16;
            // Schedules showSuccess once after 1.5 s; the listener is removed at once, so later
            // GamePer events are no longer handled here.
            Timers.inst.Add(1.5f, 1, showSuccess);
            EventManager.GetInstance.RemoveEventListener("GamePer", updatePer);
            mainView.GetChild("bar").asCom.GetChild("now").asProgress.value = 100;

        }
    }

    private void showSuccess(object param)
    {
        // The best percentage is written here only as 100, on success; partial progress is not
        // saved by this class.
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Per", 100);
        EventManager.GetInstance.DispatchEvent("ShowSuccess", null);
    }

    public override void dispose()
    {
        EventManager.GetInstance.RemoveEventListener("GamePer", updatePer);
        EventManager.GetInstance.RemoveEventListener("showFightAnimation", showAni);
        base.dispose();
    }
}
