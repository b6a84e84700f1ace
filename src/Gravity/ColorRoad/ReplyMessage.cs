/*
 * Result codes and option enums for server replies: accounts, cloud storage, daily rewards, gacha
 * boxes, gifts, hearts, ladder tournaments, levels, login, mail, noticeboard, popups, ranks,
 * revives, selection and server errors. In every enum here whose first member is Success, that
 * member is 0, so an unset field of that type reads as success.
 */
using LitJson;
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad
{
    public enum AccountResult
    {
        Success,
        InvalidArgument,
        InvalidAccountID,
        InvalidAccountPassword,
        AccountAlreadyExists,
        InvalidUsername,
        InvalidIcon,
        InvalidDeviceToken,
        InvalidPlatform,
        InvalidChannelID,
        InvalidPlatformInfo,
        NeedOnline,
    }

    /// <summary>
    /// Carried by the download, upload and sync cloud-document replies of IClientNetworkService.
    /// </summary>
    public enum CloudStorageResult
    {
        Success,
        InvalidArgument,
        InvalidHash,
        InvalidVersion,
        InvalidPatch,
    }

    public enum DailyRewardResult
    {
        Success,
        AlreadyClaimed,
        SignBroken,
        /// <summary>
        /// TypeBSuccess (3) is a second success value, so a test against Success alone misses it.
        /// </summary>
        TypeBSuccess,
        NeedOnline,
    }

    public enum GachaboxResult
    {
        Success,
        InvalidGachaboxType,
        InvalidItemType,
        InvalidItemID,
        InvalidAmount,
        NotEnoughGold,
        NotEnoughRuble,
        NeedOnline,
        AlreadyCountdown,
        OtherItemCountdown,
        AlreadyCountdownComplete,
    }

    /// <summary>
    /// Carried by ReplySetPlayerLevel in IClientNetworkService.
    /// </summary>
    public enum GameStateResult
    {
        Success,
        Failed,
        InvalidPlayerLevel,
    }

    public enum GiftResult
    {
        Success,
        InvalidCode,
        ExpiredCode,
        AlreadyRedeemed,
        NeedOnline,
    }

    /// <summary>
    /// Like InventoryResult and LevelResult, this enum is marked with the empty
    /// IgnoreEnumValidation attribute.
    /// </summary>
    [IgnoreEnumValidation]
    public enum HeartResult
    {
        Success,
        InvalidShopItem,
        InvalidItemID,
        InvalidAmount,
        NotEnoughGold,
        NotEnoughRuble,
        NotEnoughHeart,
        ReachMaxContainerCapacity,
        ReachHeartDailyBuyMaxNumber,
        ReachContainerDailyBuyMaxNumber,
    }

    public enum LadderGroupUpResult
    {
        Success,
        Failed,
    }

    /// <summary>
    /// Values rise in declaration order, from Bronze5 = 0 through Master1 = 29 to Ace = 30. Within
    /// each tier the digit counts down as the value rises: Silver5 is 5 and Silver1 is 9.
    /// GetLadderLeaderboard takes a value of this type.
    /// </summary>
    public enum LadderTournamentGroup
    {
        Bronze5,
        Bronze4,
        Bronze3,
        Bronze2,
        Bronze1,
        Silver5,
        Silver4,
        Silver3,
        Silver2,
        Silver1,
        Gold5,
        Gold4,
        Gold3,
        Gold2,
        Gold1,
        Platinum5,
        Platinum4,
        Platinum3,
        Platinum2,
        Platinum1,
        Diamond5,
        Diamond4,
        Diamond3,
        Diamond2,
        Diamond1,
        Master5,
        Master4,
        Master3,
        Master2,
        Master1,
        Ace,
    }

    public enum LadderTournamentResult
    {
        Success,
        Failed,
        InvalidToken,
        NoScore,
    }

    /// <summary>
    /// Carried by ReplyUnlockLevel in IClientService.
    /// </summary>
    [IgnoreEnumValidation]
    public enum LevelResult
    {
        Success,
        InvalidLevelID,
        InvalidCount,
        LockedLevelChapter,
        LockedLevel,
        NotEnoughChallengeCount,
        NotEnoughHeart,
        NotEnoughStarNumber,
        NotEnoughLevelTicket,
        NotStarted,
        ChallengeCountReachMax,
        ResetChallengeCountReachUpperLimit,
        ALreadyUnlockChapter,
        InvalidChapterID,
        NotEnoughGold,
        NotEnoughRuble,
        NotUsePayForUnlock,
    }

    /// <summary>
    /// Also used for logout and reconnect replies, not only for login.
    /// </summary>
    public enum LoginResult
    {
        Success,
        InvalidArgument,
        AccountNotExists,
        AccountPasswordNotMatch,
        InvalidLoginToken,
    }

    /// <summary>
    /// Has the same members and values as NoticeboardContentType, but it is a separate type, so
    /// converting between the two needs a cast.
    /// </summary>
    public enum MailContentType
    {
        RichText,
        Html,
        URL,
    }

    /// <summary>
    /// Never is 0, so an unset MailExpireType reads as Never.
    /// </summary>
    public enum MailExpireType
    {
        Never,
        AfterSend,
        SpecifiedDateTime,
    }

    public enum MailResult
    {
        Success,
        InvalidMailID,
    }

    /// <summary>
    /// Unread is 0, so an unset MailState reads as Unread.
    /// </summary>
    public enum MailState
    {
        Unread,
        Read,
        RewardClaimed,
    }

    public enum MailType
    {
        System,
        User,
    }

    public enum NoticeboardContentType
    {
        RichText,
        Html,
        URL,
    }

    public enum NoticeboardResult
    {
        Success,
        InvalidChannelID,
    }

    /// <summary>
    /// Normal is 0 in each of the three popup button enums, so unset fields of these types read as
    /// Normal.
    /// </summary>
    public enum PopupBuyButtonText
    {
        Normal,
        Claim,
    }

    public enum PopupBuyButtonType
    {
        Normal,
        Cheat,
    }

    public enum PopupCloseButtonType
    {
        Normal,
        Dim,
    }

    /// <summary>
    /// None is 0, the value of an unset PopupCondition.
    /// </summary>
    public enum PopupCondition
    {
        None,
        ClearLevelSuccess,
        EnterRole,
        EnterPet,
        EnterWeapon,
        Other,
    }

    public enum PopupResult
    {
        Success,
        InvalidChannelID,
    }

    public enum RankResult
    {
        Success,
        InvalidScore,
        InvalidRankIndex,
        InvalidLevelScore,
        InvalidLevelScoreMessage,
    }

    public enum RemoveItemNewFlagResult
    {
        Success,
        InvalidID,
        InvalidType,
    }

    public enum ReplyPopupResult
    {
        Success,
        Failed,
        AlreadyPay,
    }

    public enum ReviveResult
    {
        Success,
        NotEnoughGold,
        NotEnoughRuble,
        NotEnoughSoul,
        Fail,
    }

    /// <summary>
    /// Carried by ReplySelectPlayerAvatar in IClientService and IClientServiceDesign.
    /// </summary>
    public enum SelectionResult
    {
        Success,
        InvalidID,
        InvalidSlot,
        InvalidWeapon,
        FeatureLocked,
        AlreadySelected,
        InvalidType,
        NotMatch,
        CountNotEnough,
    }

    /// <summary>
    /// Passed to NotifyError; None is 0, the value of an unset ServerError.
    /// </summary>
    public enum ServerError
    {
        None,
        InvalidSession,
    }
}
