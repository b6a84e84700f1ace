/*
 * Routes incoming Lidgren messages to C# events. One shared instance builds a
 * NetworkMessageHandlers table at construction, mapping each 16-bit message type code to a private
 * handler. Each reply handler reads the message body in a fixed order, usually an Int32 result
 * code cast to an enum, sometimes followed by an id or a ReadObject payload. It then raises the
 * matching public event if anyone subscribed. Most push handlers skip decoding and hand the
 * message itself to subscribers as a NetBuffer. The Raise methods fire the same events from values
 * already in hand.
 */
using System;
using Lidgren.Network;
using UnityEngine;

namespace Gravity.ColorRoad
{
	public class ClientNetworkService
	{
		/// <summary>
		/// Logger tagged with this class's type, which is found by reflection on the current
		/// method.
		/// </summary>
		private static readonly ILogger logger = new UnityLogger (System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType);

		#region Singleton
		
		/// <summary>
		/// Holding the instance in a nested class ties its creation to the type initializer of
		/// Nested. The runtime runs that initializer once and in a thread-safe way, so no lock is
		/// needed.
		/// </summary>
		private class Nested
		{
			internal static readonly ClientNetworkService instance = new ClientNetworkService ();
		}
		
		/// <summary>
		/// Every caller gets the same object, so handler registrations and event subscriptions are
		/// shared by all of them.
		/// </summary>
		public static ClientNetworkService Instance
		{
			get { return Nested.instance; }
		}
		
		/// <summary>
		/// Private, so Instance is the only way to get an object. The handler table has to exist
		/// before RegisterHandlers fills it, which is why it is created first.
		/// </summary>
		private ClientNetworkService ()
		{
			handlers = new NetworkMessageHandlers ();
			RegisterHandlers ();
		}

		#endregion

		#region Reply消息

		/// <summary>
		/// Type-code-to-handler table filled once in the constructor. It is internal, so other code
		/// in the assembly can reach it.
		/// </summary>
		internal NetworkMessageHandlers handlers;

		private void RegisterHandler (UInt16 msgType , NetworkMessageDelegate handler)
		{
			handlers.RegisterHandler (msgType, handler);
		}
		
		/// <summary>
		/// Each code must match the one the server puts on that message. A message under a
		/// mismatched code reaches a reader that decodes a different field layout.
		/// </summary>
		void RegisterHandlers ()
		{
			RegisterHandler (39017, ReplyCreateAccount);
			RegisterHandler(60295, ReplyLogin);
			RegisterHandler(46145, ReplyLogout);
			RegisterHandler(55608, ReplyReconnect);
			RegisterHandler(23190, ReplyGetServerVersion);
			RegisterHandler(38905, ReplySetUsername);
			RegisterHandler(17426, ReplySetUserIcon);
			RegisterHandler(55331, ReplySetPlayerLevel);
			RegisterHandler(49423, ReplySetDeviceToken);
			RegisterHandler(6290, ReplySetPlatformInfo);
			RegisterHandler(47000, PushAccountData);
			RegisterHandler(29861, PushGameStateData);
			RegisterHandler(18766, PushMailboxData);
			RegisterHandler(18156, PushSocialData);
			RegisterHandler(58754, PushSystemEvent);
			RegisterHandler(55693, ReplyReadMail);
			RegisterHandler(8785, ReplySendServiceMail);
			RegisterHandler(1391, ReplyDownloadCloudDocument);
			RegisterHandler(50946, ReplyUploadCloudDocument);
			RegisterHandler(15988, ReplySyncCloudDocument);
		}

		public event Action<AccountResult> ReplyCreateAccountEvent;
		/// <summary>
		/// Reads one Int32 and casts it to AccountResult. A C# enum cast never fails, so a code
		/// with no matching member reaches subscribers as an unnamed value.
		/// </summary>
		private void ReplyCreateAccount (NetIncomingMessage im)
		{
			AccountResult result = (AccountResult)im.ReadInt32();
			if (ReplyCreateAccountEvent != null) {
				ReplyCreateAccountEvent (result);
			}
		}

