/*
 * Holds the same 25 callbacks and signatures as IClientService, but the current-level, gold,
 * diamond and fragment replies come in a different order. Nothing in the type system links the two
 * interfaces, so an implementation of one is not an implementation of the other.
 */
namespace Gravity.ColorRoad
{
    public interface IClientServiceDesign
    {
        void NotifyError(ServerError error);
        /// <summary>
        /// Account creation returns a uid together with the AccountResult, while login returns a
        /// session ID.
        /// </summary>
        void ReplyCreateAccount(AccountResult result, string uid);
        void ReplyLogin(LoginResult result, string sessionId);
        void ReplyLogout(LoginResult result);
        void ReplySetUserCurrentLevel(SettlementResult result);
        void ReplySetUsername(AccountResult result);
        void ReplySetUserIcon(AccountResult result);
        void ReplySetUserGold(SettlementResult result);
        void ReplySetUserDiamond(SettlementResult result);
        void ReplySetUserFragments(SettlementResult result);
        void PushPlayerData(Lidgren.Network.NetBuffer buffer);
        void PushInventoryData(Lidgren.Network.NetBuffer buffer);
        void PushStateData(Lidgren.Network.NetBuffer buffer);
        void ReplyGameOverSettlement(SettlementResult result);
        void ReplyUnlockItems(InventoryResult result);
        void ReplyUnlockLevel(LevelResult result);
        void ReplaySetUserCollectuons(SettlementResult result);
        void ReplySelectPlayerAvatar(SelectionResult result);
        void ReplySaveSaying(SettlementResult result);
        void ReplySaveID(SettlementResult result);
        /// <summary>
        /// Termly reward claims report the item ID alongside the InventoryResult; the termly state
        /// refresh gets an ItemListMessage and no result code.
        /// </summary>
        void ReplyClaimTermlyReward(InventoryResult result, string itemID);
        void ReplyRefreshTermlyState(ItemListMessage message);
        void ReplyRefreshTermlyAvatarState(InventoryResult result);
        void ReplyClaimDailyReward(DailyRewardResult result, RewardReplyMessage reply);
        void ReplyGetLastDayReward(DailyRewardResult result, string itemID);
    }
}
