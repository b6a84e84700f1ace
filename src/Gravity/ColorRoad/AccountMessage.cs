/*
 * Holds a user's id, name and icon as a change-tracked network message. Each setter stores its
 * field under an index and raises PropertyChanged. Serialize writes a one-byte flag header and
 * then only the flagged fields. Deserialize reads that header and assigns each flagged field
 * through its setter.
 */
using System;
using UnityEngine;
using Lidgren;
using Lidgren.Network;
using LZ4;
using Gravity.DataBinding;

namespace Gravity.ColorRoad
{
	[MessageCodeGeneration (true, true)]
	public class AccountMessage : MarkableObject, IMessage, INotifyPropertyChanged
	{
		private string userID;
		public string UserID
		{
			get{ return userID; }
			set{
				// Index 0 pairs with bit 0x01 in Serialize and Deserialize. PropertyChanged is
				// raised on every set, even when the value is unchanged.
				SetProperty (ref userID, value, 0);
				NotifyPropertyChanged ("UserID");
			}
		}

		private string username;
		public string Username
		{
			get{ return username; }
			set{
				SetProperty (ref username, value, 1);
				NotifyPropertyChanged ("Username");
			}
		}

		private string icon;
		public string Icon
		{
			get{ return icon; }
			set{
				SetProperty (ref icon, value, 2);
				NotifyPropertyChanged ("Icon");
			}
		}

		public void Serialize (NetBuffer buffer)
		{
			// Example: with UserID and Icon changed, the flags are 0x05, so the buffer gets 0x05,
			// then UserID, then Icon. Clearing the flags afterwards means the next call sends only
			// later changes.
			buffer.Write ((byte)dirtyFlags);
			if ((dirtyFlags & 0x01) != 0)
				buffer.Write (UserID);
			if ((dirtyFlags & 0x02) != 0)
				buffer.Write (Username);
			if ((dirtyFlags & 0x04) != 0)
				buffer.Write (Icon);
			dirtyFlags = 0;
		}

		public void Deserialize (NetBuffer buffer)
		{
			// The reader must test bits in the same order the writer wrote the fields, or the
			// strings land in the wrong properties.
			byte flags = buffer.ReadByte ();
			if ((flags & 0x01) != 0)
				UserID = buffer.ReadString ();
			if ((flags & 0x02) != 0)
				Username = buffer.ReadString ();
			if ((flags & 0x04) != 0)
				Icon = buffer.ReadString ();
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
