/*
 * Shows a paused popup in one of four modes chosen by SkinIndex: a suction or sprint power-up
 * granted after a rewarded video, a skin unlock paid with coins or by video, or a video-only skin
 * trial. The constructor freezes game time and builds the view asynchronously, and uiComplete then
 * wires the buttons for the chosen mode. Each button that plays an ad subscribes its success and
 * fail handlers at that moment. Every handler unsubscribes both and closes the popup, which
 * restores time. Results leave as EventManager events such as SetSkinState, which the skin list
 * applies and saves.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 道具设置
/// </summary>
public class PropUI : BaseSprite
{
    /// <summary>
    /// 皮肤索引值
    /// </summary>
    int SkinIndex;
    /// <summary>
    /// Skin slot whose name, picture and price are shown; it indexes SaveName and SaveMoney.
    /// </summary>
    int ItemIndex;
    /// <summary>
    /// 保存解锁皮肤需要的金币数量
    /// </summary>
    int SaveMoney;

    /// <summary>
    /// 保存皮肤解锁模式参数
    /// </summary>
    bool SaveSkin;
    /// <param name="SkinIndex">索引值 0吸力道具 1冲刺道具 2皮肤解锁 3皮肤试玩</param>
    public PropUI(int ItemIndex, int SkinIndex)
    {
        this.SkinIndex = SkinIndex;
        this.ItemIndex = ItemIndex;
        Debug.Log("打开-PropUI");
        createUIAsync("Main", "Prop", uiComplete, false, E_CreateSprite_Type.Sprite, true);
        // Game time stays frozen while the popup is open; ClosePropUI, BackMenu and BackMenuProp
        // all set it back to 1.
        Time.timeScale = 0;
    }
    void uiComplete(System.Object _data)
    {
        // Registered in every mode, so leaving to the menu with the popup open still disposes it
        // and unpauses.
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.AddEventListener("BackMenuProp", BackMenuProp);
        //皮肤
        if (SkinIndex == 2)
        {
            // In unlock mode the list n36 holds two buttons: child 0 pays with coins and child 1
            // starts a video trial.
            mainView.GetChild("n36").asCom.GetChildAt(0).onClick.Add(UnlockBtn);
            mainView.GetChild("n36").asCom.GetChildAt(1).onClick.Add(TrialBtn);
            mainView.asCom.GetChild("n16").text = SaveDataManager.Instance.SaveName[ItemIndex];
            mainView.asCom.GetController("daoju").selectedIndex = SkinIndex;
            mainView.asCom.GetChild("n34").asCom.GetController("pf").selectedIndex = ItemIndex;
            mainView.asCom.GetChild("n19").text = SaveDataManager.Instance.SaveMoney[ItemIndex];

            Debug.Log("需要的金币" + int.Parse(SaveDataManager.Instance.SaveMoney[ItemIndex]));
            // The coin button appears only when the price fits the balance. For example, a price
            // of 800 with 1000 coins shows it and stores 800 for UnlockBtn; otherwise SaveMoney
            // keeps its default of 0 and the button is hidden.
            if (int.Parse(SaveDataManager.Instance.SaveMoney[ItemIndex]) <= SaveDataManager.Instance.DiamondNum)
            {
                SaveMoney = int.Parse(SaveDataManager.Instance.SaveMoney[ItemIndex]);
                mainView.GetChild("n36").asCom.GetChildAt(0).visible = true;
            }
            else
            {
                Debug.Log("金币不够");
                mainView.GetChild("n36").asCom.GetChildAt(0).visible = false;
                // Folding invisible items lets the list close the gap left by the hidden button.
                mainView.GetChild("n36").asList.foldInvisibleItems = true;
            }
            if (UIManager.Save_skin)
            {
                mainView.GetChild("n36").asCom.GetChildAt(1).visible = true;
            }
            else
            {
                mainView.GetChild("n36").asCom.GetChildAt(1).visible = false;
                mainView.GetChild("n36").asList.foldInvisibleItems = true;
            }
        }
        // The close button is wired in every mode.
        mainView.GetChild("n30").onClick.Add(ClosePropUI);

        //道具
        if (SkinIndex == 0 || SkinIndex == 1)
        {
            mainView.asCom.GetController("daoju").selectedIndex = SkinIndex;
            // Power-up modes use button n14 and trial mode uses n28; both lead to Open_dj_mfzs.
            mainView.GetChild("n14").onClick.Add(Open_dj_mfzs);
        }
        //试玩
        if (SkinIndex == 3)
        {
            mainView.asCom.GetChild("n16").text = SaveDataManager.Instance.SaveName[ItemIndex];
            mainView.asCom.GetChild("n26").text = SaveDataManager.Instance.SaveName[ItemIndex];
            mainView.asCom.GetController("daoju").selectedIndex = SkinIndex;
            mainView.asCom.GetChild("n34").asCom.GetController("pf").selectedIndex = ItemIndex;
            mainView.GetChild("n28").onClick.Add(Open_dj_mfzs);
        }
    }
    /// <summary>
    /// 道具购买
    /// </summary>
    void Open_dj_mfzs()
    {
        // Modes 0 and 1 play the same ad placement, and the shared handlers tell them apart by
        // SkinIndex.
        if (SkinIndex == 0)
        {
            Debug.Log("吸取钻石");
            ADManager.Instance.OpenAd("dj_mfzs");
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_success", dj_mfzs_video_success);
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_fail", dj_mfzs_video_fail);
        }
        else if (SkinIndex == 1)
        {
            Debug.Log("无敌冲刺");
            ADManager.Instance.OpenAd("dj_mfzs");
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_success", dj_mfzs_video_success);
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_fail", dj_mfzs_video_fail);
        }
        else if (SkinIndex == 3)
        {
            Debug.Log("皮肤试玩");
            // False marks a trial started from trial mode, so the success handler also reports
            // SaveSkin_succeed; TrialBtn sets the flag to true instead.
            SaveSkin = false;
            EventManager.GetInstance.AddEventListener("skin_video_success", skin_video_success_TrialBtn);
            EventManager.GetInstance.AddEventListener("skin_video_fail", skin_video_fail_TrialBtn);
            ADManager.Instance.OpenAd("skin");
        }
    }
    #region 皮肤试玩
    /// <summary>
    /// 解锁皮肤
    /// </summary>
    void UnlockBtn()
    {
        Debug.Log("解锁");
        // Deducts the price stored by uiComplete, then raises SetSkinState with ItemIndex&1, e.g.
        // 2&1, to mark the skin owned. SaveSkinUI's handler for that event saves the skin array
        // together with the coin count.
        SaveDataManager.Instance.DiamondNum -= SaveMoney;
        EventManager.GetInstance.DispatchEvent("SetSaveMoney", null);
        EventManager.GetInstance.DispatchEvent("SetSkinState", ItemIndex + "&" + 1);
        ClosePropUI();
    }
    void TrialBtn()
    {
        Debug.Log("试玩");
        SaveSkin = true;
        EventManager.GetInstance.AddEventListener("skin_video_success", skin_video_success_TrialBtn);
        EventManager.GetInstance.AddEventListener("skin_video_fail", skin_video_fail_TrialBtn);
        ADManager.Instance.OpenAd("skin");
    }
    //播放成功
    void skin_video_success_TrialBtn(object obj)
    {
        Debug.Log("试玩视频播放成功");
        //保存试玩
        EventManager.GetInstance.DispatchEvent("SetSkinState", ItemIndex + "&" + 3);
        if (!SaveSkin)//购买退出不在保存试玩数据
        {
            EventManager.GetInstance.DispatchEvent("SaveSkin_succeed", null);
        }
        ClosePropUI();
        // Both listeners are removed once either result arrives, so a later ad does not run this
        // popup's handlers again.
        EventManager.GetInstance.RemoveEventListener("skin_video_success", skin_video_success_TrialBtn);
        EventManager.GetInstance.RemoveEventListener("skin_video_fail", skin_video_fail_TrialBtn);
    }
    //播放失败
    void skin_video_fail_TrialBtn(object obj)
    {
        Debug.Log("试玩视频播放失败");
        ClosePropUI();
        EventManager.GetInstance.RemoveEventListener("skin_video_success", skin_video_success_TrialBtn);
        EventManager.GetInstance.RemoveEventListener("skin_video_fail", skin_video_fail_TrialBtn);
    }
    #endregion
    #region 道具购买
    /// <summary>
    /// 观看视频成功
    /// </summary>
    void dj_mfzs_video_success(object obj)
    {
        // Mode 0 reports the suction power-up; any other mode reports the sprint one.
        if (SkinIndex == 0)
        {
            Debug.Log("吸取钻石播放成功");
            EventManager.GetInstance.DispatchEvent("SaveAssimilate_succeed", null);
            ClosePropUI();
        }
        else
        {
            Debug.Log("冲刺购买成功");
            EventManager.GetInstance.DispatchEvent("SaveSprint_succeed", null);
            ClosePropUI();
        }
        EventManager.GetInstance.RemoveEventListener("dj_mfzs_video_success", dj_mfzs_video_success);
        EventManager.GetInstance.RemoveEventListener("dj_mfzs_video_fail", dj_mfzs_video_fail);
    }
    /// <summary>
    /// 视频播放失败回调
    /// </summary>
    void dj_mfzs_video_fail(object obj)
    {
        if (SkinIndex == 0)
        {
            Debug.Log("钻石购买失败");
            ClosePropUI();
            // On failure the popup closes first, and then the matching fail event is raised for
            // the power-up.
            EventManager.GetInstance.DispatchEvent("SaveAssimilate_fail", null);
        }
        else
        {
            Debug.Log("冲刺购买失败");
            ClosePropUI();
            EventManager.GetInstance.DispatchEvent("SaveSprint_fail", null);
        }
        EventManager.GetInstance.RemoveEventListener("dj_mfzs_video_success", dj_mfzs_video_success);
        EventManager.GetInstance.RemoveEventListener("dj_mfzs_video_fail", dj_mfzs_video_fail);
    }
    #endregion
    public void ClosePropUI()
    {
        Time.timeScale = 1;
        dispose();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.RemoveEventListener("BackMenuProp", BackMenuProp);
        Debug.Log("关闭");
        // Unlock mode closes without touching storage. Every other mode writes Startlevel +
        // IntervalLevel to SaveStartlevel, which is 5 + 4 = 9 with the defaults.
        if (SkinIndex == 2)
            return;
        Debug.Log("关闭弹窗界面");
        PlayerPrefs.SetInt("SaveStartlevel", SaveDataManager.Instance.Startlevel + SaveDataManager.Instance.IntervalLevel);
    }
    private void BackMenu(object obj)
    {
        Time.timeScale = 1;
        dispose();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }
    private void BackMenuProp(object obj)
    {
        Time.timeScale = 1;
        // Also clears the shared SaveIsSkin flag, which SaveSkinUI clears as well when it closes.
        SaveDataManager.Instance.SaveIsSkin = false;
        dispose();
        EventManager.GetInstance.RemoveEventListener("BackMenuProp", BackMenuProp);
    }
}
