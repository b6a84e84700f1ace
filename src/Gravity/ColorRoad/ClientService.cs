/*
 * Turns each incoming server reply or push into a typed C# event that game code can subscribe to.
 * The private constructor of the lazily created singleton builds a NetworkMessageHandlers table
 * that maps each ClientServiceMsgType id to one private reader method. RemoteServer later merges
 * that table into NetworkCore, whose message loop calls the reader after it has consumed the
 * two-byte type id. Each reader pulls its fields off the message in a fixed order and raises the
 * matching event, and each public Raise method fires the same event from code instead of from the
 * wire.
 */
using System;
using System.Reflection;
using Lidgren.Network;

namespace Gravity.ColorRoad {
	/// <summary>
	/// 客户端业务层
	/// </summary>
	public class ClientService {
		private static readonly ILogger logger = new UnityLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
		#region 服务端接口
		/// <summary>
		/// Stays null until RemoteServer.Init assigns it a ServerServiceProxy built on the network
		/// client, so requests sent through ServerService before that point find no service.
		/// </summary>
		private IServerService serverService;
		public IServerService ServerService { get { return serverService; } set { serverService = value; } }
		#endregion
		
		/// <summary>
		/// Internal so that RemoteServer can pass this table to NetworkCore.Handlers.AddHandlers,
		/// which is how the readers registered here are reached from
		/// NetworkCore.ProcessDataMessage.
		/// </summary>
		internal NetworkMessageHandlers handlers;
		/// <summary>
		/// Registers 25 readers, one for each reply or push id; the cast to ushort matches the
		/// UInt16 type id that NetworkCore reads before it looks up a handler.
		/// </summary>
		private void RegisterHandlers() {
			RegisterHandler((ushort)ClientServiceMsgType.NotifyError, NotifyError);
			RegisterHandler((ushort)ClientServiceMsgType.ReplyCreateAccount, ReplyCreateAccount);
			RegisterHandler((ushort)ClientServiceMsgType.ReplyLogin, ReplyLogin);
			RegisterHandler((ushort)ClientServiceMsgType.ReplyLogout, ReplyLogout);
			RegisterHandler((ushort)ClientServiceMsgType.ReplySetUserCurrentLevel, ReplySetUserCurrentLevel);
			RegisterHandler((ushort)ClientServiceMsgType.ReplySetUsername, ReplySetUsername);
			RegisterHandler((ushort)ClientServiceMsgType.ReplySetUserIcon, ReplySetUserIcon);
			RegisterHandler((ushort)ClientServiceMsgType.ReplySetUserGold, ReplySetUserGold);
			RegisterHandler((ushort)ClientServiceMsgType.ReplySetUserDiamond, ReplySetUserDiamond);
			RegisterHandler((ushort)ClientServiceMsgType.ReplySetUserFragments, ReplySetUserFragments);
			RegisterHandler((ushort)ClientServiceMsgType.PushPlayerData, PushPlayerData);
			RegisterHandler((ushort)ClientServiceMsgType.PushInventoryData, PushInventoryData);
			RegisterHandler((ushort)ClientServiceMsgType.PushStateData, PushStateData);
			RegisterHandler((ushort)ClientServiceMsgType.ReplyGameOverSettlement, ReplyGameOverSettlement);
			RegisterHandler((ushort)ClientServiceMsgType.ReplyUnlockItems, ReplyUnlockItems);
			RegisterHandler((ushort)ClientServiceMsgType.ReplyUnlockLevel, ReplyUnlockLevel);
			RegisterHandler((ushort)ClientServiceMsgType.ReplaySetUserCollectuons, ReplaySetUserCollectuons);
			RegisterHandler((ushort)ClientServiceMsgType.ReplySelectPlayerAvatar, ReplySelectPlayerAvatar);
			RegisterHandler((ushort)ClientServiceMsgType.ReplySaveSaying, ReplySaveSaying);
			RegisterHandler((ushort)ClientServiceMsgType.ReplySaveID, ReplySaveID);
			RegisterHandler((ushort)ClientServiceMsgType.ReplyClaimTermlyReward, ReplyClaimTermlyReward);
			RegisterHandler((ushort)ClientServiceMsgType.ReplyRefreshTermlyState, ReplyRefreshTermlyState);
			RegisterHandler((ushort)ClientServiceMsgType.ReplyRefreshTermlyAvatarState, ReplyRefreshTermlyAvatarState);
			RegisterHandler((ushort)ClientServiceMsgType.ReplyClaimDailyReward, ReplyClaimDailyReward);
			RegisterHandler((ushort)ClientServiceMsgType.ReplyGetLastDayReward, ReplyGetLastDayReward);
		}
		/// <summary>
		/// 接收NotifyError的方法
		/// </summary>
		/// <param name="im"></param>
		private void NotifyError(NetIncomingMessage im) {
			// Reads one Int32 and casts it to ServerError; the cast does no range check, so a
			// number the enum does not name still arrives as a ServerError value, for example
			// (ServerError)999.
			ServerError error = (ServerError)im.ReadInt32();
			
			// An event with no subscribers is null, so this check avoids a NullReferenceException;
			// when nobody listens the decoded value is simply dropped.
			if(NotifyErrorEvent != null)
				NotifyErrorEvent(error);
		}
		
