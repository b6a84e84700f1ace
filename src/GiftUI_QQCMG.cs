/*
 * Runs the daily prize wheel: once the UI is built it binds the widgets, polls ad readiness every
 * second and restores the day's spin state from PlayerPrefs. A spin starts from the free button or
 * from a successful rewarded-ad event, and both paths end in zhuanGift. zhuanGift picks the target
 * slot up front and hands control to rotate, which speeds up every call and then passes to a
 * DOTween ease that lands on the chosen angle. completeTween then charges the spin, records the
 * day and pays the slot's prize as diamonds or a temporary skin. InitVideoNum must run before any
 * spin, because it fills dateToday, which completeTween saves.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

using DW;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using HyperCasual.User.AchievementSystem;

public class GiftUI_QQCMG:BaseSprite
{
    FairyGUI.GTextField tex_diamondNum;                 //显示玩家拥有的钻石数量
    FairyGUI.GComponent zhuanPanZhiZhen;                 //转轮指针
    FairyGUI.GTextField tex_watchNum;                   //观看视频的次数

    FairyGUI.GGroup group_video;                        //观看视频次数
    FairyGUI.GComponent btn_FreeGetGift;                 //转盘领取
    FairyGUI.GComponent btn_close_congratulateFreeUseDay;   //恭喜你获得限免（关闭）
    FairyGUI.GComponent btn_close_GetDiamondInZhuanPan;  //恭喜你获得钻石（关闭）
    FairyGUI.GImage img_FreeGift;                        //限免领取图片

    FairyGUI.GTextField tex_diamond__GetDiamondInZhuanPan;   //恭喜你获得钻石数量
    FairyGUI.Controller controller;
    /// <summary>
    /// Degrees added to the wheel on each rotate call; zhuanGift resets it to 1 and rotate raises
    /// it by one per call up to 60.
    /// </summary>
    private int rotateDelay = 1;
    private float rotationValue;
    private float finalRotation;
    /// <summary>
    /// Position of the chosen slot in the wheel's angle list; it is set before the wheel moves and
    /// read by completeTween, and stays -1 until the first spin.
    /// </summary>
    private int giftId = -1;
    /// <summary>
    /// Shared static list that JudgeHasSkin clears and refills on every call with the skin indices
    /// whose stored state is 0.
    /// </summary>
    public static List<int> notHasSkin = new List<int>();
    private FairyGUI.GImage img_video;
    private bool isRotate;
    /// <summary>
    /// True from the start of a spin until completeTween, so a tap or ad event during a spin cannot
    /// start a second one.
    /// </summary>
    private bool isBusy;
    private Achievement achievement;
    private Achievement vipAchievement;
    
    MainUI_QQCMG mainUI;                     //主界面

    string[] AdNames = new string[] { "rotary_mfzs" };

    /// <summary>
    /// The answer arrives as the _ready_success or _ready_fail event registered in initEvent;
    /// uiComplete repeats this query every second through doLoop.
    /// </summary>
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
        // While the day's free spin is unused, the ad badge and count stay hidden and the gift
        // image sits 50 units left of its original x, whatever the ad reports.
        if (isFreeVideo)
        {
            group_video.visible = false;
            img_video.visible = false;
            img_FreeGift.x = img_FreeGiftPos - 50;
        }else
        {
            // A paid spin is offered only while spins remain; at zero the button stays as
            // Showtex_watchNum left it.
            if (!isFreeVideo && videoNum > 0)
            {
                ShowOrHideVideoIcon(true);
            }
        }
    }
    private void home_mfzs_check_fail(object _data)
    {
        if (isFreeVideo)
        {
            group_video.visible = false;
            img_video.visible = false;
            img_FreeGift.x = img_FreeGiftPos - 50;
        }else
        {
            ShowOrHideVideoIcon(false);
        }
    }
    private void home_mfzs_watch_success(object _data)
    {
        // Both the ad callback and the free path in getGift come here, so the watchAwardNum
        // counter also rises on the free spin.
        zhuanGift(null);

        PlayerPrefs.SetInt("watchAwardNum", PlayerPrefs.GetInt("watchAwardNum", 0) + 1);
    }

    private static void home_mfzs_watch_fail(object _data)
    {
        Debug.Log("watchFun4");
    }
    /// <summary>
    /// Removes its own listener before tearing down, then defers the scene change by 0.15 seconds
    /// through doOnce.
    /// </summary>
    private void BackMenu(object _data)
    {
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.RemoveEventListener("rotarySuccess", zhuanGift);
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

    public string skinContainer = "0";
    /// <summary>
    /// Number of paid spins restored at the start of each new day.
    /// </summary>
    public int intDefaultVideoNum = 5;
    int videoNum = 5;
    /// <summary>
    /// True only from a new day's InitVideoNum until the end of that day's first spin; while set, a
    /// spin needs no ad and does not lower the paid count.
    /// </summary>
    public bool isFreeVideo;
    public static bool isUsedFree;
    /// <summary>
    /// Original x of the gift image, captured before any shift so the 50-unit offset is always
    /// measured from it.
    /// </summary>
    float img_FreeGiftPos;
    public GiftUI_QQCMG()
    {
        createUIAsync("MainView_QQCMG", "RotaryTableUI", uiComplete);
    }

    void uiComplete(System.Object _data)
    { 
        mainView.GetChild("btnhome").onClick.Add(btnhomeOnClick);//返回小主页面

        btn_FreeGetGift = mainView.GetChild("btn_FreeGetGift").asCom;//转盘领取
        img_FreeGift = btn_FreeGetGift.GetChild("n2") as FairyGUI.GImage;
        // Read before JudgeFreeVideo first moves the image; reading it after a shift would stack
        // the offset.
        img_FreeGiftPos = img_FreeGift.x;
        mainView.GetChild("btn_FreeGetGift").onClick.Add(getGift);

        tex_diamondNum = mainView.GetChild("comDiamond").asCom.GetChild("tex_diamondNum").asTextField;       //拥有的钻石
        showDiamondTex();

        zhuanPanZhiZhen = mainView.GetChild("RotaryTablePanel").asCom.GetChild("zhuanPanZhiZhen").asCom;        //转轮指针
        tex_watchNum = zhuanPanZhiZhen.GetChild("tex_watchNum").asTextField;            //观看视频的次数
        group_video = zhuanPanZhiZhen.GetChild("group_video").asGroup;

        controller = mainView.GetController("c1");
        controller.selectedIndex = 0;
        btn_close_congratulateFreeUseDay = mainView.GetChild("congratulateFreeUseDay").asCom.GetChild("GetSkinInSkin").asCom.GetChild("btn_close").asCom;  //恭喜你获得限免（关闭按钮）
        btn_close_GetDiamondInZhuanPan = mainView.GetChild("GetDiamondInZhuanPan").asCom.GetChild("btn_close").asCom;//恭喜你获得钻石（关闭按钮）
        btn_close_congratulateFreeUseDay.onClick.Add(BtnCloseReturnZhuanPan);
        btn_close_GetDiamondInZhuanPan.onClick.Add(BtnCloseReturnZhuanPan);
        tex_diamond__GetDiamondInZhuanPan = mainView.GetChild("GetDiamondInZhuanPan").asCom.GetChild("tex_diamond").asTextField;    //恭喜你获得钻石
        img_video = btn_FreeGetGift.GetChild("img_video") as FairyGUI.GImage;

        // Both "rotarySuccess" and the ad's _video_success event lead to zhuanGift.
        EventManager.GetInstance.AddEventListener("rotarySuccess", zhuanGift);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        initEvent();
        PlayerPrefs.GetString("IsUsedFree", "false");
        IsAdready(null);
        doLoop(1f, IsAdready);
        // Runs last because JudgeFreeVideo and Showtex_watchNum use the widgets bound above.
        InitVideoNum();
    }

    //判断玩家拥有的皮肤 返回未拥有的皮肤列表
    int JudgeHasSkin()
    {
        // Collects skin indices 0 to intSkinTotal - 1 whose stored state is 0 and returns one of
        // them at random; when none remain it returns the fixed index 6.
        notHasSkin.Clear();  //赋值之前先清空Skin列表
        for (int i = 0; i < GameManager_QQCMG.intSkinTotal; i++)
        {
            if (PlayerPrefs.GetInt("itemIndexQQCMG" + i) == 0)
            {
                notHasSkin.Add(i);
            }
        }
        if (notHasSkin.Count > 0)
        {
            return notHasSkin.ToArray()[MathUtil.GetRandomInt(0,notHasSkin.Count - 1)] ;
        }
        else
        {
            return 6;
        }
    }

    //限免按钮显示，当限免次数为0时，删除限免按钮
    void JudgeFreeVideo()
    {
        if (isFreeVideo)
        {
            group_video.visible = false;
            img_video.visible = false;
            img_FreeGift.x = img_FreeGiftPos - 50;
        }
        else
        {
            group_video.visible = true;
            img_video.visible = true;
            img_FreeGift.x = img_FreeGiftPos;
        }
    }

    string dateLastday;
    string dateToday;
    //判断是不是同一天
    bool IsSameDay()
    {
        // Only the day of the month is stored and compared, as a string; the default "32" never
        // equals a DateTime.Day value (1 to 31), so a first run always counts as a new day.
        dateLastday = PlayerPrefs.GetString("dateLastdayQQCMG", "32");
        DateTime dateTime = System.DateTime.Now;
        dateToday = dateTime.Day.ToString();
        if (dateLastday == dateToday)
        {
            // Only this branch writes "true"; completeTween writes "false" after every spin.
            PlayerPrefs.SetString("IsUsedFree", "true");
            return true;
        }
        return false;
    }

    void BtnCloseReturnZhuanPan()
    {
        controller.selectedIndex = 0;
    }

    //初始化观看视频的次数
    public void InitVideoNum()
    {
        // On a new day the stored count is reset to intDefaultVideoNum, so with the default of 5
        // the counter shows 5 again.
        if (!IsSameDay())//不是同一天，初始化免费次数为1，是同一天 仍然显示上次的次数
        {
            isFreeVideo = true;
            PlayerPrefs.SetInt("videoNumQQCMG", intDefaultVideoNum);
            videoNum = PlayerPrefs.GetInt("videoNumQQCMG", intDefaultVideoNum);
            tex_watchNum.text = videoNum.ToString();

            // A hidden SkinUI is built only to reach its item list, mark each index in
            // skinContainer as not owned, and is disposed afterwards.
            SkinUI_QQCMG tx = new SkinUI_QQCMG();
            tx.mainView.visible = false;
            GList itemList = tx.GetList();
            skinContainer = PlayerPrefs.GetString("skinContainer", skinContainer);
            // skinContainer is a comma-separated index list starting as "0"; for "0,3,7" items 0,
            // 3 and 7 are marked not owned, any of them in state 2 go back to 0, and the list is
            // reset to "0".
            string[] nameArr = skinContainer.Split(new char[] { ',' });
            PlayerPrefs.SetInt("SkinItemClickQQCMG", 0);  
            for (int i = 0; i < nameArr.Length; i++)
            {
                tx.notHasIt(itemList.GetChildAt(int.Parse(nameArr[i])));
                if (PlayerPrefs.GetInt("itemIndexQQCMG" + int.Parse(nameArr[i])) == 2)
                {
                    PlayerPrefs.SetInt("itemIndexQQCMG" + int.Parse(nameArr[i]), 0);
                }
            }
            PlayerPrefs.SetString("skinContainer", "0");
            tx.dispose();
        }
        else
        {
            // Passing 0 reloads the stored remaining count without charging a spin, and hides the
            // spin button if the count is already 0.
            Showtex_watchNum(0);
        }
        JudgeFreeVideo();//一进入首先判断视频次数 如果为0 ，删除限免按钮
    }

    //显示拥有的钻石数量
    public void showDiamondTex()
    {
        tex_diamondNum.text = PlayerPrefs.GetInt("DiamondNumQQCMG", 0).ToString();//拥有的钻石 
    }

    private void disposAllUI()
    {
        dispose();
        if (mainUI != null)
        {
            mainUI.dispose();
        }
    }

    //button按钮的点击事件
    void btnhomeOnClick()
    {
        // The level counter advances only when GameState is 0, before the main menu is rebuilt.
        if (GameManager_QQCMG.GameState == 0)
        {
            PlayerPrefs.SetInt("LevelQQCMG", PlayerPrefs.GetInt("LevelQQCMG") + 1);
        }
        SoundManager_QQCMG.PlayBtn();
        disposAllUI();
        mainUI = new MainUI_QQCMG();
        // Stops the one-second readiness poll and drops the ad listeners, so the disposed wheel no
        // longer reacts to ad events.
        clearTimer(IsAdready);
        removeEvent();
        EventManager.GetInstance.RemoveEventListener("rotarySuccess", zhuanGift);
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }

    void getGift(EventContext context)
    {
        SoundManager_QQCMG.PlayBtn();
        // The free spin skips the ad and calls the success handler directly; a paid spin starts
        // only when the ad later reports _video_success.
        if (isFreeVideo)
        {
            home_mfzs_watch_success(null);
            return;
        }
        ADManager.Instance.OpenAd(AdNames[0]);
    }

    void zhuanGift(object _data)
    {
        if (isBusy)
        {
            return;
        }
        isBusy = true;
        // The home button stays untouchable until completeTween, so the wheel cannot be left
        // mid-spin.
        mainView.GetChild("btnhome").asCom.touchable = false;//返回小主页面（按钮可点击性）
        // Starts from the current angle reduced modulo 360, so every spin covers the same number
        // of turns wherever the last one stopped.
        rotationValue = mainView.GetChild("RotaryTablePanel").asCom.GetChild("zhuanpan").rotation % 360;

        // The weight list and the angle list are paired by index, eight entries each, one per
        // 45-degree slot.
        List<int> probility = new List<int>() { 35, 1, 35, 1, 16, 1, 10, 1 };   //指针落在每一个区域的概率  总和为100
        List<int> rotationList = new List<int>() { 0, 45, 90, 135, 180, 225, 270, 315 }; //指针落在每一个区域内所对应的角度值
        List<string> giftNameList = new List<string>() { "钻石10", "5倍积分", "钻石20", "随机皮肤", "钻石30", "专属皮肤", "钻石40", "免死一次" };

        // The target is chosen before the wheel moves, so the animation only has to land on it;
        // the angles are distinct, so IndexOf gives the slot number 0 to 7.
        finalRotation = MathUtil.randomArrayByValue(rotationList, probility); //转盘停止滚动时的角度值
        giftId = rotationList.IndexOf((int)finalRotation);
        isRotate = true;
        rotateDelay = 1;

        doFrame(rotate);
    }

    /// <summary>
    /// Called repeatedly once doFrame registers it. The step grows from 1 to 60 degrees, adding 1 +
    /// 2 + ... + 60 = 1830 degrees over the first 60 calls, then stays at 60. Starting from 0, the
    /// angle passes 5400 after about 120 calls.
    /// </summary>
    void rotate(object param)
    {
        if (isRotate)
        {
            rotationValue += rotateDelay;//当前的角度值
            if (rotateDelay < 60)  //转速小于60时候一直增加
            {
                rotateDelay += 1;
            }
            mainView.GetChild("RotaryTablePanel").asCom.GetChild("zhuanpan").rotation = rotationValue;
            if (rotationValue >= 5400)
            {
                isRotate = false;
                // 5760 is 16 full turns, so the final angle modulo 360 equals finalRotation. The
                // stop value is at most 5459, below 5760, so the two-second tween always turns
                // forward; for example, finalRotation 270 ends at 6030.
                int finalValue = 5760 + (int)finalRotation;
                DG.Tweening.Core.TweenerCore<float, float, FloatOptions> myTween = DOTween.To(() => rotationValue, x => rotationValue = x, finalValue, 2);
                // The tween writes only the field, so each update also has to push the value onto
                // the wheel.
                myTween.OnUpdate(() =>
                {
                    //更新
                    UpdateTween(rotationValue);
                });
                myTween.OnComplete(() =>
                {
                    completeTween();
                });
            }
        }
    }
    void ShowTexdiamond(string texNum)   //给tex_diamond__GetDiamondInZhuanPan赋值
    {
        tex_diamond__GetDiamondInZhuanPan.text = texNum;
    }
    
    //显示观看视频剩余的次数
    void Showtex_watchNum(int completeNum = 1)
    {
        // Free spins are not counted. A paid spin subtracts completeNum from the stored count, for
        // example 5 becomes 4, and at 0 or below the spin button is hidden.
        if (!isFreeVideo)
        {
            PlayerPrefs.SetInt("videoNumQQCMG", PlayerPrefs.GetInt("videoNumQQCMG", intDefaultVideoNum) - completeNum);
            videoNum = PlayerPrefs.GetInt("videoNumQQCMG", intDefaultVideoNum);//观看视频剩余的次数
            tex_watchNum.text = videoNum.ToString();
            if (videoNum <= 0)
            {
                btn_FreeGetGift.visible = false;
                return;
            }
            else
            {
                ShowOrHideVideoIcon(true);
            }
        }
    }

    private void ShowOrHideVideoIcon(bool isShow)
    {
        // The badge and the spin button are always shown or hidden together.
        group_video.visible = isShow;
        btn_FreeGetGift.visible = isShow;
    }

    //result特效
    void CreateResultEff()
    { 
        GameObject obj_ResultEff = GameObject.FindObjectOfType<PrefabManager_QQCMG>().ResultEff;
        obj_ResultEff = GameObject.Instantiate(obj_ResultEff);
        // Keeps the clone's x and y but places it at z 0.
        obj_ResultEff.transform.position = new Vector3(obj_ResultEff.transform.position.x, obj_ResultEff.transform.position.y, 0);
    }

    int GetDiamondInEnd(int getDiamondNum)
    {
        //result特效
        CreateResultEff();
        // Returns the amount unchanged so completeTween can add it to the stored total; page 2 of
        // the controller is the diamond result view.
        int gemNum = getDiamondNum;
        ShowTexdiamond(getDiamondNum.ToString());
        controller.selectedIndex = 2;
        return gemNum;
    }

    //显示皮肤
    void NewSkinUI(int getSkinIndex = 0)
    {
        SkinUI_QQCMG skinUI = new SkinUI_QQCMG();
        skinUI.mainView.visible = false;
        // A skin is unlocked temporarily only if its state is 0, so a skin already owned is left
        // as it is.
        if (PlayerPrefs.GetInt("itemIndexQQCMG" + getSkinIndex) == 0)
        {
            skinUI.UnLockTempOnClick(getSkinIndex, 0);
        }
        skinUI.dispose();
    }

    //判断金皮容器中是否存在下标为getSkinIndex的元素
    bool JudgeKey(string[] arr, string getSkinIndex)
    {
        // Compares whole strings, so "3" does not match "13".
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] == getSkinIndex)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds the index to skinContainer once, so "0" plus 3 gives "0,3" and the next new day can
    /// revert it. It then grants the skin through a hidden SkinUI and shows page 1 with that skin's
    /// picture.
    /// </summary>
    void GetSkinInEnd(int getSkinIndex)
    {
        skinContainer = PlayerPrefs.GetString("skinContainer", skinContainer);
        string[] arr = skinContainer.Split(new char[] { ',' });
        if (!JudgeKey(arr, getSkinIndex.ToString()))
        {
            PlayerPrefs.SetString("skinContainer", PlayerPrefs.GetString("skinContainer", skinContainer) + "," + getSkinIndex.ToString());
        }


        GameManager_QQCMG.itemClick = getSkinIndex;
        NewSkinUI(getSkinIndex);

        //result特效
        CreateResultEff();
        controller.selectedIndex = 1;
        mainView.GetChild("congratulateFreeUseDay").asCom.GetChild("GetSkinInSkin").asCom.GetChild("img").asLoader.url = "ui://MainView_QQCMG/tb_" + getSkinIndex;
    }

    private void completeTween()
    {
        isBusy = false;
        mainView.GetChild("btnhome").asCom.touchable = true;//返回小主页面（按钮可点击性）
        //减去1次视频次数
        Showtex_watchNum();

        //判断是不是免费次数，减掉之后，关闭免费
        if (isFreeVideo)
        {
            // Cleared only after Showtex_watchNum has run, so the free spin leaves the paid count
            // untouched, and the next spin needs an ad.
            isFreeVideo = false;
        }

        //设置今日已经使用
        PlayerPrefs.SetString("dateLastdayQQCMG", dateToday);
        // Saves the day recorded by the last IsSameDay call, so a later InitVideoNum on the same
        // day finds a match and does not restore the free spin.
        PlayerPrefs.SetString("IsUsedFree", "false");

        JudgeFreeVideo();

        int gemNum = 0;
        // Removes rotate, which did nothing after isRotate went false but was still registered.
        clearTimer(rotate);

        // Even slots pay 10, 20, 30 or 40 diamonds and odd slots a skin from JudgeHasSkin; a
        // giftId outside 0 to 7 matches no branch and gemNum stays 0.
        if (giftId == 0)
        {
            gemNum = GetDiamondInEnd(10);
        }
        else if (giftId == 1)
        {
            GetSkinInEnd(JudgeHasSkin());
        }
        else if (giftId == 2)
        {
            gemNum = GetDiamondInEnd(20);
        }
        else if (giftId == 3)
        {
            GetSkinInEnd(JudgeHasSkin());
        }
        else if (giftId == 4)
        {
            gemNum = GetDiamondInEnd(30);
        }
        else if (giftId == 5)
        {
            GetSkinInEnd(JudgeHasSkin());
        }
        else if (giftId == 6)
        {
            gemNum = GetDiamondInEnd(40);
        }
        else if (giftId == 7)
        {
            GetSkinInEnd(JudgeHasSkin());
        }
        // Skin prizes leave gemNum at 0; a 30-diamond prize on a total of 120 stores 150 and
        // refreshes the counter.
        PlayerPrefs.SetInt("DiamondNumQQCMG", PlayerPrefs.GetInt("DiamondNumQQCMG", 0) + gemNum);
        showDiamondTex();
    }

    //转盘转圈之中
    void UpdateTween(float number)
    {
        mainView.GetChild("RotaryTablePanel").asCom.GetChild("zhuanpan").rotation = number;
    }
    void closeSelf(EventContext context)//关闭当前界面
    {
        EventManager.GetInstance.RemoveEventListener("rotarySuccess", zhuanGift);
        EventManager.GetInstance.DispatchEvent("CloseFGUI", null);
        dispose();
    }
}
