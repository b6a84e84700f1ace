/*
 * Acts as an in-process game server. Init loads the player, inventory and state records from
 * DatabaseService; request handlers then change those records and answer through clientService
 * reply events. Most handlers follow the same order: validate and reply with an error result,
 * change the in-memory record, save it through the database, push the whole record to the client
 * with a Sync call, then raise the success reply. Item unlocks run through VertifyUnlock, which
 * checks the cost and sends its own failure reply, and then SpendUnlockCost, which charges the
 * cost and records the item. Session login and logout events switch the network mode, and a login
 * also requests remote data through ClientNetworkService.
 */
using System;

using Gravity.Util;
using Lidgren.Network;
using Gravity.Platform;
using Gravity.Data;
using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;

using Gravity.Log;
using RandomNumberGenerator = System.Security.Cryptography.RandomNumberGenerator;
using UniRx;
using System.Numerics;






namespace Gravity.ColorRoad
{
    public class LocalServerService : IServerService
    {
        /// <summary>
        /// GetCurrentMethod runs inside the static field initializer here, so DeclaringType
        /// resolves to LocalServerService without the type being written out.
        /// </summary>
        private static readonly ILogger logger = new UnityLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The three persisted records are read once in Init and changed in place by the handlers.
        /// They are written back only through SavePlayer, SaveInventory and SaveState.
        /// </summary>
        private Player player;
        private Inventory inventory;
        private State state;
        /// <summary>
        /// Both message objects are replaced on every login and stay null until the first one.
        /// </summary>
        private GameStateMessage gameStateMessage;
        private AccountMessage accountMessage;

        /// <summary>
        /// Nothing in this class assigns clientService, so it must be set before any Sync, Get or
        /// request handler runs, since they all dereference it.
        /// </summary>
        internal ClientService clientService;
        internal IServerNetworkService remoteServerService;

        private TimeService timeService;
        private DatabaseService database;
        private GameDataSet gameData;
        private ObjectiveManager objectiveManager;
        private System.Random random;

        private int startedStoryLevelID;
        private bool storyLevelStarted;
        private bool endlessLevelStarted;

        private TimeSpan endlessLevelElapseTime = TimeSpan.Zero;
        public GameStateMessage GameStateMessage { get { return gameStateMessage; } }
        public AccountMessage AccountMessage { get { return accountMessage; } }

        public event Action MessageCreated;
        private LadderTournamentGroup lastLadderGroup;
        private DateTime startEndlessLevelTime;
        private string ladderTournamentToken;

        public static LocalServerService Instance
        {
            get
            {
                return Nested.instance;
            }
        }

        /// <summary>
        /// The static constructor of this nested class runs once, on the first read of Instance, so
        /// the service is created lazily and the runtime creates only one instance even under
        /// concurrent first access.
        /// </summary>
        private class Nested
        {
            internal static readonly LocalServerService instance;

            static Nested()
            {
                instance = new LocalServerService();
            }
        }

        /// <summary>
        /// Order matters here: gameData is initialised before InitIAP reads its product table, and
        /// the records are read from the database after Load has run.
        /// </summary>
        public void Init()
        {
            int seed = Utility.GenerateRandomInt32();
            random = new System.Random(seed);
            objectiveManager = new ObjectiveManager();
            database = DatabaseService.Instance;
            bool success = database.Load();
            gameData = GameDataSet.Instance;
            gameData.Init();
            GameDataSet.Instance.Init();
            timeService = TimeService.Instance;

            player = database.FindPlayer();
            inventory = database.FindInventory();
            state = database.FindState();
            
            // Each Init adds one more subscription to these events and Shutdown removes one, so
            // Init and Shutdown must be called in pairs.
            ConnectionController.Instance.SessionController.LoggedIn += SessionController_LoggedIn;
            ConnectionController.Instance.SessionController.LoggedOut += SessionController_LoggedOut;
            InitRemote();
            InitIAP();
        }
        /// <summary>
        /// Checks for null before unsubscribing, in case the connection or session controller is
        /// already gone. Afterwards gameData is null, so Init must run again before any handler
        /// that reads the game data tables.
        /// </summary>
        public void Shutdown()
        {
            var loginSystem = ConnectionController.Instance;
            if (loginSystem != null && loginSystem.SessionController != null)
            {
                ConnectionController.Instance.SessionController.LoggedIn -= SessionController_LoggedIn;
                ConnectionController.Instance.SessionController.LoggedOut -= SessionController_LoggedOut;
            }
            ClearRemote();
            objectiveManager = null;
            gameData = null;
            database.Shutdown();
        }

