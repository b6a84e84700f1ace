/*
 * Explicit numeric codes for network messages: replies and pushes to the client, admin RPCs, and
 * client requests to the server. Member names match the IClientNetworkService and
 * IServerNetworkServiceDesign methods one for one. The codes are fixed by value and are not
 * sequential, so reordering members leaves them unchanged.
 */
namespace Gravity.ColorRoad
{
    public enum ClientNetworkServiceMsgType
    {
        /// <summary>
        /// This code and the codes of ReplyLogin, ReplyLogout, ReplySetUsername and
        /// ReplySetUserIcon equal the codes with the same names in ClientServiceMsgType.
        /// </summary>
        ReplyCreateAccount = 39017,
        ReplyLogin = 60295,
        ReplyLogout = 46145,
        ReplyReconnect = 55608,
        ReplyGetServerVersion = 23190,
        ReplySetUsername = 38905,
        ReplySetUserIcon = 17426,
        ReplySetPlayerLevel = 55331,
        ReplySetDeviceToken = 49423,
        ReplySetPlatformInfo = 6290,
        PushAccountData = 47000,
        PushGameStateData = 29861,
        PushMailboxData = 18766,
        PushSocialData = 18156,
        PushSystemEvent = 58754,
        ReplyReadMail = 55693,
        ReplySendServiceMail = 8785,
        ReplyDownloadCloudDocument = 1391,
        ReplyUploadCloudDocument = 50946,
        ReplySyncCloudDocument = 15988,
    }

    /// <summary>
    /// No interface here declares methods named AdminRPC0 to AdminRPC2.
    /// </summary>
    public enum ServerNetworkAdminServiceMsgType
    {
        AdminRPC0 = 13126,
        AdminRPC1 = 62343,
        AdminRPC2 = 62151,
    }

    public enum ServerNetworkServiceMsgType
    {
        CreateAccount = 3795,
        Login = 47378,
        Logout = 56275,
        Reconnect = 50356,
        GetServerVersion = 8152,
        SetUsername = 24157,
        SetUserIcon = 36278,
        SetPlayerLevel = 27444,
        SetDeviceToken = 29208,
        SetPlatformInfo = 5729,
        GetAccountData = 49181,
        GetGameStateData = 49799,
        GetMailboxData = 16075,
        GetSocialData = 50008,
        ReadMail = 38304,
        ClaimMailReward = 11975,
        /// <summary>
        /// StartLadderTournament and GetLadderLeaderboard have methods in
        /// IServerNetworkServiceDesign only, not in IServerNetworkService.
        /// </summary>
        StartLadderTournament = 13395,
        GetLadderRank = 35230,
        GetLadderLeaderboard = 16623,
        GetNoticeboard = 3955,
        RedeemGift = 5964,
        SendServiceMail = 11426,
        GetPopup = 54145,
        DownloadCloudDocument = 1810,
        UploadCloudDocument = 16464,
        SyncCloudDocument = 2737,
    }
}
