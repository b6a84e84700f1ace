/*
 * Runs a prize wheel popup built with FairyGUI. The constructor loads the view asynchronously;
 * once it is ready, the spin button opens a rotary_mfzs ad whose success comes back as
 * rotarySuccess. zhuanGift picks a weighted prize angle, and rotate, called each frame through
 * doFrame, speeds the wheel up past 5400 degrees. A DOTween ease then lands the wheel on that
 * angle, and completeTween unlocks the button and grants the prize. closeSelf removes the listener
 * and disposes the view.
 */
using FairyGUI;
using DG.Tweening; 
using System.Collections.Generic;
using UnityEngine;
using HyperCasual.User.AchievementSystem;
using HyperCasual;

public class GiftUI : BaseSprite
{
    /// <summary>
    /// Current wheel angle in degrees; it keeps growing past 360 during a spin.
    /// </summary>
    private float rotationValue;
    
    private float finalRotation;

    private bool isRotate = false;

    /// <summary>
    /// Degrees added per frame while spinning; grows by one each frame up to 60.
    /// </summary>
    private int rotateDelay = 1;

	/// <summary>
	/// Index of the chosen prize in the untrimmed four-slot layout; -1 until a spin is picked.
	/// </summary>
	private int giftId = -1;

    /// <summary>
    /// Stops a second rotarySuccess from restarting a spin that is still running.
    /// </summary>
    private bool isBusy = false;

    private Achievement achievement;
    private Achievement vipAchievement;

    private Tweener tween;

	public GiftUI()
	{
		GRoot.inst.SetContentScaleFactor(800, 1600, UIContentScaler.ScreenMatchMode.MatchHeight);
		createUIAsync("MainVieww", "GiftUI", uiComplete, false, "Sprite", true);
	}

	private void uiComplete(object _data)
	{
        LayerManager.getInst().getLayer("Top").AddChild(mainView);
        mainView.GetChild("closeBtn").onClick.Add(closeSelf);

        mainView.GetChild("n0").asCom.GetChild("btn").onClick.Add(getGift);

        EventManager.GetInstance.AddEventListener ("rotarySuccess", this.zhuanGift);

    }

    void getGift(EventContext context){
        ADManager.Instance.OpenAd("rotary_mfzs");
    }

