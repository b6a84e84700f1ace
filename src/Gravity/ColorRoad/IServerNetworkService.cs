/*
 * Requests the client sends to the network server. Every method name is also a member of
 * ServerNetworkServiceMsgType, which additionally lists StartLadderTournament and
 * GetLadderLeaderboard. Many requests pair by name with a Reply callback in IClientNetworkService,
 * such as Login with ReplyLogin.
 */
namespace Gravity.ColorRoad
{
    public interface IServerNetworkService
    {
        void CreateAccount(AccountArgs args);
        /// <summary>
        /// CreateAccount and Login take the same AccountArgs type.
        /// </summary>
        void Login(AccountArgs args);
        void Logout();
        void Reconnect(ReconnectArgs args);
        void GetServerVersion();
        void SetUsername(string username);
        void SetUserIcon(string icon);
        void SetPlayerLevel(int level);
        void SetDeviceToken(string deviceToken);
        void SetPlatformInfo(PlatformInfo info);
        void GetAccountData();
        void GetGameStateData();
        void GetMailboxData();
        void GetSocialData();
        void ReadMail(int mailID);
        void ClaimMailReward(int mailID);
        void GetLadderRank();
        void GetNoticeboard();
        void RedeemGift(string code);
        void SendServiceMail(ServiceMailMessage mail);
        void GetPopup();
        void DownloadCloudDocument();
        /// <summary>
        /// Upload sends a full CloudDocumentPackage, while sync sends only a CloudPatchPackage; the
        /// replies with matching names carry a CloudStorageResult.
        /// </summary>
        void UploadCloudDocument(CloudDocumentPackage package);
        void SyncCloudDocument(CloudPatchPackage args);
    }
}