		/// <summary>
		/// 接收ReplyCreateAccount的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplyCreateAccount(NetIncomingMessage im) {
			// The server must write the result Int32 before the uid string, because the fields are
			// read back strictly in this order; if the order were swapped, both values would be
			// misread.
			AccountResult result = (AccountResult)im.ReadInt32();
			string uid = im.ReadString();
			
			if(ReplyCreateAccountEvent != null)
				ReplyCreateAccountEvent(result, uid);
		}
		
		/// <summary>
		/// 接收ReplyLogin的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplyLogin(NetIncomingMessage im) {
			// Same layout as account creation: an Int32 result followed by a string, which here is
			// the session id handed to ReplyLoginEvent.
			LoginResult result = (LoginResult)im.ReadInt32();
			string sessionId = im.ReadString();
			
			if(ReplyLoginEvent != null)
				ReplyLoginEvent(result, sessionId);
		}
		
		/// <summary>
		/// 接收ReplyLogout的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplyLogout(NetIncomingMessage im) {
			// Logout replies reuse LoginResult and carry only the result, with no string after it.
			LoginResult result = (LoginResult)im.ReadInt32();
			
			if(ReplyLogoutEvent != null)
				ReplyLogoutEvent(result);
		}
		
		/// <summary>
		/// 接收ReplySetUserCurrentLevel的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplySetUserCurrentLevel(NetIncomingMessage im) {
			// Carries only a SettlementResult; the same enum is shared by the gold, diamond,
			// fragments, game-over, save-saying, save-ID and collection replies, so subscribers
			// tell them apart by which event fired, not by the value.
			SettlementResult result = (SettlementResult)im.ReadInt32();
			
			if(ReplySetUserCurrentLevelEvent != null)
				ReplySetUserCurrentLevelEvent(result);
		}
		
		/// <summary>
		/// 接收ReplySetUsername的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplySetUsername(NetIncomingMessage im) {
			// Username and icon replies both reuse AccountResult and each read a single Int32.
			AccountResult result = (AccountResult)im.ReadInt32();
			
			if(ReplySetUsernameEvent != null)
				ReplySetUsernameEvent(result);
		}
		
		/// <summary>
		/// 接收ReplySetUserIcon的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplySetUserIcon(NetIncomingMessage im) {
			AccountResult result = (AccountResult)im.ReadInt32();
			
			if(ReplySetUserIconEvent != null)
				ReplySetUserIconEvent(result);
		}
		
		/// <summary>
		/// 接收ReplySetUserGold的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplySetUserGold(NetIncomingMessage im) {
			SettlementResult result = (SettlementResult)im.ReadInt32();
			
			if(ReplySetUserGoldEvent != null)
				ReplySetUserGoldEvent(result);
		}
		
		/// <summary>
		/// 接收ReplySetUserDiamond的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplySetUserDiamond(NetIncomingMessage im) {
			SettlementResult result = (SettlementResult)im.ReadInt32();
			
			if(ReplySetUserDiamondEvent != null)
				ReplySetUserDiamondEvent(result);
		}
		
		/// <summary>
		/// 接收ReplySetUserFragments的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplySetUserFragments(NetIncomingMessage im) {
			SettlementResult result = (SettlementResult)im.ReadInt32();
			
			if(ReplySetUserFragmentsEvent != null)
				ReplySetUserFragmentsEvent(result);
		}
		
		/// <summary>
		/// 接收PushPlayerData的方法
		/// </summary>
		/// <param name="im"></param>
		private void PushPlayerData(NetIncomingMessage im) {
			// Nothing is read here; the message is handed on as a NetBuffer, so the subscriber
			// parses the payload from the position just after the type id. NetworkCore.GetMessage
			// recycles the message as soon as this returns, so subscribers must finish reading it
			// before they return and must not keep the reference.
			NetBuffer buffer = im;

			if(PushPlayerDataEvent != null)
				PushPlayerDataEvent(buffer);
		}
		
		/// <summary>
		/// 接收PushInventoryData的方法
		/// </summary>
		/// <param name="im"></param>
		private void PushInventoryData(NetIncomingMessage im) {
			// Same pass-through as PushPlayerData, and the buffer must likewise be read completely
			// before the subscriber returns.
			NetBuffer buffer = im;

			if(PushInventoryDataEvent != null)
				PushInventoryDataEvent(buffer);
		}
		
		/// <summary>
		/// 接收PushStateData的方法
		/// </summary>
		/// <param name="im"></param>
		private void PushStateData(NetIncomingMessage im) {
			NetBuffer buffer = im;

			if(PushStateDataEvent != null)
				PushStateDataEvent(buffer);
		}
		
		/// <summary>
		/// 接收ReplyGameOverSettlement的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplyGameOverSettlement(NetIncomingMessage im) {
			// The game-over settlement reply also carries only a SettlementResult Int32.
			SettlementResult result = (SettlementResult)im.ReadInt32();
			
			if(ReplyGameOverSettlementEvent != null)
				ReplyGameOverSettlementEvent(result);
		}
		
		/// <summary>
		/// 接收ReplyUnlockItems的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplyUnlockItems(NetIncomingMessage im) {
			// Item unlocks answer with an InventoryResult, while level unlocks below answer with a
			// LevelResult; each is a single Int32.
			InventoryResult result = (InventoryResult)im.ReadInt32();
			
			if(ReplyUnlockItemsEvent != null)
				ReplyUnlockItemsEvent(result);
		}
		
		/// <summary>
		/// 接收ReplyUnlockLevel的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplyUnlockLevel(NetIncomingMessage im) {
			LevelResult result = (LevelResult)im.ReadInt32();
			
			if(ReplyUnlockLevelEvent != null)
				ReplyUnlockLevelEvent(result);
		}
		
		/// <summary>
		/// 接收ReplaySetUserCollectuons的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplaySetUserCollectuons(NetIncomingMessage im) {
			SettlementResult result = (SettlementResult)im.ReadInt32();
			
			if(ReplaySetUserCollectuonsEvent != null)
				ReplaySetUserCollectuonsEvent(result);
		}
		
		/// <summary>
		/// 接收ReplySelectPlayerAvatar的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplySelectPlayerAvatar(NetIncomingMessage im) {
			// Avatar selection answers with a SelectionResult, read as one Int32 like the other
			// single-result replies.
			SelectionResult result = (SelectionResult)im.ReadInt32();
			
			if(ReplySelectPlayerAvatarEvent != null)
				ReplySelectPlayerAvatarEvent(result);
		}
		
		/// <summary>
		/// 接收ReplySaveSaying的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplySaveSaying(NetIncomingMessage im) {
			SettlementResult result = (SettlementResult)im.ReadInt32();
			
			if(ReplySaveSayingEvent != null)
				ReplySaveSayingEvent(result);
		}
		
		/// <summary>
		/// 接收ReplySaveID的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplySaveID(NetIncomingMessage im) {
			SettlementResult result = (SettlementResult)im.ReadInt32();
			
			if(ReplySaveIDEvent != null)
				ReplySaveIDEvent(result);
		}
		
		/// <summary>
		/// 接收ReplyClaimTermlyReward的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplyClaimTermlyReward(NetIncomingMessage im) {
			// Reads an InventoryResult first and then the id of the claimed item as a string.
			InventoryResult result = (InventoryResult)im.ReadInt32();
			string itemID = im.ReadString();
			
			if(ReplyClaimTermlyRewardEvent != null)
				ReplyClaimTermlyRewardEvent(result, itemID);
		}
		
		/// <summary>
		/// 接收ReplyRefreshTermlyState的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplyRefreshTermlyState(NetIncomingMessage im) {
			// Unlike most replies there is no leading result code: the payload right after the
			// type id is read as a single ItemListMessage object.
			ItemListMessage message = (ItemListMessage)im.ReadObject(typeof(ItemListMessage));
			
			if(ReplyRefreshTermlyStateEvent != null)
				ReplyRefreshTermlyStateEvent(message);
		}
		
		/// <summary>
		/// 接收ReplyRefreshTermlyAvatarState的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplyRefreshTermlyAvatarState(NetIncomingMessage im) {
			// The avatar-state refresh reads only an InventoryResult, unlike the item-list refresh
			// above it.
			InventoryResult result = (InventoryResult)im.ReadInt32();
			
			if(ReplyRefreshTermlyAvatarStateEvent != null)
				ReplyRefreshTermlyAvatarStateEvent(result);
		}
		
		/// <summary>
		/// 接收ReplyClaimDailyReward的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplyClaimDailyReward(NetIncomingMessage im) {
			DailyRewardResult result = (DailyRewardResult)im.ReadInt32();
			// The DailyRewardResult Int32 comes first, so the RewardReplyMessage object read next
			// starts 32 bits after the type id.
			RewardReplyMessage reply = (RewardReplyMessage)im.ReadObject(typeof(RewardReplyMessage));
			
			if(ReplyClaimDailyRewardEvent != null)
				ReplyClaimDailyRewardEvent(result, reply);
		}
		
		/// <summary>
		/// 接收ReplyGetLastDayReward的方法
		/// </summary>
		/// <param name="im"></param>
		private void ReplyGetLastDayReward(NetIncomingMessage im) {
			DailyRewardResult result = (DailyRewardResult)im.ReadInt32();
			// Same layout as the termly claim, an Int32 result followed by an item id string, but
			// the result is typed DailyRewardResult.
			string itemID = im.ReadString();
			
			if(ReplyGetLastDayRewardEvent != null)
				ReplyGetLastDayRewardEvent(result, itemID);
		}
		
		/// <summary>
		/// NotifyError的事件，需要时订阅这个事件
		/// </summary>
		public event Action<ServerError> NotifyErrorEvent;
		/// <summary>
		/// The Raise methods fire an event with values supplied by code rather than read from a
		/// message, so subscribers receive the same call whether the data came over the network or
		/// not.
		/// </summary>
		public void RaiseNotifyErrorEvent(ServerError error) {
			if(NotifyErrorEvent != null)
				NotifyErrorEvent(error);
		}
		
		/// <summary>
		/// ReplyCreateAccount的事件，需要时订阅这个事件
		/// </summary>
		public event Action<AccountResult, string> ReplyCreateAccountEvent;
		/// <summary>
		/// The uid is passed through unchanged, so a null uid reaches subscribers as null.
		/// </summary>
		public void RaiseReplyCreateAccountEvent(AccountResult result, string uid) {
			if(ReplyCreateAccountEvent != null)
				ReplyCreateAccountEvent(result, uid);
		}
		
		/// <summary>
		/// ReplyLogin的事件，需要时订阅这个事件
		/// </summary>
		public event Action<LoginResult, string> ReplyLoginEvent;
		public void RaiseReplyLoginEvent(LoginResult result, string sessionId) {
			if(ReplyLoginEvent != null)
				ReplyLoginEvent(result, sessionId);
		}
		
		/// <summary>
		/// ReplyLogout的事件，需要时订阅这个事件
		/// </summary>
		public event Action<LoginResult> ReplyLogoutEvent;
		public void RaiseReplyLogoutEvent(LoginResult result) {
			if(ReplyLogoutEvent != null)
				ReplyLogoutEvent(result);
		}
		
		/// <summary>
		/// ReplySetUserCurrentLevel的事件，需要时订阅这个事件
		/// </summary>
		public event Action<SettlementResult> ReplySetUserCurrentLevelEvent;
		public void RaiseReplySetUserCurrentLevelEvent(SettlementResult result) {
			if(ReplySetUserCurrentLevelEvent != null)
				ReplySetUserCurrentLevelEvent(result);
		}
		
		/// <summary>
		/// ReplySetUsername的事件，需要时订阅这个事件
		/// </summary>
		public event Action<AccountResult> ReplySetUsernameEvent;
		public void RaiseReplySetUsernameEvent(AccountResult result) {
			if(ReplySetUsernameEvent != null)
				ReplySetUsernameEvent(result);
		}
		
		/// <summary>
		/// ReplySetUserIcon的事件，需要时订阅这个事件
		/// </summary>
		public event Action<AccountResult> ReplySetUserIconEvent;
		public void RaiseReplySetUserIconEvent(AccountResult result) {
			if(ReplySetUserIconEvent != null)
				ReplySetUserIconEvent(result);
		}
		
		/// <summary>
		/// ReplySetUserGold的事件，需要时订阅这个事件
		/// </summary>
		public event Action<SettlementResult> ReplySetUserGoldEvent;
		public void RaiseReplySetUserGoldEvent(SettlementResult result) {
			if(ReplySetUserGoldEvent != null)
				ReplySetUserGoldEvent(result);
		}
		
		/// <summary>
		/// ReplySetUserDiamond的事件，需要时订阅这个事件
		/// </summary>
		public event Action<SettlementResult> ReplySetUserDiamondEvent;
		public void RaiseReplySetUserDiamondEvent(SettlementResult result) {
			if(ReplySetUserDiamondEvent != null)
				ReplySetUserDiamondEvent(result);
		}
		
		/// <summary>
		/// ReplySetUserFragments的事件，需要时订阅这个事件
		/// </summary>
		public event Action<SettlementResult> ReplySetUserFragmentsEvent;
		public void RaiseReplySetUserFragmentsEvent(SettlementResult result) {
			if(ReplySetUserFragmentsEvent != null)
				ReplySetUserFragmentsEvent(result);
		}
		
		/// <summary>
		/// PushPlayerData的事件，需要时订阅这个事件
		/// </summary>
		public event Action<NetBuffer> PushPlayerDataEvent;
		public void RaisePushPlayerDataEvent(NetBuffer buffer) {
			if(PushPlayerDataEvent != null)
				PushPlayerDataEvent(buffer);
		}
		
		/// <summary>
		/// PushInventoryData的事件，需要时订阅这个事件
		/// </summary>
		public event Action<NetBuffer> PushInventoryDataEvent;
		public void RaisePushInventoryDataEvent(NetBuffer buffer) {
			if(PushInventoryDataEvent != null)
				PushInventoryDataEvent(buffer);
		}
		
		/// <summary>
		/// PushStateData的事件，需要时订阅这个事件
		/// </summary>
		public event Action<NetBuffer> PushStateDataEvent;
		public void RaisePushStateDataEvent(NetBuffer buffer) {
			if(PushStateDataEvent != null)
				PushStateDataEvent(buffer);
		}
		
		/// <summary>
		/// ReplyGameOverSettlement的事件，需要时订阅这个事件
		/// </summary>
		public event Action<SettlementResult> ReplyGameOverSettlementEvent;
		public void RaiseReplyGameOverSettlementEvent(SettlementResult result) {
			if(ReplyGameOverSettlementEvent != null)
				ReplyGameOverSettlementEvent(result);
		}
		
		/// <summary>
		/// ReplyUnlockItems的事件，需要时订阅这个事件
		/// </summary>
		public event Action<InventoryResult> ReplyUnlockItemsEvent;
		public void RaiseReplyUnlockItemsEvent(InventoryResult result) {
			if(ReplyUnlockItemsEvent != null)
				ReplyUnlockItemsEvent(result);
		}
		
		/// <summary>
		/// ReplyUnlockLevel的事件，需要时订阅这个事件
		/// </summary>
		public event Action<LevelResult> ReplyUnlockLevelEvent;
		public void RaiseReplyUnlockLevelEvent(LevelResult result) {
			if(ReplyUnlockLevelEvent != null)
				ReplyUnlockLevelEvent(result);
		}
		
		/// <summary>
		/// ReplaySetUserCollectuons的事件，需要时订阅这个事件
		/// </summary>
		public event Action<SettlementResult> ReplaySetUserCollectuonsEvent;
		public void RaiseReplaySetUserCollectuonsEvent(SettlementResult result) {
			if(ReplaySetUserCollectuonsEvent != null)
				ReplaySetUserCollectuonsEvent(result);
		}
		
		/// <summary>
		/// ReplySelectPlayerAvatar的事件，需要时订阅这个事件
		/// </summary>
		public event Action<SelectionResult> ReplySelectPlayerAvatarEvent;
		public void RaiseReplySelectPlayerAvatarEvent(SelectionResult result) {
			if(ReplySelectPlayerAvatarEvent != null)
				ReplySelectPlayerAvatarEvent(result);
		}
		
		/// <summary>
		/// ReplySaveSaying的事件，需要时订阅这个事件
		/// </summary>
		public event Action<SettlementResult> ReplySaveSayingEvent;
		public void RaiseReplySaveSayingEvent(SettlementResult result) {
			if(ReplySaveSayingEvent != null)
				ReplySaveSayingEvent(result);
		}
		
		/// <summary>
		/// ReplySaveID的事件，需要时订阅这个事件
		/// </summary>
		public event Action<SettlementResult> ReplySaveIDEvent;
		public void RaiseReplySaveIDEvent(SettlementResult result) {
			if(ReplySaveIDEvent != null)
				ReplySaveIDEvent(result);
		}
		
		/// <summary>
		/// ReplyClaimTermlyReward的事件，需要时订阅这个事件
		/// </summary>
		public event Action<InventoryResult, string> ReplyClaimTermlyRewardEvent;
		public void RaiseReplyClaimTermlyRewardEvent(InventoryResult result, string itemID) {
			if(ReplyClaimTermlyRewardEvent != null)
				ReplyClaimTermlyRewardEvent(result, itemID);
		}
		
		/// <summary>
		/// ReplyRefreshTermlyState的事件，需要时订阅这个事件
		/// </summary>
		public event Action<ItemListMessage> ReplyRefreshTermlyStateEvent;
		/// <summary>
		/// The message object is passed by reference without a copy or a null check, so subscribers
		/// receive exactly what the caller gave.
		/// </summary>
		public void RaiseReplyRefreshTermlyStateEvent(ItemListMessage message) {
			if(ReplyRefreshTermlyStateEvent != null)
				ReplyRefreshTermlyStateEvent(message);
		}
		
		/// <summary>
		/// ReplyRefreshTermlyAvatarState的事件，需要时订阅这个事件
		/// </summary>
		public event Action<InventoryResult> ReplyRefreshTermlyAvatarStateEvent;
		public void RaiseReplyRefreshTermlyAvatarStateEvent(InventoryResult result) {
			if(ReplyRefreshTermlyAvatarStateEvent != null)
				ReplyRefreshTermlyAvatarStateEvent(result);
		}
		
		/// <summary>
		/// ReplyClaimDailyReward的事件，需要时订阅这个事件
		/// </summary>
		public event Action<DailyRewardResult, RewardReplyMessage> ReplyClaimDailyRewardEvent;
		/// <summary>
		/// Both values are forwarded as given; a null reply reaches subscribers unchanged.
		/// </summary>
		public void RaiseReplyClaimDailyRewardEvent(DailyRewardResult result, RewardReplyMessage reply) {
			if(ReplyClaimDailyRewardEvent != null)
				ReplyClaimDailyRewardEvent(result, reply);
		}
		
		/// <summary>
		/// ReplyGetLastDayReward的事件，需要时订阅这个事件
		/// </summary>
		public event Action<DailyRewardResult, string> ReplyGetLastDayRewardEvent;
		public void RaiseReplyGetLastDayRewardEvent(DailyRewardResult result, string itemID) {
			if(ReplyGetLastDayRewardEvent != null)
				ReplyGetLastDayRewardEvent(result, itemID);
		}

		#region 单例
		/// <summary>
		/// The static field is created by the CLR type initializer the first time Instance is read,
		/// which gives lazy creation that runs only once, even when several threads read Instance.
		/// </summary>
		private class Nested {
			internal static readonly ClientService instance = new ClientService();
		}
		
		/// <summary>
		/// Every access returns the same object, so the handler table and every event subscription
		/// are shared across the whole game.
		/// </summary>
		public static ClientService Instance { get { return Nested.instance; } }
		
		/// <summary>
		/// The handler table is created and filled here, so every reply id reaches its event.
		/// </summary>
		private ClientService() {
			// The table must exist before RegisterHandlers runs, because each registration writes
			// into it.
			handlers = new NetworkMessageHandlers();
			RegisterHandlers();
		}
		
		#endregion
		
		/// <summary>
		/// A thin wrapper around the table created in the constructor; it depends on handlers
		/// already being assigned, which the constructor's order of steps guarantees.
		/// </summary>
		private void RegisterHandler(ushort msgType, NetworkMessageDelegate handler) {
			handlers.RegisterHandler(msgType, handler);
		}
	}
}
