/*
 * Lists the same 20 requests and signatures as IServerService, but SetUserGold comes before the
 * diamond and fragment setters. Neither interface extends the other, so implementing one does not
 * implement the other.
 */
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad
{
    public interface IServerServiceDesign
    {
        void CreateAccount(string username, string password);
        void Login(string username, string password);
        void Logout();
        void SetUsername(string username);
        void SetUserIcon(string icon);
        void SetCurrentLevel(int level);
        void SetUserGold(int gold);
        void SetUserDiamond(int diamond);
        void SetUserFragments(string itemID, int amount);
        void SetUserCollectionsItem(string itemType, string itemName);
        void GetPlayerData();
        void GetInventoryData();
        void GetStateData();
        void GameOverSettlement(int rank);
        void UnlockItems(string itemID, ItemType itemType, int count);
        void UnlockLevel(int levelID, string timeConsume);                // 解锁关卡     
        void SelectPlayerAvatar(string itemId);
        void RefreshTermlyState();
        void ClaimTermlyReward(string itemID, ItemType itemType, int count);
        /// <summary>
        /// ClaimDailyReward takes no arguments; the reply with the matching name carries a
        /// DailyRewardResult and a RewardReplyMessage.
        /// </summary>
        void ClaimDailyReward();
    }

}