		public event Action<LoginResult, LoginReplyMessage> ReplyLoginEvent;
		/// <summary>
		/// Field order is fixed: the Int32 result first, then a LoginReplyMessage through
		/// ReadObject. Swapping the two reads would misparse both. The reply is read whatever the
		/// result value is.
		/// </summary>
		private void ReplyLogin (NetIncomingMessage im)
		{
			LoginResult result = (LoginResult)im.ReadInt32();
			LoginReplyMessage reply = im.ReadObject<LoginReplyMessage> ();
			
			if (ReplyLoginEvent != null) {
				ReplyLoginEvent (result, reply);
			}
		}
		
		public event Action<LoginResult> ReplyLogoutEvent;
		/// <summary>
		/// Logout and reconnect reuse LoginResult as their result type.
		/// </summary>
		private void ReplyLogout (NetIncomingMessage im)
		{
			LoginResult result = (LoginResult)im.ReadInt32();
			if (ReplyLogoutEvent != null) {
				ReplyLogoutEvent (result);
			}
		}

		public event Action<LoginResult> ReplyReconnectEvent;
		private void ReplyReconnect (NetIncomingMessage im)
		{
			LoginResult result = (LoginResult)im.ReadInt32();
			if (ReplyReconnectEvent != null) {
				ReplyReconnectEvent (result);
			}
		}

		public event Action<int> ReplyGetServerVersionEvent;
		/// <summary>
		/// This Int32 is passed on raw as a version code, not cast to an enum.
		/// </summary>
		private void ReplyGetServerVersion (NetIncomingMessage im)
		{
			int versionCode = im.ReadInt32 ();
			if (ReplyGetServerVersionEvent != null) {
				ReplyGetServerVersionEvent (versionCode);
			}
		}

		public event Action<AccountResult> ReplySetUsernameEvent;
		private void ReplySetUsername (NetIncomingMessage im)
		{
			AccountResult result = (AccountResult)im.ReadInt32();
			if (ReplySetUsernameEvent != null) {
				ReplySetUsernameEvent (result);
			}
		}
		
		public event Action<AccountResult> ReplySetUserIconEvent;
		/// <summary>
		/// Same shape as ReplySetUsername: one Int32 read as AccountResult.
		/// </summary>
		private void ReplySetUserIcon (NetIncomingMessage im)
		{
			AccountResult result = (AccountResult)im.ReadInt32();
			if (ReplySetUserIconEvent != null) {
				ReplySetUserIconEvent (result);
			}
		}
		
		public event Action<GameStateResult> ReplySetPlayerLevelEvent;
		/// <summary>
		/// Uses GameStateResult, unlike the account setters around it.
		/// </summary>
		private void ReplySetPlayerLevel (NetIncomingMessage im)
		{
			GameStateResult result = (GameStateResult)im.ReadInt32();
			if (ReplySetPlayerLevelEvent != null) {
				ReplySetPlayerLevelEvent (result);
			}
		}
		
		public event Action<AccountResult> ReplySetDeviceTokenEvent;
		private void ReplySetDeviceToken (NetIncomingMessage im)
		{
			AccountResult result = (AccountResult)im.ReadInt32();
			if (ReplySetDeviceTokenEvent != null) {
				ReplySetDeviceTokenEvent (result);
			}
		}

		public event Action<AccountResult> ReplySetPlatformInfoEvent;
		private void ReplySetPlatformInfo (NetIncomingMessage im)
		{
			AccountResult result = (AccountResult)im.ReadInt32();
			if (ReplySetPlatformInfoEvent != null) {
				ReplySetPlatformInfoEvent (result);
			}
		}

		#endregion
		
		#region Push消息
		
		/// <summary>
		/// 账号数据推送
		/// </summary>
		public event Action<NetBuffer> PushAccountDataEvent;
		/// <summary>
		/// Passes the incoming message itself, upcast to NetBuffer, without reading it. Subscribers
		/// decode from its current read position. With several subscribers they share that one
		/// position, so each reads from wherever the one before it left off.
		/// </summary>
		private void PushAccountData (NetIncomingMessage im)
		{
			NetBuffer reply = im;
			if (PushAccountDataEvent != null) {
				PushAccountDataEvent (reply);
			}
		}
		
		/// <summary>
		/// 游戏状态推送
		/// </summary>
		public event Action<NetBuffer> PushGameStateDataEvent;
		/// <summary>
		/// Same hand-off as PushAccountData: the raw message goes to subscribers undecoded.
		/// </summary>
		private void PushGameStateData (NetIncomingMessage im)
		{
			NetBuffer reply = im;
			if (PushGameStateDataEvent != null) {
				PushGameStateDataEvent (reply);
			}
		}
		
