/*
 * Declares the enums shared by the ColorRoad service layer: a numeric code for each server
 * request, result codes for mail, tutorial, ad viewing and settlement, and states for term
 * rewards, skill slots, unlock methods and weapon slots.
 */
using Newtonsoft.Json;
using LitJson;
using HyperCasual;
using UniRx;

namespace Gravity.ColorRoad
{
	/// <summary>
	/// Every code is set explicitly and not in sequence, so reordering members keeps their values,
	/// but editing a number changes that request's code; an int that matches no member still casts
	/// without error.
	/// </summary>
	public enum ServerServiceMsgType
	{
		CreateAccount = 3795,
		Login = 47378,
		Logout = 56275,
		SetUsername = 24157,
		SetUserIcon = 36278,
		SetCurrentLevel = 22816,
		SetUserGold = 37364,
		SetUserDiamond = 53036,
		SetUserFragments = 57912,
		SetUserCollectionsItem = 54023,
		GetPlayerData = 41605,
		GetInventoryData = 18886,
		GetStateData = 24355,
		GameOverSettlement = 26994,
		UnlockItems = 25897,
		UnlockLevel = 37975,
		SelectPlayerAvatar = 10872,
		RefreshTermlyState = 43614,
		ClaimTermlyReward = 13819,
		ClaimDailyReward = 20124,
	}

    public enum ServiceMailResult
    {
        Success = 0,
        InvalidMessage = 1,
        InvalidContent = 2,
    }

    public enum TutorialResult
    {
        Success,
        Fail,
    }

    public enum ViewAdResult
    {
        Finished,   //正常播放结束
        Skipped,    //视频被关闭
        Failed,     //播放失败
        NotReady,   //广告未准备完成
        AlreadyMaxViewCount,    // 超过当日可看广告最大次数
        AlreadyViewAd,          // 实际上已经看过广告
    }

    public enum SystemEventType
    {
        ForceLogout = 0,
    }

    public enum SettlementResult
    {
        success,
        AddNew,
        Faild,
        InvalidID,
    }

    public enum TermlyState
    {
        None,
        New,
        OnTime,
        OverTime,
    }

    public enum SkillPosition
    {
        FirstSkill,
        SecondSkill,
        ThirdSkill,
        /// <summary>
        /// None comes last, so default(SkillPosition) and any unset field read as FirstSkill, not
        /// None.
        /// </summary>
        None,
    }

    public enum UnlockType
    {
        None,
        Ad,
        Currency,
        KPI,
        Fragment,
    }

    public enum WeaponPosition
    {
        MainPosition,
        SecondPosition,
        GunPosition,
        MaskPosition,
        StampPosition,
        CloakPosition,
    }
}
