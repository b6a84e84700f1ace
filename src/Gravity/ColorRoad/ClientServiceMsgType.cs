/*
 * Numeric codes for messages sent to the client. Each of the 25 members shares its name with one
 * of the 25 IClientService methods. The codes are set explicitly and follow no order, so moving a
 * member does not change its value. ReplyCreateAccount, ReplyLogin, ReplyLogout, ReplySetUsername
 * and ReplySetUserIcon have the same codes as the members with those names in
 * ClientNetworkServiceMsgType.
 */
namespace Gravity.ColorRoad
{
    public enum ClientServiceMsgType
    {
        NotifyError = 12565,
        ReplyCreateAccount = 39017,
        ReplyLogin = 60295,
        ReplyLogout = 46145,
        ReplySetUserCurrentLevel = 61016,
        ReplySetUsername = 38905,
        ReplySetUserIcon = 17426,
        ReplySetUserGold = 22608,
        ReplySetUserDiamond = 31803,
        ReplySetUserFragments = 42870,
        PushPlayerData = 10033,
        PushInventoryData = 65508,
        PushStateData = 27345,
        ReplyGameOverSettlement = 14982,
        ReplyUnlockItems = 44173,
        ReplyUnlockLevel = 24051,
        ReplaySetUserCollectuons = 55682,
        ReplySelectPlayerAvatar = 31116,
        ReplySaveSaying = 4333,
        ReplySaveID = 12318,
        ReplyClaimTermlyReward = 318,
        ReplyRefreshTermlyState = 63914,
        ReplyRefreshTermlyAvatarState = 46876,
        ReplyClaimDailyReward = 3026,
        ReplyGetLastDayReward = 22426,
    }
}
