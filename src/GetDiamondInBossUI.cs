/*
 * Shows the reward popup at the end of a boss level. It displays the diamonds collected there and
 * offers to double them by watching an ad, or to take them once. Opening it stops the HUD
 * countdown and checks ad readiness, and the readiness events show or hide the double button.
 * Either choice goes through PlayTranComplete, which adds the tally times 1 or 2 to the saved
 * total and flies twelve diamond images to the HUD counter one after another. After a delay of 3,
 * the popup disposes itself and hands off to BallMove's win flow.
 */
using FairyGUI;

using UnityEngine;
using UnityEngine.SceneManagement;

public class GetDiamondInBossUI : BaseSprite
{
    private GComponent btn_doubleRecieve;
    private GComponent btn_noThanks;
    private GTextField tex_diamondNum;

    private Transition trans;

    /// <summary>
    /// Length of each diamond tween. It equals doOnceDelay, so each image starts as the previous
    /// one lands.
    /// </summary>
    private float moveTimer = 0.12f;

    GImage n1;
    GImage n2;
    GImage n3;

    GImage n4;
    GImage n5;
    GImage n6;
    GImage n7;
    GImage n8;
    GImage n9;
    GImage n10;//10
    GImage n11;
    GImage n12;
    GImage n13;

    private string[] AdNames = { "dj_mfzs", "level_win" };

    GComponent comDiamondn2;
    private float doOnceDelay = 0.12f;
    /// <summary>
    /// Set by the first button press, so only one payout path runs.
    /// </summary>
    private bool isBtned = false;

    public GetDiamondInBossUI()
    {
        createUIAsync("MainView_QQCMG", "GetDiamondInBossUI", new CallBack(uiComplete));
    }