		/// <summary>
		/// 邮箱数据推送
		/// </summary>
		public event Action<NetBuffer> PushMailboxDataEvent;
		private void PushMailboxData (NetIncomingMessage im)
		{
			NetBuffer reply = im;
			if (PushMailboxDataEvent != null) {
				PushMailboxDataEvent (reply);
			}
		}
		
		/// <summary>
		/// 社交数据推送
		/// </summary>
		public event Action<NetBuffer> PushSocialDataEvent;
		private void PushSocialData (NetIncomingMessage im)
		{
			NetBuffer reply = im;
			if (PushSocialDataEvent != null) {
				PushSocialDataEvent (reply);
			}
		}
		
		/// <summary>
		/// 推送系统事件
		/// </summary>
		public event Action<SystemEventMessage> PushSystemEventEvent;
		/// <summary>
		/// Unlike the other pushes, this one decodes a SystemEventMessage with ReadObject before
		/// raising the event.
		/// </summary>
		private void PushSystemEvent (NetIncomingMessage im)
		{
			SystemEventMessage msg = im.ReadObject<SystemEventMessage> ();
			if (PushSystemEventEvent != null) {
				PushSystemEventEvent (msg);
			}
		}

		#endregion
		
		#region Reply邮件消息
		
		public event Action<MailResult, int> ReplyReadMailEvent;
		/// <summary>
		/// Reads the MailResult first, then the mail id as a second Int32. Both are passed on, so a
		/// subscriber can tell which mail the result belongs to.
		/// </summary>
		private void ReplyReadMail (NetIncomingMessage im)
		{
			var result = (MailResult)im.ReadInt32();
			var mailID = im.ReadInt32 ();
			if (ReplyReadMailEvent != null) {
				ReplyReadMailEvent (result, mailID);
			}
		}

		public event Action<ServiceMailResult> ReplySendServiceMailEvent;
		/// <summary>
		/// One Int32 read as ServiceMailResult.
		/// </summary>
		private void ReplySendServiceMail (NetIncomingMessage im)
		{
			ServiceMailResult result = (ServiceMailResult)im.ReadInt32();
			if (ReplySendServiceMailEvent != null) {
				ReplySendServiceMailEvent (result);
			}
		}

		#endregion
		
		#region Reply云文档消息

		public event Action<CloudStorageResult, CloudDocumentPackage> ReplyDownloadCloudDocumentEvent;
		/// <summary>
		/// Result first, then a CloudDocumentPackage through ReadObject. The package is read
		/// whatever the result value is.
		/// </summary>
		private void ReplyDownloadCloudDocument (NetIncomingMessage im)
		{
			CloudStorageResult result = (CloudStorageResult)im.ReadInt32();
			CloudDocumentPackage package = im.ReadObject<CloudDocumentPackage> ();
			if (ReplyDownloadCloudDocumentEvent != null) {
				ReplyDownloadCloudDocumentEvent (result, package);
			}
		}

		public event Action<CloudStorageResult> ReplyUploadCloudDocumentEvent;
		/// <summary>
		/// Upload and sync replies carry only the CloudStorageResult code.
		/// </summary>
		private void ReplyUploadCloudDocument (NetIncomingMessage im)
		{
			CloudStorageResult result = (CloudStorageResult)im.ReadInt32();
			if (ReplyUploadCloudDocumentEvent != null) {
				ReplyUploadCloudDocumentEvent (result);
			}
		}

		public event Action<CloudStorageResult> ReplySyncCloudDocumentEvent;
		private void ReplySyncCloudDocument (NetIncomingMessage im)
		{
			CloudStorageResult result = (CloudStorageResult)im.ReadInt32 ();
			if (ReplySyncCloudDocumentEvent != null) {
				ReplySyncCloudDocumentEvent (result);
			}
		}

		#endregion

		#region RaiseEvent

		/// <summary>
		/// Lets code that already holds a result fire the same event a network reply would, without
		/// a NetIncomingMessage. Subscribers receive the same arguments either way.
		/// </summary>
		public void RaiseReplyCreateAccountEvent (AccountResult result)
		{
			if (ReplyCreateAccountEvent != null) {
				ReplyCreateAccountEvent (result);
			}
		}

