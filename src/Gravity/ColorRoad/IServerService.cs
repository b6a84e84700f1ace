/*
 * Requests sent to the game service. Most pair by name with an IClientService reply, such as
 * SetUserGold with ReplySetUserGold and UnlockLevel with ReplyUnlockLevel. Currency setters pass
 * plain integer amounts.
 */
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad
{
    public interface IServerService
    {
        void CreateAccount(string username, string password);
        void Login(string username, string password);
        void Logout();
        void SetUsername(string username);
        void SetUserIcon(string icon);
        void SetCurrentLevel(int level);
        void SetUserDiamond(int diamond);
        void SetUserFragments(string itemID, int amount);
        /// <summary>
        /// Collection items are given by type and name as strings, unlike UnlockItems, which takes
        /// an ItemType.
        /// </summary>
        void SetUserCollectionsItem(string itemType, string itemName);
        void SetUserGold(int gold);
        void GetPlayerData();
        void GetInventoryData();
        void GetStateData();
        void GameOverSettlement(int rank);
        void UnlockItems(string itemID, ItemType itemType, int count);
        /// <summary>
        /// The time taken is passed as a string, not as a number.
        /// </summary>
        void UnlockLevel(int levelID, string timeConsume);                // 解锁关卡     
        void SelectPlayerAvatar(string itemId);
        void RefreshTermlyState();
        void ClaimTermlyReward(string itemID, ItemType itemType, int count);
        void ClaimDailyReward();
    }
}