    private void zhuanGift(object _data){
        Debug.Log("启动转盘");
        if (!isBusy)
        {
            mainView.GetChild("n0").asCom.GetChild("btn").touchable = false;
            // Starting from the current angle mod 360 keeps each new spin's count small instead of
            // piling onto the last one.
            rotationValue = mainView.GetChild("n0").asCom.GetChild("n7").rotation % 360;
            // _gLis holds weights and _gIndex the matching slot angles: 0°, 115°, 205° and 295°.
            List<int> _gLis = new List<int> { 40, 10, 40, 9 };
            List<int> _gIndex = new List<int> { 0, (360 / 4) * 1 + 25, (360 / 4) * 2 + 25, (360 / 4) * 3 + 25 };
            List<int> _gAllIndex = new List<int>(_gIndex);
            achievement = SnowballAchievement.achievementManager.GetUnLockAchievement();
            // Without an unlockable achievement, the last slot is removed so it cannot be drawn.
            if(achievement == null)
            {
                Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAA");
                _gLis.RemoveAt(3);
                _gIndex.RemoveAt(3);
            }
            if(ScoreManager.Instance.isVip == 1)
            {
                Debug.Log("BBBBBBBBBBBBBBBBBBBBBBBBB");
                // Index 3 was removed first, so index 1 here is still slot 1.
                _gLis.RemoveAt(1);
                _gIndex.RemoveAt(1);
            }
            else
            {
                // vipAchievement is what completeTween shows when slot 3 wins.
                vipAchievement = SnowballAchievement.achievementManager.GetVipAchievement();
            }
            List<string> _gName = new List<string>();
            _gName.Add("免死一次");
            _gName.Add("5倍积分");
            _gName.Add("2倍积分");
            _gName.Add("随机皮肤");
            isBusy = true;
            // The giftId lookup below depends on this value being one of the listed angles.
            finalRotation = BELMEZA.MathUtil.randomArrayByValue(_gIndex, _gLis);

            // giftId is the position in the untrimmed list, so it matches the prize names list and
            // the branches in completeTween.
            giftId = _gAllIndex.IndexOf((int)finalRotation);

            Debug.Log(_gName[giftId]);
            isRotate = true;
            rotateDelay = 1;
            // rotate keeps being called until completeTween clears it with clearTimer.
            doFrame(rotate, null);

        }
    }
    void completeTween()
    {
        isBusy = false;
        mainView.GetChild("n0").asCom.GetChild("btn").touchable = true;
        clearTimer(rotate);
        // Controller c1 moves from page 0 to page 1 after the first finished spin; after a later
        // spin the button is disabled instead.
        if (mainView.GetChild("n0").asCom.GetController("c1").selectedIndex == 0)
        {
            mainView.GetChild("n0").asCom.GetController("c1").selectedIndex = 1;
        }
        else
        {
            mainView.GetChild("n0").asCom.GetChild("btn").enabled = false;
        }
        // Slot 0 calls FuHuoChenggong, 1 Fivegoldcoins, 2 Doublegoldcoins, and 3 opens the
        // achievement popup; each also turns the gift button off.
        if (giftId == 0)
        {
            AdButtonManager.Instance.FuHuoChenggong();
            AdButtonManager.Instance.setGiftButton(false);
        }
        else if (giftId == 1)
        {
            AdButtonManager.Instance.Fivegoldcoins();
            AdButtonManager.Instance.setGiftButton(false);
        }
        else if(giftId == 2)
        {
            AdButtonManager.Instance.Doublegoldcoins();
            AdButtonManager.Instance.setGiftButton(false);
        }
        else if (giftId == 3)
        {
            ActivePopup.Instance.OpenAchievePopup(vipAchievement);
            AdButtonManager.Instance.setGiftButton(false);
        }
    }
    void rotate(object param)
    {
        if (isRotate)
        {
            // Speed ramps 1, 2, … 59, adding 1770° over 59 frames, then holds at 60° per frame;
            // from near 0 the wheel passes 5400° after about 120 frames.
            rotationValue += rotateDelay;
            if (rotateDelay < 60)
            {
                rotateDelay++;
            }
            mainView.GetChild("n0").asCom.GetChild("n7").rotation = rotationValue;

            if (rotationValue >= 5400f)
            {
                // Clearing isRotate makes this branch run once while doFrame keeps calling rotate.
                isRotate = false;
                // The target is 16 full turns (5760°) plus the prize angle, e.g. 5760 + 115 = 5875
                // for slot 1. The ease therefore always moves forward from at least 5400 and stops
                // on the slot.
                var Num = 360 * 16 + (int)finalRotation;
                tween = DOTween.To(() => rotationValue, (float x) => rotationValue = x, Num, 2f);
                tween.OnUpdate(() =>
                {
                    UpdateTween(rotationValue);
                });
                tween.OnComplete(() =>
                {
                    completeTween();
                });
            }
        }
    }
    private void UpdateTween(float number)
    {
        mainView.GetChild("n0").asCom.GetChild("n7").rotation = number;
    }

    public void closeSelf()
    {
        // Removing the listener first means an ad success that arrives after closing no longer
        // reaches this disposed instance.
        EventManager.GetInstance.RemoveEventListener("rotarySuccess", zhuanGift);
        EventManager.GetInstance.DispatchEvent("CloseFGUI", null);
        // A spin still easing out stops with the view, so it neither turns nor pays a closed wheel.
        tween.Kill();
        dispose();
    }
}
