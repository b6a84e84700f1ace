/*
 * Callbacks the client receives from the game service. Each of its 25 methods shares its name with
 * a member of ClientServiceMsgType. Reply methods report a result enum, some with extra data such
 * as a uid, session ID, item ID or RewardReplyMessage. The Push*Data methods deliver raw NetBuffer
 * payloads for player, inventory and state.
 */
namespace Gravity.ColorRoad
{
    public interface IClientService
    {
        /// <summary>
        /// ServerError.None is 0, and InvalidSession is the only other value.
        /// </summary>
        void NotifyError(ServerError error);
        void ReplyCreateAccount(AccountResult result, string uid);
        void ReplyLogin(LoginResult result, string sessionId);
        void ReplyLogout(LoginResult result);
        void ReplySetUsername(AccountResult result);
        void ReplySetUserIcon(AccountResult result);
        void ReplySetUserDiamond(SettlementResult result);
        void ReplySetUserFragments(SettlementResult result);
        void ReplySetUserGold(SettlementResult result);
        void ReplySetUserCurrentLevel(SettlementResult result);
        void PushPlayerData(Lidgren.Network.NetBuffer buffer);
        void PushInventoryData(Lidgren.Network.NetBuffer buffer);
        void PushStateData(Lidgren.Network.NetBuffer buffer);
        void ReplyGameOverSettlement(SettlementResult result);
        void ReplyUnlockItems(InventoryResult result);
        void ReplyUnlockLevel(LevelResult result);
        /// <summary>
        /// The name is spelled exactly like the ClientServiceMsgType member it shares a name with.
        /// </summary>
        void ReplaySetUserCollectuons(SettlementResult result);
        void ReplySelectPlayerAvatar(SelectionResult result);
        void ReplySaveSaying(SettlementResult result);
        void ReplySaveID(SettlementResult result);
        void ReplyClaimTermlyReward(InventoryResult result, string itemID);
        void ReplyRefreshTermlyState(ItemListMessage message);
        void ReplyRefreshTermlyAvatarState(InventoryResult result);
        /// <summary>
        /// DailyRewardResult has TypeBSuccess as a second success value beside Success.
        /// </summary>
        void ReplyClaimDailyReward(DailyRewardResult result, RewardReplyMessage reply);
        void ReplyGetLastDayReward(DailyRewardResult result, string itemID);
    }
}