        /// <summary>
        /// Replaces both message objects and raises MessageCreated before any of the five remote
        /// data requests goes out. Only after the requests does the mode switch to Online.
        /// </summary>
        private void SessionController_LoggedIn()
        {
            gameStateMessage = new GameStateMessage();
            accountMessage = new AccountMessage();
            MessageCreated?.Invoke();
            ClientNetworkService.Instance.ServerService.GetGameStateData();
            ClientNetworkService.Instance.ServerService.GetAccountData();
            ClientNetworkService.Instance.ServerService.GetMailboxData();
            ClientNetworkService.Instance.ServerService.GetSocialData();
            ClientNetworkService.Instance.ServerService.GetPopup();
            this.networkMode = NetworkMode.Online;
            NetworkModeChanged?.Invoke();
        }
        /// <summary>
        /// Only the mode changes on logout; the message objects from the last login are kept.
        /// </summary>
        private void SessionController_LoggedOut()
        {
            this.networkMode = NetworkMode.Offline;
            NetworkModeChanged?.Invoke();
        }

        #region Player

        /// <summary>
        /// The inventory is repaired first (default unlocks are added and expired termly items are
        /// marked). Then all three records are saved before all three are pushed, so the client
        /// receives what was just written.
        /// </summary>
        public void BeginGame()
        {
            var localtime = TimeUtility.Now();


            VerifyDefaultUnlockItemToInventory();
            VerifyTermlyData();

            SavePlayer();
            SaveState();
            SaveInventory();

            SyncPlayer();
            SyncState();
            SyncInventory();
        }
        /// <summary>
        /// Writes all three records without pushing anything to the client.
        /// </summary>
        public void EndGame()
        {
            SavePlayer();
            SaveInventory();
            SaveState();
        }
        private void DailyReset()
        {

        }
        /// <summary>
        /// Each Sync method sends the serialized buffer of the whole record through the matching
        /// clientService push event.
        /// </summary>
        public void SyncPlayer()
        {
            clientService.RaisePushPlayerDataEvent(player.GetMessageBuffer());
        }
        public void SyncInventory()
        {
            clientService.RaisePushInventoryDataEvent(inventory.GetMessageBuffer());
        }
        public void SyncState()
        {
            clientService.RaisePushStateDataEvent(state.GetMessageBuffer());
        }

        /// <summary>
        /// Each Save method hands the in-memory record to database.Update; handlers call it before
        /// the matching Sync.
        /// </summary>
        public void SavePlayer()
        {
            database.Update(player);
        }
        public void SaveInventory()
        {
            database.Update(inventory);
        }
        public void SaveState()
        {
            
            database.Update(state);
        }
        #endregion

        #region Account

        /// <summary>
        /// Account creation, login and logout reply Success at once and ignore their arguments; no
        /// account is checked or stored here.
        /// </summary>
        public void CreateAccount(string username, string password)
        {
            clientService.RaiseReplyCreateAccountEvent(AccountResult.Success, string.Empty);
        }
        public void Login(string username, string password)
        {
            clientService.RaiseReplyLoginEvent(LoginResult.Success, string.Empty);
        }
        public void Logout()
        {
            clientService.RaiseReplyLogoutEvent(LoginResult.Success);
        }
        /// <summary>
        /// Only a null or empty name is rejected with InvalidUsername; any other string is stored
        /// as given.
        /// </summary>
        public void SetUsername(string username)
        {

            if (string.IsNullOrEmpty(username))
            {
                clientService.RaiseReplySetUsernameEvent(AccountResult.InvalidUsername);
                return;
            }

            player.Username = username;
            SavePlayer();
            SyncPlayer();
            clientService.RaiseReplySetUsernameEvent(AccountResult.Success);
        }
        public void SetUserIcon(string icon)
        {
        }
        public void GetPlayerData()
        {
            SyncPlayer();
        }
        public void GetInventoryData()
        {
            SyncInventory();
        }
        public void GetStateData()
        {
            SyncState();
        }
        #endregion
        #region IAP
        /// <summary>
        /// Every product in the game data table is registered before provider.Init runs, and the
        /// purchase handlers are attached after it.
        /// </summary>
        void InitIAP()
        {
            var provider = ServiceProviderManager.Instance;
            foreach(var product in gameData.productDataDictionary.Values)
            {
                provider.Products.AddProductData(product);
            }
            provider.Init();
            provider.PurchaseSucceeded += OnPurchaseSucceeded;
            provider.PurchaseFailed += OnPurchaseFailed;
            provider.RestoreProductItem += OnRestoreProductItem;

        }

