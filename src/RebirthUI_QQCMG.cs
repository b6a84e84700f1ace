/*
 * Builds the revive prompt and runs its countdown. Once the UI package loads, uiComplete binds the
 * widgets, starts GUpdate on a 0.02-second loop and subscribes to the ad events. GUpdate drains
 * _time1 from 10 seconds, shrinks the ring and ticks the number down once per rounded second, then
 * ends the run through AfterWin(1) when time is up. Pressing revive opens the rewarded ad, and its
 * result event either resumes play with GameContinueAndAddFiveStep or ends it the same way as
 * skipping. A BackMenu event tears the view down and loads the main scene after a short delay.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;



public class RebirthUI_QQCMG : BaseSprite
{

    GComponent btn_nextLevel;
    GComponent btn_home;
    GComponent btn_skin;
    GComponent btn_rebirth;
    GTextField tex_countdown;

    GImage img_rebirthCircle;

    GImage img_love;

    Transition tran;

    int num = 0;

    public int countDown = 10;

    public static bool runFlag;


    float lastnum = 0;
    private float _time1 = 10f;
    /// <summary>
    /// The ad slot name; every ad event this view listens to is this name plus a _ready_ or _video_
    /// suffix.
    /// </summary>
    string[] AdNames = new string[]
        {
            "level_fail_mfzs",
        };

    void IsAdready(object para)
    {
        ADManager.Instance.IsAdReady(AdNames[0]);
    }


    public void initEvent()
    {
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_success", home_mfzs_watch_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_fail", home_mfzs_watch_fail);
    }

    public void removeEvent()
    {
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_success", home_mfzs_watch_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_fail", home_mfzs_watch_fail);
    }

    private void home_mfzs_check_success(object _data)
    {
        Debug.Log("aaaaaaaaaaaaaaahome_mfzs_check_success");
    }

    private void home_mfzs_check_fail(object _data)
    {
        Debug.Log("aaaaaaaaaaaaaaahome_mfzs_check_fail");
    }

    private void home_mfzs_watch_success(object _data)
    {
        Debug.Log("aaaaaaaaaaaaaaahome_mfzs_watch_success");
        GameObject.FindObjectOfType<BallMove>().GameContinueAndAddFiveStep();

    }
    private void home_mfzs_watch_fail(object _data)
    {
        Debug.Log("watchFun4");
        GameObject.FindObjectOfType<BallMove>().AfterWin(1);
    }

    /// <summary>
    /// Unsubscribes itself first so this handler does not run again for later BackMenu events, then
    /// defers the scene load by 0.15 seconds through doOnce.
    /// </summary>
    private void BackMenu(object _data)
    {
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        dispose();
        ADManager.Dispose();
        AndroidManager.FinishLevel("qqcmg", "");
        doOnce(0.15f, loadMenu);
    }
    void loadMenu(object param)
    {
		ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
		ADManager.Instance.OpenAd("game_out");
    }



    public RebirthUI_QQCMG()
    {
        createUIAsync("MainView_QQCMG", "RebirthUI", uiComplete, false, "Sprite", true);
    }
    //---------------------当UI创建完成时调用-------------------
    public void uiComplete(object _data)
    {

        btn_skin = mainView.GetChild("btn_skin").asCom;
        btn_skin.onClick.Add(SkipOnClick);

        btn_rebirth = mainView.GetChild("btn_rebirth").asCom;
        btn_rebirth.onClick.Add(btn_rebirthOnClick);

        tex_countdown = mainView.GetChild("tex_countdown").asTextField;

        img_rebirthCircle = mainView.GetChild("img_rebirthCircle").asImage;

        // Starts as RoundToInt(_time1), which is 10; GUpdate compares against it to detect each
        // drop of one whole rounded second.
        lastnum = Mathf.RoundToInt(10*(1 - (10 - _time1) / 10));
        doLoop(0.02f, GUpdate);
		initEvent();
		EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    /// <summary>
    /// Drops the ad listeners before ending the run, so a late ad result does not also call into
    /// BallMove.
    /// </summary>
    private void SkipOnClick()
    {
        removeEvent();
        SoundManager_QQCMG.PlayBtn();
        GameObject.FindObjectOfType<BallMove>().AfterWin(1);

    }

    private void btn_rebirthOnClick()
    {
        SoundManager_QQCMG.PlayBtn();

        clearAllTime();
        // The outcome comes back through the _video_success or _video_fail listener added in
        // initEvent.
        ADManager.Instance.OpenAd(AdNames[0]);

    }

    public void hide()
    {
        mainView.visible = false;
        removeEvent();
    }

    public void GUpdate(object param)
    {
        GameObject.FindObjectOfType<BallMove>().ismoving = true;
        _time1 -= Time.deltaTime;
        // fillAmount works out to _time1 / 10 minus 0.03, so the ring reads 0.97 at the start and
        // about 0.47 after five seconds.
        img_rebirthCircle.fillAmount = 1 - (10 - _time1) / 10 - 0.03f;
        // Fires when the rounded remaining time falls by exactly one. When _time1 goes from 9.51
        // to 9.49, the rounded value moves from 10 to 9, so the sound plays, countDown drops to 9
        // and lastnum becomes 9. The tenth drop, below 0.5 seconds, brings countDown to 0 and
        // skips.
        if(lastnum - Mathf.RoundToInt(10*(1 - (10 - _time1) / 10)) == 1)
        {
            SoundManager_QQCMG._soundManager.play("Revive");
            GameObject.FindObjectOfType<BallMove>().PingPongBall();
            countDown--;
            tex_countdown.text = countDown.ToString();
            lastnum = Mathf.RoundToInt(10 * (1 - (10 - _time1) / 10));
            if (countDown <= 0)
            {
                SkipOnClick();
            }
        }
        // A second stop on the fill ratio: _time1 / 10 <= 0.01 means 0.1 seconds or less remain.
        if (1 - (10 - _time1) / 10 <= 0.01f)
        {
            SkipOnClick();
            runFlag = false;
        }
    }
}
