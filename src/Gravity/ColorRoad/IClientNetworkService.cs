/*
 * Callbacks the client network layer receives. Reply methods carry a result enum, and most pair by
 * name with a request in IServerNetworkService, such as ReplyLogin with Login. Push methods
 * deliver data. Each of the 20 methods shares its name with one of the 20 members of
 * ClientNetworkServiceMsgType.
 */
namespace Gravity.ColorRoad
{
    public interface IClientNetworkService
    {
        void ReplyCreateAccount(AccountResult result);
        void ReplyLogin(LoginResult result, LoginReplyMessage reply);
        void ReplyLogout(LoginResult result);
        /// <summary>
        /// Reconnect and logout replies reuse LoginResult rather than having a result type of their
        /// own.
        /// </summary>
        void ReplyReconnect(LoginResult result);
        void ReplyGetServerVersion(int versionCode);
        void ReplySetUsername(AccountResult result);
        void ReplySetUserIcon(AccountResult result);
        void ReplySetPlayerLevel(GameStateResult result);
        void ReplySetDeviceToken(AccountResult result);
        void ReplySetPlatformInfo(AccountResult result);
        /// <summary>
        /// The Push*Data methods hand over the raw Lidgren NetBuffer, so the receiver reads the
        /// payload itself; PushSystemEvent gets a SystemEventMessage instead.
        /// </summary>
        void PushAccountData(Lidgren.Network.NetBuffer buffer);
        void PushGameStateData(Lidgren.Network.NetBuffer buffer);
        void PushMailboxData(Lidgren.Network.NetBuffer buffer);
        void PushSocialData(Lidgren.Network.NetBuffer buffer);
        void PushSystemEvent(SystemEventMessage msg);
        void ReplyReadMail(MailResult result, int mailID);
        void ReplySendServiceMail(ServiceMailResult result);
        /// <summary>
        /// Only the download reply carries a CloudDocumentPackage; upload and sync report just a
        /// CloudStorageResult.
        /// </summary>
        void ReplyDownloadCloudDocument(CloudStorageResult result, CloudDocumentPackage package);
        void ReplyUploadCloudDocument(CloudStorageResult result);
        void ReplySyncCloudDocument(CloudStorageResult result);
    }
}