		/// <summary>
		/// The reply object is passed on as given; nothing here checks it, so any LoginReplyMessage
		/// the caller built, or null, reaches subscribers.
		/// </summary>
		public void RaiseReplyLoginEvent (LoginResult result, LoginReplyMessage reply)
		{
			if (ReplyLoginEvent != null) {
				ReplyLoginEvent (result, reply);
			}	
		}

		public void RaiseReplyLogoutEvent (LoginResult result)
		{
			if (ReplyLogoutEvent != null) {
				ReplyLogoutEvent (result);
			}
		}

		public void RaiseReplyReconnectEvent (LoginResult result)
		{
			if (ReplyReconnectEvent != null) {
				ReplyReconnectEvent (result);
			}
		}

		public void RaiseReplyGetServerVersionEvent (int versionCode)
		{
			if (ReplyGetServerVersionEvent != null) {
				ReplyGetServerVersionEvent (versionCode);
			}
		}

		public void RaiseReplySetUsernameEvent (AccountResult result)
		{
			if (ReplySetUsernameEvent != null) {
				ReplySetUsernameEvent (result);
			}
		}

		public void RaiseReplySetUserIconEvent (AccountResult result)
		{
			if (ReplySetUserIconEvent != null) {
				ReplySetUserIconEvent (result);
			}
		}

		public void RaiseReplySetPlayerLevelEvent (GameStateResult result)
		{
			if (ReplySetPlayerLevelEvent != null) {
				ReplySetPlayerLevelEvent (result);
			}
		}

		public void RaiseReplySetDeviceTokenEvent (AccountResult result)
		{
			if (ReplySetDeviceTokenEvent != null) {
				ReplySetDeviceTokenEvent (result);
			}
		}

		public void RaiseReplySetPlatformInfoEvent (AccountResult result)
		{
			if (ReplySetPlatformInfoEvent != null) {
				ReplySetPlatformInfoEvent (result);
			}
		}

		/// <summary>
		/// The buffer is handed over as is, so subscribers read it from wherever its read position
		/// stands when this is called.
		/// </summary>
		public void RaisePushAccountDataEvent (NetBuffer buffer)
		{
			if (PushAccountDataEvent != null) {
				PushAccountDataEvent (buffer);
			}
		}

		public void RaisePushGameStateDataEvent (NetBuffer buffer)
		{
			if (PushGameStateDataEvent != null) {
				PushGameStateDataEvent (buffer);
			}
		}

		public void RaisePushMailboxDataEvent (NetBuffer buffer)
		{
			if (PushMailboxDataEvent != null) {
				PushMailboxDataEvent (buffer);
			}
		}

		public void RaisePushSocialDataEvent (NetBuffer buffer)
		{
			if (PushSocialDataEvent != null) {
				PushSocialDataEvent (buffer);
			}
		}

		/// <summary>
		/// Takes an already decoded SystemEventMessage, matching what PushSystemEvent builds from
		/// the wire.
		/// </summary>
		public void RaisePushSystemEventEvent (SystemEventMessage msg)
		{
			if (PushSystemEventEvent != null) {
				PushSystemEventEvent (msg);
			}
		}

		public void RaiseReplyReadMailEvent (MailResult result, int mailID)
		{
			if (ReplyReadMailEvent != null) {
				ReplyReadMailEvent (result, mailID);
			}
		}

		public void RaiseReplySendServiceMailEvent (ServiceMailResult result)
		{
			if (ReplySendServiceMailEvent != null) {
				ReplySendServiceMailEvent (result);
			}
		}

		/// <summary>
		/// Result and package go out together, in the same order the network handler reads them.
		/// </summary>
		public void RaiseReplyDownloadCloudDocumentEvent (CloudStorageResult result, CloudDocumentPackage package)
		{
			if (ReplyDownloadCloudDocumentEvent != null) {
				ReplyDownloadCloudDocumentEvent (result, package);
			}
		}

		public void RaiseReplyUploadCloudDocumentEvent (CloudStorageResult result)
		{
			if (ReplyUploadCloudDocumentEvent != null) {
				ReplyUploadCloudDocumentEvent (result);
			}
		}

		public void RaiseReplySyncCloudDocumentEvent (CloudStorageResult result)
		{
			if (ReplySyncCloudDocumentEvent != null) {
				ReplySyncCloudDocumentEvent (result);
			}
		}

		#endregion

		public IServerNetworkService ServerService { get; set; }
	}
}
