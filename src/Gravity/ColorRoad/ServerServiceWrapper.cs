/*
 * IServerService decorator that defers every request instead of performing it. Each method
 * captures its arguments in a delegate that calls the same method on the wrapped service.
 * SendMessage then appends that delegate to writeQueue. GetQueue swaps the write and read queues
 * and returns the previous write side to the caller, who runs the actions. Nothing reaches the
 * inner service until some caller takes a queue from GetQueue and invokes its actions.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace Gravity.ColorRoad
{
    public class ServerServiceWrapper : IServerService
    {
        /// <summary>
        /// Every queued delegate calls into serverService, which is set once in the constructor.
        /// </summary>
        private IServerService serverService;
        private static readonly ILogger logger = new UnityLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Two queues let new requests go into writeQueue while the caller works through the queue
        /// that GetQueue last returned.
        /// </summary>
        private Queue<Action> readQueue;
        private Queue<Action> writeQueue;

        public void CreateAccount(string username, string password)
        {
            // The delegate captures these locals, so the inner service later receives the values
            // as they were at call time.
            var pUsername = username;
            var pPassword = password;
            SendMessage(delegate
            {
                serverService.CreateAccount(pUsername, pPassword);
            }
            );
        }

        public void Login(string username, string password)
        {
            var pUsername = username;
            var pPassword = password;
            SendMessage(delegate
            {
                serverService.Login(pUsername, pPassword);
            }
            );
        }

        public void Logout()
        {
            // There are no arguments to capture, so the delegate only forwards the call.
            SendMessage(delegate
            {
                serverService.Logout();
            }
            );
        }

        public void SetUsername(string username)
        {
            var pUsername = username;
            SendMessage(delegate
            {
                serverService.SetUsername(pUsername);
            }
            );
        }

        public void SetUserIcon(string icon)
        {
            var pIcon = icon;
            SendMessage(delegate
            {
                serverService.SetUserIcon(pIcon);
            }
            );
        }

        public void SetCurrentLevel(int level)
        {
            var pLevel = level;
            SendMessage(delegate
            {
                serverService.SetCurrentLevel(pLevel);
            }
            );
        }

        public void SetUserGold(int gold)
        {
            var pGold = gold;
            SendMessage(delegate
            {
                serverService.SetUserGold(pGold);
            }
            );
        }

        public void SetUserDiamond(int diamond)
        {
            var pDiamond = diamond;
            SendMessage(delegate
            {
                serverService.SetUserDiamond(pDiamond);
            }
            );
        }

        public void SetUserFragments(string itemID, int amount)
        {
            var pItemID = itemID;
            var pAmount = amount;
            SendMessage(delegate
            {
                serverService.SetUserFragments(pItemID, pAmount);
            }
            );
        }

        public void SetUserCollectionsItem(string itemType, string itemName)
        {
            var pItemType = itemType;
            var pItemName = itemName;
            SendMessage(delegate
            {
                serverService.SetUserCollectionsItem(pItemType, pItemName);
            }
            );
        }

        public void GetPlayerData()
        {
            SendMessage(delegate
            {
                serverService.GetPlayerData();
            }
            );
        }

        public void GetInventoryData()
        {
            SendMessage(delegate
            {
                serverService.GetInventoryData();
            }
            );
        }

        public void GetStateData()
        {
            SendMessage(delegate
            {
                serverService.GetStateData();
            }
            );
        }

        public void GameOverSettlement(int rank)
        {
            var pRank = rank;
            SendMessage(delegate
            {
                serverService.GameOverSettlement(pRank);
            }
            );
        }

        public void UnlockItems(string itemID, ItemType itemType, int count)
        {
            var pItemID = itemID;
            // Enum and int values are captured as copies, so nothing the caller does afterwards
            // can alter the queued request.
            var pItemType = itemType;
            var pCount = count;
            SendMessage(delegate
            {
                serverService.UnlockItems(pItemID, pItemType, pCount);
            }
            );
        }

        public void UnlockLevel(int levelID, string timeConsume)
        {
            var pLevelID = levelID;
            var pTimeConsume = timeConsume;
            SendMessage(delegate
            {
                serverService.UnlockLevel(pLevelID, pTimeConsume);
            }
            );
        }

        public void SelectPlayerAvatar(string itemId)
        {
            var pItemId = itemId;
            SendMessage(delegate
            {
                serverService.SelectPlayerAvatar(pItemId);
            }
            );
        }
        
        public void RefreshTermlyState()
        {
            SendMessage(delegate
            {
                serverService.RefreshTermlyState();
            }
            );
        }
        
        public void ClaimTermlyReward(string itemID, ItemType itemType, int count)
        {
            var pItemID = itemID;
            var pItemType = itemType;
            var pCount = count;
            SendMessage(delegate
            {
                serverService.ClaimTermlyReward(pItemID, pItemType, pCount);
            }
            );
        }

        public void ClaimDailyReward()
        {
            SendMessage(delegate
            {
                serverService.ClaimDailyReward();
            }
            );
        }

        /// <summary>
        /// Both queues start empty, so GetQueue called before any request returns an empty queue.
        /// </summary>
        public ServerServiceWrapper(IServerService serverService)
        {
            this.serverService = serverService;
            writeQueue = new Queue<Action>();
            readQueue = new Queue<Action>();
        }

        /// <summary>
        /// This only enqueues. The action runs once a caller takes it from GetQueue and invokes it,
        /// and Queue keeps actions in call order.
        /// </summary>
        public void SendMessage(Action action)
        {
            writeQueue.Enqueue(action);
        }

        /// <summary>
        /// After Utility.Swap is given both queues by ref, the old write side is returned as
        /// readQueue. Example: after Login and then Logout, GetQueue returns a queue holding those
        /// two actions in that order, and later requests go into the other queue. Actions the
        /// caller leaves in a returned queue move back to the write side on the next call and come
        /// out again, ahead of newer requests, on the call after that.
        /// </summary>
        public Queue<Action> GetQueue()
        {
            Utility.Swap(ref writeQueue, ref readQueue);
            return readQueue;
        }
    }
}
