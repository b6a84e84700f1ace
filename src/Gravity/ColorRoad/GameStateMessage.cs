/*
 * Tracks a player's ladder tournament group, ladder score and player level as a change-tracked
 * message. Each setter records its index and raises PropertyChanged. Serialize writes a one-byte
 * flag header, then only the flagged fields, then clears the flags. Deserialize reads the header
 * and assigns flagged fields through the setters.
 */
using System;
using UnityEngine;
using LZ4;
using Lidgren.Network;
using Lidgren;
using Gravity.DataBinding;

namespace Gravity.ColorRoad
{
	[MessageCodeGeneration (true, true)]
	public class GameStateMessage : MarkableObject, IMessage, INotifyPropertyChanged
	{
		private LadderTournamentGroup ladderGroup;
		public LadderTournamentGroup LadderGroup
		{
			get{ return ladderGroup; }
			set{
				SetProperty (ref ladderGroup, value, 0);
				NotifyPropertyChanged ("LadderGroup");
			}
		}

		private long ladderScore;
		public long LadderScore {
			get{ return ladderScore; }
			set{
				SetProperty (ref ladderScore, value, 1);
				NotifyPropertyChanged ("LadderScore");
			}
		}

		private int playerLevel;
		public int PlayerLevel {
			get{ return playerLevel; }
			set{
				SetProperty (ref playerLevel, value, 2);
				NotifyPropertyChanged ("PlayerLevel");
			}
		}

		public void Serialize (NetBuffer buffer)
		{
			buffer.Write ((byte)dirtyFlags);
			if ((dirtyFlags & 0x01) != 0)
				buffer.Write ((int)LadderGroup);
			if ((dirtyFlags & 0x02) != 0)
				buffer.Write (LadderScore);
			if ((dirtyFlags & 0x04) != 0)
				buffer.Write (PlayerLevel);
			dirtyFlags = 0;
		}

		public void Deserialize (NetBuffer buffer)
		{
			byte flags = buffer.ReadByte ();
			if ((flags & 0x01) != 0)
				LadderGroup = (LadderTournamentGroup)buffer.ReadInt32 ();
			if ((flags & 0x02) != 0)
				LadderScore = buffer.ReadInt64 ();
			if ((flags & 0x04) != 0)
				PlayerLevel = buffer.ReadInt32 ();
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