        private void OnRestoreProductItem(PurchaseArgs product)
        {
           
        }

        private void OnPurchaseFailed(PurchaseArgs product, string error)
        {
            
        }

        private void OnPurchaseSucceeded(PurchaseArgs product)
        {
            
        }

        #endregion
        #region Currency
        /// <summary>
        /// A negative amount is logged and clamped to zero, e.g. -5 gives 0 while 12 passes through
        /// as 12, so a spend never adds currency.
        /// </summary>
        private int CheckCurrencyAmount(int amount)
        {
            if (amount < 0)
            {
                logger.Warn("Value is negative");
            }
            return Math.Max(amount, 0);
        }
        /// <summary>
        /// The balance is not checked here. On the unlock path, VertifyUnlock calls CanAfford
        /// before SpendUnlockCost reaches Spend.
        /// </summary>
        public void SpendGold(int amount)
        {
            int _amount = CheckCurrencyAmount(amount);
            player.Gold -= _amount;
        }
        /// <summary>
        /// Lowers the item's fragment count by the checked amount; the entry is then removed and
        /// added back under the same key.
        /// </summary>
        public void SpendFragment(int amount, string itemID)
        {
            int _amount = CheckCurrencyAmount(amount);

            AvatarFagment temp;
            
            if(!inventory.AvatarFragments.TryGetValue(itemID, out temp))
            {
                logger.Warn("Have not find the object.");
                return;
            }

            // Removing and re-adding writes temp back under itemID, so the changed count lands in
            // the dictionary whether temp is a copy or a reference.
            temp.FragmentNum -= _amount;
            inventory.AvatarFragments.Remove(itemID);
            inventory.AvatarFragments.Add(itemID, temp);
        }
        /// <summary>
        /// CNY is accepted and charges nothing here; any unlisted type only logs an error.
        /// </summary>
        public void Spend(CurrencyType currency, int amount)
        {
            switch (currency)
            {
                case CurrencyType.Gold:
                    SpendGold(amount);
                    break;
                case CurrencyType.CNY:
                    break;

                default:
                    logger.Error("Invalid currency type {0}", currency);
                    break;
            }
        }
        /// <summary>
        /// The Gold comparison is inclusive, so a balance of 100 affords a price of 100. CNY always
        /// returns true, and unknown types log an error and return false.
        /// </summary>
        public bool CanAfford(CurrencyType currency, int price)
        {
            switch (currency)
            {
                case CurrencyType.Gold:
                    return player.Gold >= price;
                case CurrencyType.CNY:
                    return true;
                default:
                    logger.Error("Invalid currency type {0}", currency);
                    return false;
            }
        }
        #endregion
        #region Gameplay
        public void GameOverSettlement(int rank)
        {
        }
       
        #endregion

        #region Level

        /// <summary>
        /// A levelID of zero or less is rejected before anything is read. The already-unlocked test
        /// reads BagManager's StateMsg, while the write goes to this service's state.
        /// </summary>
        public void UnlockLevel(int levelID , string timeConsume)
        {
            if (levelID <= 0)
            {
                clientService.RaiseReplyUnlockLevelEvent(LevelResult.InvalidLevelID);
                return;
            }

            if (BagManager.Instance.StateMsg.LevelItems.ContainsKey(levelID))
            {
                var item = new LevelItem();
                item.TimeConsume = timeConsume;
                item.LevelID = levelID;

                // Remove does nothing when the key is absent, so the Add that follows works
                // whether or not state already holds the level; the entry gets the new timeConsume
                // and the reply is ALreadyUnlockChapter.
                state.LevelItems.Remove(levelID);
                state.LevelItems.Add(levelID, item);
                
                SaveState();
                SyncState();
                clientService.RaiseReplyUnlockLevelEvent(LevelResult.ALreadyUnlockChapter);
                return;

            }


            var levelItem = new LevelItem();
            levelItem.TimeConsume = timeConsume;
            levelItem.LevelID = levelID;
            state.LevelItems.Add(levelID, levelItem);

            SaveState();
            SyncState();
            clientService.RaiseReplyUnlockLevelEvent(LevelResult.Success);
        }

