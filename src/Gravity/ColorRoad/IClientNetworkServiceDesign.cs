/*
 * Declares the same 20 callbacks as IClientNetworkService, in the same order and with the same
 * signatures. The two interfaces are not linked in the type system. A class that implements one
 * does not implement the other, and a change to one list does not carry over to the other.
 */
namespace Gravity.ColorRoad
{
    public interface IClientNetworkServiceDesign
    {        
        void ReplyCreateAccount(AccountResult result);
        void ReplyLogin(LoginResult result, LoginReplyMessage reply);
        void ReplyLogout(LoginResult result);
        void ReplyReconnect(LoginResult result);
        void ReplyGetServerVersion(int versionCode);
        void ReplySetUsername(AccountResult result);
        void ReplySetUserIcon(AccountResult result);
        void ReplySetPlayerLevel(GameStateResult result);
        void ReplySetDeviceToken(AccountResult result);
        void ReplySetPlatformInfo(AccountResult result);
        void PushAccountData(Lidgren.Network.NetBuffer buffer);
        void PushGameStateData(Lidgren.Network.NetBuffer buffer);
        void PushMailboxData(Lidgren.Network.NetBuffer buffer);
        void PushSocialData(Lidgren.Network.NetBuffer buffer);
        /// <summary>
        /// Like its counterpart, PushSystemEvent is the one push that receives a typed message
        /// instead of a NetBuffer.
        /// </summary>
        void PushSystemEvent(SystemEventMessage msg);
        void ReplyReadMail(MailResult result, int mailID);
        void ReplySendServiceMail(ServiceMailResult result);
        void ReplyDownloadCloudDocument(CloudStorageResult result, CloudDocumentPackage package);
        void ReplyUploadCloudDocument(CloudStorageResult result);
        void ReplySyncCloudDocument(CloudStorageResult result);
    }   
}
