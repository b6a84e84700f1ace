/*
 * Declares the same requests as IServerNetworkService plus StartLadderTournament and
 * GetLadderLeaderboard. That makes 26 methods, one for each ServerNetworkServiceMsgType member of
 * the same name. It does not extend IServerNetworkService, and nothing in the type system keeps
 * the two lists alike.
 */
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad
{
    public interface IServerNetworkServiceDesign
    {
        void CreateAccount(AccountArgs args);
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
        void StartLadderTournament();                        
        void GetLadderRank();
        /// <summary>
        /// A leaderboard request names a LadderTournamentGroup and gives a start and an end as long
        /// values.
        /// </summary>
        void GetLadderLeaderboard(LadderTournamentGroup group, long start, long end);
        void GetNoticeboard();
        void RedeemGift(string code);
        void SendServiceMail(ServiceMailMessage mail);
        void GetPopup();
        void DownloadCloudDocument();
        void UploadCloudDocument(CloudDocumentPackage package);
        void SyncCloudDocument(CloudPatchPackage args);
    }
}