        #endregion

        #region Inventory
        /// <summary>
        /// Items that are already unlocked are rejected before the type is checked. Avatar unlocks
        /// check the cost, spend it, then fall through to the shared save, sync and reply; a track
        /// avatar's cost, from the assets table, is checked and spent at the top of that block.
        /// </summary>
        public void UnlockItems(string itemID, ItemType itemType, int count)
        {

            if (string.IsNullOrEmpty(itemID))
            {
                clientService.RaiseReplyUnlockItemsEvent(InventoryResult.InvalidItemID);
                return;
            }

            if (inventory.UnlockItems.ContainsKey(itemID))
            {
                clientService.RaiseReplyUnlockItemsEvent(InventoryResult.AlreadyBought);
                return;
            }

            switch (itemType)
            {
                case ItemType.Avatar:
                    {
                        // An avatar missing from the config table is answered as an invalid ID.
                        var data = gameData.GetAvatarData(itemID);
                        if (data == null)
                        {
                            clientService.RaiseReplyUnlockItemsEvent(InventoryResult.InvalidItemID);
                            return;
                        }

                        // VertifyUnlock has already sent the failure reply, so returning here
                        // sends nothing more.
                        if (!VertifyUnlock(data.UnlockItemID, data.UnlockType))
                        {
                            return;
                        }
                        SpendUnlockCost(data.UnlockItemID, data.UnlockType, itemID);
                        goto case ItemType.TrackAvatar;
                    }
                case ItemType.TrackAvatar:
                    {
                        // This case is also reached by the goto from the Avatar case; the type
                        // check keeps an avatar from being looked up in the assets table and
                        // charged a second time.
                        if (itemType == ItemType.TrackAvatar)
                        {
                            var assets = gameData.GetAssetsData(itemID);
                            if (assets == null)
                            {
                                clientService.RaiseReplyUnlockItemsEvent(InventoryResult.InvalidItemID);
                                return;
                            }
                            if (!VertifyUnlock(assets.UnlockItemID, assets.UnlockType))
                            {
                                return;
                            }
                            SpendUnlockCost(assets.UnlockItemID, assets.UnlockType, itemID);
                        }

                        // The player is saved along with the inventory because a currency unlock
                        // may have lowered the gold.
                        SavePlayer();
                        SaveInventory();

                        SyncPlayer();
                        SyncInventory();

                        clientService.RaiseReplyUnlockItemsEvent(InventoryResult.Success);
                        return;
                    }


                default:
                    clientService.RaiseReplyUnlockItemsEvent(InventoryResult.InvalidItemType);
                    break;
            }
        }
        /// <summary>
        /// Validity is judged only by the avatar config table; the inventory is not consulted
        /// before the avatar is set.
        /// </summary>
        public void SelectPlayerAvatar(string itemID)
        {
            if (string.IsNullOrEmpty(itemID))
            {
                clientService.RaiseReplySelectPlayerAvatarEvent(SelectionResult.InvalidID);
                return;
            }

            var avatarConfigData = gameData.GetAvatarData(itemID);
            if (avatarConfigData == null)
            {
                clientService.RaiseReplySelectPlayerAvatarEvent(SelectionResult.InvalidID);
                return;
            }

            player.CurrentAvatar = itemID;
            SavePlayer();
            SyncPlayer();



            clientService.RaiseReplySelectPlayerAvatarEvent(SelectionResult.Success);
        }
        #endregion

        #region Cheat

