/*
 * Holds a player's profile, currencies, sign-in record, level and collection as a change-tracked
 * message. There are eleven fields; each setter stores its value under index 0 to 10 and raises
 * PropertyChanged. Serialize writes an Int16 flag header, then each flagged field in index order,
 * then clears the flags. Deserialize reads the header into a local and assigns each flagged field
 * through its setter, so every field read raises PropertyChanged. Gold and Diamond are held as
 * ObscuredLong but travel as plain Int64.
 */
using System;
using UnityEngine;
using Lidgren;
using Lidgren.Network;
using LZ4;
using Gravity.DataBinding;

namespace Gravity.ColorRoad
{
	[MessageCodeGeneration (true , true)]
	public class PlayerMessage : MarkableObject, IMessage, INotifyPropertyChanged
	{
		private string userID;
		public string UserID {
			get{ return userID;}
			set{
				SetProperty (ref userID, value, 0);
				NotifyPropertyChanged ("UserID");
			}
		}
		
		private string username;
		public string Username {
			get{ return username;}
			set{
				SetProperty (ref username, value, 1);
				NotifyPropertyChanged ("Username");
			}
		}
		
		private string userIcon;
		public string UserIcon {
			get{ return userIcon;}
			set{
				SetProperty (ref userIcon, value, 2);
				NotifyPropertyChanged ("UserIcon");
			}
		}
		
		/// <summary>
		/// The attribute names Int64 as the wire type of this ObscuredLong field. Serialize writes
		/// the long returned by Gold, and Deserialize reads it back with ReadInt64.
		/// </summary>
		[MessagePropertyType (typeof(Int64))]
		private ObscuredLong gold;
		public long Gold {
			get{ return gold;}
			set{
				// The value is converted to ObscuredLong before it is stored. Index 3 pairs with
				// bit 0x08.
				SetProperty (ref gold, (ObscuredLong)value, 3);
				NotifyPropertyChanged ("Gold");
			}
		}
		
		[MessagePropertyType (typeof(Int64))]
		private ObscuredLong diamond;
		public long Diamond {
			get{ return diamond;}
			set{
				SetProperty (ref diamond, (ObscuredLong)value, 4);
				NotifyPropertyChanged ("Diamond");
			}
		}
		
		private string currentAvatar;
		public string CurrentAvatar {
			get{ return currentAvatar;}
			set{
				SetProperty (ref currentAvatar, value, 5);
				NotifyPropertyChanged ("CurrentAvatar");
			}
		}
		
		private string trackAvatar;
		public string TrackAvatar {
			get{ return trackAvatar;}
			set{
				SetProperty (ref trackAvatar, value, 6);
				NotifyPropertyChanged ("TrackAvatar");
			}
		}
		
		/// <summary>
		/// Written through buffer.Write and read back through ReadDateTime, so both sides must
		/// agree on that encoding.
		/// </summary>
		private DateTime lastSignTime;
		public DateTime LastSignTime {
			get{ return lastSignTime;}
			set{
				SetProperty (ref lastSignTime, value, 7);
				NotifyPropertyChanged ("LastSignTime");
			}
		}
		
		private int signDays;
		public int SignDays {
			get{ return signDays;}
			set{
				SetProperty (ref signDays, value, 8);
				NotifyPropertyChanged ("SignDays");
			}
		}

		private int currentLevel;
		public int CurrentLevel {
			get{ return currentLevel; }
			set{
				SetProperty (ref currentLevel, value, 9);
				NotifyPropertyChanged ("CurrentLevel");
			}
		}

		/// <summary>
		/// Index 10 pairs with bit 0x400, under which Serialize sends the whole object through
		/// WriteObject. Deserialize assigns the object returned by ReadObject, replacing the
		/// reference rather than updating the old instance.
		/// </summary>
		private CollectionItems collectionItems;
		public CollectionItems CollectionItems {
			get{ return collectionItems; }
			set{
				SetProperty (ref collectionItems, value, 10);
				NotifyPropertyChanged ("CollectionItems");
			}
		}

		/// <summary>
		/// Starts with an empty CollectionItems, so the property is not null before the first
		/// Deserialize.
		/// </summary>
		public PlayerMessage ()
		{
			collectionItems = new CollectionItems ();
		}
		
		public void Serialize(NetBuffer buffer)
		{
			// Flags go out as Int16; the eleven bits 0x001 to 0x400 fit. Example: with Gold and
			// SignDays changed, the flags are 0x0108, followed by an Int64 for Gold and an Int32
			// for SignDays.
			buffer.Write((Int16)dirtyFlags);
			if ((dirtyFlags & 0x000001) != 0)
				buffer.Write(UserID);
			if ((dirtyFlags & 0x000002) != 0)
				buffer.Write(Username);
			if ((dirtyFlags & 0x000004) != 0)
				buffer.Write(UserIcon);
			if ((dirtyFlags & 0x000008) != 0)
				buffer.Write(Gold);
			if ((dirtyFlags & 0x000010) != 0)
				buffer.Write(Diamond);
			if ((dirtyFlags & 0x000020) != 0)
				buffer.Write(CurrentAvatar);
			if ((dirtyFlags & 0x000040) != 0)
				buffer.Write(TrackAvatar);
			if ((dirtyFlags & 0x000080) != 0)
				buffer.Write(LastSignTime);
			if ((dirtyFlags & 0x000100) != 0)
				buffer.Write(SignDays);
			if ((dirtyFlags & 0x000200) != 0)
				buffer.Write(CurrentLevel);
			if ((dirtyFlags & 0x000400) != 0)
				buffer.WriteObject (this.CollectionItems);
			dirtyFlags = 0;
		}

		public void Deserialize(NetBuffer buffer)
		{
			// This local shadows the field, so the stored dirtyFlags is neither read nor cleared
			// here. The header must be read as Int16 to match the writer.
			Int16 dirtyFlags = buffer.ReadInt16 ();
			if ((dirtyFlags & 0x000001) != 0)
				UserID = buffer.ReadString();
			if ((dirtyFlags & 0x000002) != 0)
				Username = buffer.ReadString();
			if ((dirtyFlags & 0x000004) != 0)
				UserIcon = buffer.ReadString();
			if ((dirtyFlags & 0x000008) != 0)
				Gold = buffer.ReadInt64();
			if ((dirtyFlags & 0x000010) != 0)
				Diamond = buffer.ReadInt64();
			if ((dirtyFlags & 0x000020) != 0)
				CurrentAvatar = buffer.ReadString();
			if ((dirtyFlags & 0x000040) != 0)
				TrackAvatar = buffer.ReadString();
			if ((dirtyFlags & 0x000080) != 0)
				LastSignTime = buffer.ReadDateTime();
			if ((dirtyFlags & 0x000100) != 0)
				SignDays = buffer.ReadInt32();
			if ((dirtyFlags & 0x000200) != 0)
				CurrentLevel = buffer.ReadInt32();
			if ((dirtyFlags & 0x000400) != 0)
				this.CollectionItems = buffer.ReadObject<CollectionItems> ();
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
