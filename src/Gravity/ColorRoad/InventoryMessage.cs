/*
 * Carries three keyed collections, each as an ObservableDictionary with a plain Dictionary beside
 * it. Serialize writes no flag header: it clears dirtyFlags and writes a dictionary delta for each
 * collection, passing the live dictionary and its underscored partner. Deserialize applies three
 * deltas to the live dictionaries in the same order, so the order of the calls must stay the same
 * on both sides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lidgren;
using Lidgren.Network;
using LZ4;
using Gravity.DataBinding;

namespace Gravity.ColorRoad
{
	[MessageCodeGeneration (true , true)]
	public class InventoryMessage : MarkableObject, IMessage, INotifyPropertyChanged
	{
		#region 解锁物品

		private ObservableDictionary<string, UnlockItem> unlockItems;
		private Dictionary<string, UnlockItem> _unlockItems;
		
		/// <summary>
		/// Getter only: the instance is created in the constructor and never replaced. Deserialize
		/// hands this same instance to be updated, so references taken from it stay valid.
		/// </summary>
		public ObservableDictionary<string, UnlockItem> UnlockItems {
			get {
				return this.unlockItems;
			}
		}

		#endregion
		
		#region 角色碎片

		private ObservableDictionary<string, AvatarFagment> avatarFragments;
		private Dictionary<string, AvatarFagment> _avatarFragments;
		
		public ObservableDictionary<string, AvatarFagment> AvatarFragments {
			get {
				return this.avatarFragments;
			}
		}

		#endregion
		
		#region 周期性解锁的角色

		private ObservableDictionary<string,TermlyItem> avatarTermlyUnlockItems;
		private Dictionary<string, TermlyItem> _avatarTermlyUnlockItems;
		
		public ObservableDictionary<string, TermlyItem> AvatarTermlyUnlockItems {
			get {
				return this.avatarTermlyUnlockItems;
			}
		}

		#endregion

		public InventoryMessage ()
		{
			unlockItems = new ObservableDictionary<string, UnlockItem> ();
			avatarFragments = new ObservableDictionary<string, AvatarFagment> ();
			avatarTermlyUnlockItems = new ObservableDictionary<string,TermlyItem>();
			_unlockItems = new Dictionary<string, UnlockItem> ();
			_avatarFragments = new Dictionary<string, AvatarFagment> ();
			_avatarTermlyUnlockItems = new Dictionary<string, TermlyItem>();
		}

		public void Serialize (NetBuffer buffer)
		{
			// Cleared first because no per-field flags are written for this message.
			this.dirtyFlags = 0;
			buffer.WriteMessageDictionaryDelta (unlockItems, _unlockItems);
			buffer.WriteMessageDictionaryDelta (avatarFragments, _avatarFragments);
			buffer.WriteMessageDictionaryDelta (avatarTermlyUnlockItems , _avatarTermlyUnlockItems);
		}

		public void Deserialize (NetBuffer buffer)
		{
			// The reader takes only the live dictionary. The underscored partners are not passed
			// on this path.
			buffer.ReadMessageDictionaryDelta (unlockItems);
			buffer.ReadMessageDictionaryDelta (avatarFragments);
			buffer.ReadMessageDictionaryDelta (avatarTermlyUnlockItems);
		}

		public event Action<object, string> PropertyChanged;
		protected void NotifyPropertyChanged (string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null) {
				handler (this, propertyName);
			}
		}
	}
}