        /// <summary>
        /// CurrentLevelID moves only when the new level is exactly one past it, while ChooseLevelID
        /// is always set. With CurrentLevelID 4, level 5 sets both to 5; level 7 leaves
        /// CurrentLevelID at 4 and sets ChooseLevelID to 7.
        /// </summary>
        public void SetCurrentLevel(int level)
        {
            if (level <= 0)
            {
                clientService.RaiseReplySetUserCurrentLevelEvent(SettlementResult.InvalidID);
                return;
            }
            if (state.CurrentLevelID + 1 == level)
            {
                state.CurrentLevelID = level;
            }
            state.ChooseLevelID = level;
            SaveState();
            SyncState();



            clientService.RaiseReplySetUserCurrentLevelEvent(SettlementResult.success);
        }
        public void SetUserGold(int gold)
        {
            // A non-positive gold is answered with InvalidID and not added.
            if (gold <= 0)
            {
                clientService.RaiseReplySetUserGoldEvent(SettlementResult.InvalidID);
                return;
            }
            player.Gold += gold;
            SavePlayer();
            SyncPlayer();

            clientService.RaiseReplySetUserGoldEvent(SettlementResult.success);
        }
        /// <summary>
        /// A non-positive amount only logs and returns, with no reply. A new entry replies AddNew
        /// and an existing one replies success. ClaimDailyReward also calls this method for
        /// fragment rewards.
        /// </summary>
        public void SetUserFragments(string itemID , int amount)
        {
            if (amount <= 0)
            {
                UnityEngine.Debug.Log("Amount equals Zero.");
                return;
            }

            AvatarFagment fragment;
            if (!inventory.AvatarFragments.TryGetValue(itemID , out fragment))
            {
                fragment = new AvatarFagment();

                fragment.AvatarID = itemID;
                fragment.FragmentNum = amount;
                inventory.AvatarFragments.Add(itemID , fragment);
                UnityEngine.Debug.Log("Added new item in avatarFragments.");
                SaveInventory();
                SyncInventory();
                clientService.RaiseReplySetUserFragmentsEvent(SettlementResult.AddNew);
                return;
            }

            fragment.FragmentNum += amount;
            // Removing and re-adding stores the updated fragment under the same key.
            inventory.AvatarFragments.Remove(itemID);
            inventory.AvatarFragments.Add(itemID, fragment);
            
            SaveInventory();
            SyncInventory();
            clientService.RaiseReplySetUserFragmentsEvent(SettlementResult.success);
        }
        /// <summary>
        /// An itemType other than "Fragment" or "Gold" leaves the new entry empty, but it is still
        /// stored. Names already recorded for the level are merged in after the new name, skipping
        /// duplicates: stored Gold [a] plus new Gold b becomes [b, a].
        /// </summary>
        public void SetUserCollectionsItem(string itemType , string itemName)
        {
            var collectionItem = new CollectionItem();
            if (itemType == "Fragment")
            {
                collectionItem.FragmentNames.Add(itemName);
            }
            else if (itemType == "Gold")
            {
                collectionItem.GoldNames.Add(itemName);
            }

            // Entries are keyed by the currently chosen level, so SetCurrentLevel decides which
            // level a collection is recorded against.
            Dictionary<int, CollectionItem> collectionItems = player.CollectionItems.collectionItems;

            if(collectionItems.ContainsKey(state.ChooseLevelID))
            {
                CollectionItem tempItem;
                collectionItems.TryGetValue(state.ChooseLevelID, out tempItem);
                // The old entry is removed before the Add below, which would otherwise throw on
                // the existing key.
                collectionItems.Remove(state.ChooseLevelID);
                foreach(var value in tempItem.FragmentNames)
                {
                    if(!collectionItem.FragmentNames.Contains(value))
                    {
                        collectionItem.FragmentNames.Add(value);
                    }
                }
                foreach (var value in tempItem.GoldNames)
                {
                    if (!collectionItem.GoldNames.Contains(value))
                    {
                        collectionItem.GoldNames.Add(value);
                    }
                }
            }

            player.CollectionItems.collectionItems.Add(state.ChooseLevelID , collectionItem);
            SavePlayer();
            SyncPlayer();
            clientService.RaiseReplaySetUserCollectuonsEvent(SettlementResult.success);
            
        }
        /// <summary>
        /// Follows the same rule as SetUserGold: a non-positive count is rejected with InvalidID
        /// and nothing is added.
        /// </summary>
        public void SetUserDiamond(int diamond)
        {
            if (diamond <= 0)
            {
                clientService.RaiseReplySetUserDiamondEvent(SettlementResult.InvalidID);
                return;
            }
            player.Diamond += diamond;
            SavePlayer();
            SyncPlayer();


            clientService.RaiseReplySetUserDiamondEvent(SettlementResult.success);
        }
        #endregion