    private void IsAdready(object para)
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
        btn_doubleRecieve.visible = true;
    }

    private void home_mfzs_check_fail(object _data)
    {
        btn_doubleRecieve.visible = false;
    }

    private void home_mfzs_watch_success(object _data)
    {
        // Stores one free reward for GameUI_QQCMG's skip button to spend instead of showing an ad,
        // then pays out double.
        PlayerPrefs.SetInt("watchAwardNum", PlayerPrefs.GetInt("watchAwardNum", 0) + 1);
        PlayTranComplete(2);
        btn_doubleRecieve.visible = false;
    }

    private void home_mfzs_watch_fail(object _data)
    {
        // A failed video still pays out, at the single rate.
        Debug.Log("watchFun4");
        PlayTranComplete(1);
    }

    private void uiComplete(object _data)
    {
        btn_doubleRecieve = mainView.GetChild("btn_doubleRecieve").asCom;
        btn_doubleRecieve.onClick.Add(btn_doubleRecieveOnClick);

        btn_noThanks = mainView.GetChild("btn_noThanks").asCom;
        btn_noThanks.onClick.Add(btn_noThanksOnClick);

        trans = mainView.GetTransition("t0");

        tex_diamondNum = mainView.GetChild("tex_diamondInBossUI").asCom.GetChild("tex_diamondNum").asTextField;
        showDiamondTex();

        UIManager_QQCMG _uiManager = GameManager_QQCMG.Instance.GetUIManager();

        // Stops the HUD countdown loop, so CalculateTime no longer runs while the popup is shown.
        clearTimer(_uiManager.GetGameUI().CalculateTime);

        n1 = mainView.GetChild("n1") as GImage;
        n2 = mainView.GetChild("n2") as GImage;
        n3 = mainView.GetChild("n3") as GImage;

        n4 = mainView.GetChild("n4") as GImage;
        n5 = mainView.GetChild("n5") as GImage;
        n6 = mainView.GetChild("n6") as GImage;
        n7 = mainView.GetChild("n7") as GImage;
        n8 = mainView.GetChild("n8") as GImage;
        n9 = mainView.GetChild("n9") as GImage;

        n10 = mainView.GetChild("n10") as GImage;
        n11 = mainView.GetChild("n11") as GImage;
        n12 = mainView.GetChild("n12") as GImage;
        n13 = mainView.GetChild("n13") as GImage;

        // The fly target is the HUD counter captured by GameUI_QQCMG, so the HUD must have
        // finished building first.
        comDiamondn2 = GameUI_QQCMG.comDiamondn2;

        initEvent();

        // The readiness answer comes through the listeners registered just above, so initEvent
        // must run first.
        IsAdready(null);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    /// <summary>
    /// Same exit path as the HUD's BackMenu: listeners and view go, the ad manager is disposed, and
    /// the menu loads after a delay of 0.15.
    /// </summary>
    private void BackMenu(object _data)
    {
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        removeEvent();
        dispose();
        ADManager.Dispose();
		AndroidManager.FinishLevel("qqcmg", "");
        doOnce(0.15f, loadMenu);
    }

    private void loadMenu(object param)
    {
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.OpenAd("game_out");
    }

    /// <summary>
    /// Credits the diamonds first, so the HUD counter is updated as the animation starts. ShowWin
    /// at 3 runs well after the last tween, which starts at 1.44 and ends near 1.56.
    /// </summary>
    public void PlayTranComplete(int ratio)
    {
        Multiply(ratio);
        DoOnceAll();
        doOnce(3, ShowWin);
    }

    /// <summary>
    /// Staggers twelve tweens by doOnceDelay. With 0.12, n1 starts at 0.12, n2 at 0.24, and so on
    /// up to n12 at 1.44.
    /// </summary>
    private void DoOnceAll()
    {
        doOnce(doOnceDelay * 1, Diamondmove1);
        doOnce(doOnceDelay * 2f, Diamondmove2);
        doOnce(doOnceDelay * 3f, Diamondmove3);
        doOnce(doOnceDelay * 4f, Diamondmove4);
        doOnce(doOnceDelay * 5f, Diamondmove5);
        doOnce(doOnceDelay * 6f, Diamondmove6);
        doOnce(doOnceDelay * 7f, Diamondmove7);
        doOnce(doOnceDelay * 8f, Diamondmove8);
        doOnce(doOnceDelay * 9f, Diamondmove9);
        doOnce(doOnceDelay * 10f, Diamondmove10);
        doOnce(doOnceDelay * 11f, Diamondmove11);
        doOnce(doOnceDelay * 12f, Diamondmove12);
    }

    /// <summary>
    /// Moves the image to the counter's x and y and shrinks it to 0.3 scale over moveTimer. Each
    /// DiamondmoveN method does the same for its own image.
    /// </summary>
    private void Diamondmove1(object para)
    {
        n1.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n1.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }

    private void Diamondmove2(object para)
    {
        n2.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n2.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }

    private void Diamondmove3(object para)
    {
        n3.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n3.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }

    private void Diamondmove4(object para)
    {
        n4.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n4.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }

    private void Diamondmove5(object para)
    {
        n5.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n5.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }

    private void Diamondmove6(object para)
    {
        n6.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n6.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }
    private void Diamondmove7(object para)
    {
        n7.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n7.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }

    private void Diamondmove8(object para)
    {
        n8.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n8.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }

    private void Diamondmove9(object para)
    {
        n9.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n9.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }

    private void Diamondmove10(object para)
    {
        n10.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n10.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }

    private void Diamondmove11(object para)
    {
        n11.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n11.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }

    private void Diamondmove12(object para)
    {
        n12.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n12.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }



    public void showDiamondTex()
    {
        // Shows the tally collected in this boss level, not the saved total.
        tex_diamondNum.text = GameManager_QQCMG.diamondNumInBossLev.ToString();
    }

    /// <summary>
    /// The double choice opens the ad and locks out no-thanks. Payout then happens in the ad result
    /// handlers, at ratio 2 on success or 1 on failure.
    /// </summary>
    private void btn_doubleRecieveOnClick()
    {
        if (!isBtned)
        {
            SoundManager_QQCMG.PlayBtn();
            ADManager.Instance.OpenAd(AdNames[0]);
            isBtned = true; btn_noThanks.touchable = false;
        }
    }

    private void btn_noThanksOnClick()
    {
        if (!isBtned)
        {
            SoundManager_QQCMG.PlayBtn();
            // The single payout runs right away, without an ad.
            PlayTranComplete(1);
            isBtned = true;
        }

    }

    /// <summary>
    /// Stops any pending IsAdready timer and drops the view and all listeners before the win flow
    /// continues.
    /// </summary>
    private void DisposeSelf()
    {
        clearTimer(IsAdready);
        dispose();
        removeEvent();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }
    // ===================delay调用=======================================
    private void ShowWin(object para)
    {
        DisposeSelf();
        GameObject.FindObjectOfType<BallMove>().PingPongBall();
        AfterWin();
    }
    private void AfterWin(object para = null)
    {
        GameObject.FindObjectOfType<BallMove>().AfterWin(0);
    }


    // =================DiamondNum===============================================
    private void Multiply(int ratio)
    {
        // For example, saved 100 plus a tally of 7 at ratio 2 gives 114. The HUD counter then
        // reloads from the saved value.
        PlayerPrefs.SetInt("DiamondNumQQCMG", PlayerPrefs.GetInt("DiamondNumQQCMG", 0) + GameManager_QQCMG.diamondNumInBossLev * ratio);

        GameManager_QQCMG.Instance.GetUIManager().GetGameUI().showDiamondTex();
    }
}
