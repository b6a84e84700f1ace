/*
 * Tracks the current and chosen level ids under dirty bits, plus a dictionary of LevelItem keyed
 * by level id. Serialize writes a one-byte flag header, the flagged ids, clears the flags, then
 * always writes a delta of the level dictionary against its plain partner. Deserialize follows
 * that same order, assigning ids through setters and applying the delta to the live dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LZ4;
using Lidgren.Network;
using Lidgren;
using Gravity.DataBinding;

namespace Gravity.ColorRoad
{
	[MessageCodeGeneration (true, true)]
	public class StateMessage : MarkableObject , IMessage, INotifyPropertyChanged
	{
		private int currentLevelID;
		public int CurrentLevelID {
			get{ return currentLevelID; }
			set{
				SetProperty (ref currentLevelID, value, 0);
				NotifyPropertyChanged ("CurrentLevelID");
			}
		}

		private int chooseLevelID;
		public int ChooseLevelID {
			get{ return chooseLevelID; }
			set{
				SetProperty (ref chooseLevelID, value, 1);
				NotifyPropertyChanged ("ChooseLevelID");
			}
		}

		private ObservableDictionary<int, LevelItem> levelItems;
		private Dictionary<int, LevelItem> _levelItems;

		/// <summary>
		/// Getter only; Deserialize updates this same instance through ReadMessageDictionaryDelta
		/// and never replaces it.
		/// </summary>
		public ObservableDictionary<int , LevelItem> LevelItems {
			get {
				return this.levelItems;
			}
		}

		public StateMessage ()
		{
			// Same starting levels as the server's StateMessageEx, so a delta that leaves them
			// unflagged keeps both sides equal.
			currentLevelID = 1;
			chooseLevelID = 1;
			levelItems = new ObservableDictionary<int, LevelItem> ();
			_levelItems = new Dictionary<int, LevelItem> ();
		}

		public void Serialize (NetBuffer buffer)
		{
			buffer.Write((byte)dirtyFlags);
			if ((dirtyFlags & 0x000001) != 0) {
				buffer.Write (currentLevelID);
			}
			if ((dirtyFlags & 0x000002) != 0) {
				buffer.Write(chooseLevelID);
			}
			dirtyFlags = 0;
			// Written after the flag section whether or not any id changed, so the reader must
			// always read a delta at this point.
			buffer.WriteMessageDictionaryDelta(levelItems , _levelItems);
		}

		public void Deserialize (NetBuffer buffer)
		{
			// This local shadows the field. The byte header has to be read before the delta so the
			// two stay aligned.
			byte dirtyFlags = buffer.ReadByte ();
			if ((dirtyFlags & 0x00001) != 0) {
				CurrentLevelID = buffer.ReadInt32 ();
			}
			if ((dirtyFlags & 0x00002) != 0) {
				ChooseLevelID = buffer.ReadInt32 ();
			}
			buffer.ReadMessageDictionaryDelta (levelItems);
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