        #region Termly
        public void ClaimTermlyReward(string itemID, ItemType itemType, int count)
        {
            if (string.IsNullOrEmpty(itemID))
            {
                clientService.RaiseReplyClaimTermlyRewardEvent(InventoryResult.InvalidItemID, itemID);
                return;
            }

            TermlyItem item;
            // A claim at time t sets UnlockTime to t plus five minutes. A later VerifyTermlyData
            // that runs after that moment marks the item OverTime.
            var unlockTime = TimeUtility.Now() + new TimeSpan(0,5,0);

            // An existing item is rearmed as OnTime with the new deadline, and an unknown ID gets
            // a fresh item in state New.
            if (inventory.TermlyItems.TryGetValue(itemID, out item))
            {
                item.UnlockTime = unlockTime;
                item.State = TermlyState.OnTime;
            }

            else
            {
                item = new TermlyItem { ItemID = itemID, RefID = "", State = TermlyState.New, UnlockTime = unlockTime };
                inventory.TermlyItems.Add(itemID, item);
            }
            SaveInventory();
            SavePlayer();
            SyncInventory();
            SyncPlayer();
            clientService.RaiseReplyClaimTermlyRewardEvent(InventoryResult.Success, itemID);
        }
        #endregion

        #region DailyReward
        public void ClaimDailyReward()
        {
            var time = TimeUtility.Now();

            // A second claim on the same day is refused as AlreadyClaimed, and so is any claim
            // made while the clock reads earlier than the last sign time.
            if (TimeUtility.IsSameDay(player.LastSignTime, time))
            {
                clientService.RaiseReplyClaimDailyRewardEvent(DailyRewardResult.AlreadyClaimed, null);
                return;
            }
            
            if (player.LastSignTime > time)
            {
                clientService.RaiseReplyClaimDailyRewardEvent(DailyRewardResult.AlreadyClaimed, null);
                return;
            }
            // The day counts up to 7 and then wraps to 0. SignDays 6 gives day 7, SignDays 7 gives
            // day 0, and the next claim gives day 1.
            int day = player.SignDays + 1;

            if (player.SignDays >= 7)
            {
                day = 0;
            }
            // The sign counters change before the reward table is read. If no rewards exist for
            // that day, the method returns with them changed in memory and no save on that path.
            player.SignDays = day;
            player.LastSignTime = time;

            List<Reward> lstReward = new List<Reward>();
            
            var dayRewardList = gameData.GetDailyRewardData(day);
            if (dayRewardList == null)
            {
                clientService.RaiseReplyClaimDailyRewardEvent(DailyRewardResult.AlreadyClaimed, null);
                return;
            }
            
            foreach (var reward in dayRewardList.Rewards)
            {
                int count = reward.Amount;
                var data = reward.GetItemRef(); 
                lstReward.Add(new Reward(data , count));
                // Currency rewards always go to gold. Each fragment reward runs SetUserFragments,
                // which saves, syncs and raises its own reply. Reward types not listed here are
                // only reported in the reward message.
                switch (reward.ItemType)
                {
                    case ItemType.Currency:
                        player.Gold += count;
                        break;

                    case ItemType.Avatar:
                        inventory.AddUnlockItem(reward.ItemID, reward.Amount);
                        break;

                    case ItemType.TrackAvatar:
                        inventory.AddUnlockItem(reward.ItemID, reward.Amount);
                        break;

                    case ItemType.Fragment:
                        SetUserFragments(reward.ItemID, count);
                        break;
                }
            }

            SavePlayer();
            SaveInventory();
            SaveState();

            SyncPlayer();
            SyncInventory();
            SyncState();

            // Both the gold and the unlock success replies are raised on every successful claim,
            // whatever reward types the day held.
            clientService.RaiseReplySetUserGoldEvent(SettlementResult.success);
            clientService.RaiseReplyUnlockItemsEvent(InventoryResult.Success);

            var msg = new RewardReplyMessage { Rewards = lstReward};
            clientService.RaiseReplyClaimDailyRewardEvent(DailyRewardResult.Success, msg);



        }
        #endregion

        #region Termly
        /// <summary>
        /// Marks expired termly items, then saves, pushes and replies success with no other check.
        /// </summary>
        public void RefreshTermlyState()
        {
            VerifyTermlyData();
            SaveInventory();
            SyncInventory();
            clientService.RaiseReplyRefreshTermlyAvatarStateEvent(InventoryResult.Success);
        }

