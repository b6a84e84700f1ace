/*
 * Wraps an InventoryMessageEx. Each property reads a field of the message directly and writes it
 * through MarkableObject.SetProperty with the old value, the new value, a setter and an
 * InventoryMessageID. GetMessageBuffer and Deserialize move the whole message to and from a
 * Lidgren buffer.
 */
using System.Collections.Generic;
using System.Reflection;
using Lidgren.Network;

namespace Gravity.ColorRoad
{
	public class Inventory : MarkableObject
	{
		private static readonly ILogger logger = new UnityLogger(MethodInfo.GetCurrentMethod().DeclaringType);

		private InventoryMessageEx message;

		public Inventory()
		{
			message = new InventoryMessageEx();
		}


		// 解锁项：解锁项与单次消耗道具一样，也存在剩于解锁次数的概念，当所需解锁次数为1时，为单次消耗道具；大于1时，为解锁项
		// 解锁次数递减到0时，该物品解锁；
		public UnlockItem AddUnlockItem(string itemID, int unlockCount)
		{
			// unlockCount is read only when the ID is new. With 3, the first call stores 2
			// remaining, the second leaves 1, and the third reaches 0 and marks the item unlocked
			// and new; later calls return it unchanged. With 1, the item unlocks on the first
			// call.
			UnlockItem unlockItem;
			if (UnlockItems.ContainsKey(itemID))
			{
				unlockItem = UnlockItems[itemID];
				if (unlockItem.IsUnlock)
					return unlockItem;

                unlockItem.UnlockRemainTimes -= 1;

                // 当UnlockRemainTimes = 0时，即该物品解锁
                if (unlockItem.UnlockRemainTimes == 0)
                {
                    unlockItem.IsUnlock = true;
                    unlockItem.IsNew = true;
                }
                return unlockItem;
			}
			else
			{
				unlockItem = new UnlockItem
				{
					ItemID = itemID,
					UnlockRemainTimes = unlockCount,
					IsUnlock = false,
				};
                unlockItem.UnlockRemainTimes -= 1;
                // 当UnlockRemainTimes = 0时，即该物品解锁
                if (unlockItem.UnlockRemainTimes == 0)
                {
                    unlockItem.IsUnlock = true;
                    unlockItem.IsNew = true;
                }
				// Adds through the dictionary returned by the getter, so this change does not pass
				// through SetProperty.
				UnlockItems.Add(itemID, unlockItem);
				return unlockItem;
			}
		}

		public int CurrentCellCount()
        {
			return 0;
        }




        /// <summary>
        /// Needs NetworkCore.Instance.Client, which creates the outgoing message that the inventory
        /// is serialized into.
        /// </summary>
        public NetBuffer GetMessageBuffer()
        {
			NetOutgoingMessage outmsg = NetworkCore.Instance.Client.CreateMessage();
			message.Serialize(outmsg);
			return outmsg;
		}

		/// <summary>
		/// The message object is kept, and Deserialize is called on it, so later property reads go
		/// to the same object.
		/// </summary>
		public void Deserialize(NetBuffer buffer)
		{
			message.Deserialize(buffer);
		}

		

		public void Clear()
        {
        }


		// 已解锁项
		// 被消耗后，改为已解锁但不再显示
		// 只要key有，不论value，就认为解锁
		public Dictionary<string, UnlockItem> UnlockItems
		{
			get { return message.UnlockItems; }
			set { SetProperty(message.UnlockItems, value, x => message.UnlockItems = x, (int)InventoryMessageID.UnlockItemsProperty); }
		}

		// 所有碎片数量
		public Dictionary<string, AvatarFagment> AvatarFragments
		{
			get { return message.AvatarFragments; }
			set { SetProperty(message.AvatarFragments, value, x => message.AvatarFragments = x, (int)InventoryMessageID.AvatarFragmentsProperty); }
		}

		public Dictionary<string, TermlyItem> TermlyItems
        {
			get { return message.TermlyItems; }
			set { SetProperty(message.TermlyItems, value, x => message.TermlyItems = x, (int)InventoryMessageID.TermlyItemProperty); }
		}
	}
}