        /// <summary>
        /// Ad unlocks only need their table entry, while Currency unlocks also need CanAfford to
        /// pass. Fragment, KPI and any other type return true unchecked. Each failure sends its own
        /// reply, so callers simply return.
        /// </summary>
        private bool VertifyUnlock(string unlockID, UnlockType unlcokType)
        {
            switch (unlcokType)
            {
                case UnlockType.Ad:
                    {
                        var unlock = gameData.GetAdUnlockData(unlockID);
                        if (unlock == null)
                        {
                            clientService.RaiseReplyUnlockItemsEvent(InventoryResult.InvalidItemID);
                            return false;
                        }
                        break;
                    }

                case UnlockType.Currency:
                    {
                        var unlock = gameData.GetCurrencyUnlockData(unlockID);
                        if (unlock == null)
                        {
                            clientService.RaiseReplyUnlockItemsEvent(InventoryResult.InvalidItemID);
                            return false;
                        }
                        if (!CanAfford(unlock.CurrencyType, unlock.count))
                        {
                            clientService.RaiseReplyUnlockItemsEvent(InventoryResult.NotEnoughGold);
                            return false;
                        }
                        break;
                    }
            }

            return true;
        }

        /// <summary>
        /// Ad records the item with the table's times value as its count. Currency spends the price
        /// and records 1. Fragment takes the count from the currency unlock table as fragments of
        /// the item itself and records 1. KPI records nothing.
        /// </summary>
        private void SpendUnlockCost(string unlockID, UnlockType unlcokType, string itemID)
        {
            switch (unlcokType)
            {
                case UnlockType.Ad:
                    {
                        var unlock = gameData.GetAdUnlockData(unlockID);
                        
                        inventory.AddUnlockItem(itemID, unlock.times);
                        break;
                }

                case UnlockType.Currency:
                    {
                        var unlock = gameData.GetCurrencyUnlockData(unlockID);
                        Spend(unlock.CurrencyType, unlock.count);
                        inventory.AddUnlockItem(itemID, 1);
                        break;
                    }
                case UnlockType.Fragment:
                    var data = gameData.GetCurrencyUnlockData(unlockID);
                    SpendFragment(data.count, itemID);
                    inventory.AddUnlockItem(itemID, 1);
                    break;

                case UnlockType.KPI:
                    break;
            }
        }

        /// <summary>
        /// Every avatar and asset whose unlock type is Currency gets an unlocked entry with zero
        /// remaining times, unless its key is already in the inventory. Existing entries are left
        /// unchanged.
        /// </summary>
        private void VerifyDefaultUnlockItemToInventory()
        {
            foreach (var each in gameData.avatarDataDictionary)
            {
                if (each.Value.UnlockType == UnlockType.Currency)
                {
                    if (!inventory.UnlockItems.ContainsKey(each.Key))
                    {
                        var data = new UnlockItem { ItemID = each.Value.ItemID, IsNew = false, IsUnlock = true, UnlockRemainTimes = 0 };
                        inventory.UnlockItems.Add(each.Value.ItemID, data);
                    }
                }
            }

            foreach (var each in gameData.assetsDataDictionary)
            {
                if (each.Value.UnlockType == UnlockType.Currency)
                {
                    if (!inventory.UnlockItems.ContainsKey(each.Key))
                    {
                        var data = new UnlockItem { ItemID = each.Value.ItemID, IsNew = false, IsUnlock = true, UnlockRemainTimes = 0 };
                        inventory.UnlockItems.Add(each.Value.ItemID, data);
                    }
                }
            }
        }
        /// <summary>
        /// Only moves items whose UnlockTime has passed to OverTime; an item still within its time
        /// keeps whatever state it had.
        /// </summary>
        private void VerifyTermlyData()
        {
            var time = TimeUtility.Now();
            foreach (var item in inventory.TermlyItems)
            {
                if (time > item.Value.UnlockTime)
                {
                    item.Value.State = TermlyState.OverTime;
                }
            }


        }
        #endregion

        #region Network & Proxy

        public enum NetworkMode
        {
            Offline = 0x00,
            Online = 0x01
        }

        public event Action NetworkModeChanged;

        /// <summary>
        /// Starts Offline and changes only in the session login and logout handlers.
        /// </summary>
        private NetworkMode networkMode = NetworkMode.Offline;
        public NetworkMode Mode
        { get { return networkMode; } }

        /// <summary>
        /// Reads ClientNetworkService.Instance and discards it, so any work that getter does on
        /// first access happens during Init.
        /// </summary>
        void InitRemote()
        {
            var dummy = ClientNetworkService.Instance;

        }
        void ClearRemote()
        {
            var dummy = ClientNetworkService.Instance;
        }

        #endregion
    }
}
