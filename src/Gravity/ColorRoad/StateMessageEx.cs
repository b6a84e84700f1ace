/*
 * Network message for level state. Serialize writes a flag byte, then the changed level IDs, then
 * a delta of the level dictionary; Deserialize reads them in the same order. Bit 1 marks
 * CurrentLevelID and bit 2 marks ChooseLevelID; their setters pass 0 and 1 to SetProperty.
 * Example: with only bit 2 set and ChooseLevelID 5, the byte 2 is followed by the Int32 5.
 */
using System;
using System.Collections.Generic;
using Gravity.DataBinding;
using Lidgren.Network;

namespace Gravity.ColorRoad
{
    [MessageCodeGeneration(true, true)]
    public class StateMessageEx : MarkableObject, IMessage, INotifyPropertyChanged
    {
        private int currentLevelID;
        private int chooseLevelID;
        private Dictionary<int, LevelItem> levelItems;
        private Dictionary<int, LevelItem> _levelItems;

        public Dictionary<int, LevelItem> LevelItems
        {
            get { return levelItems; }
            set { levelItems = value; }
        }

        /// <summary>
        /// Both level IDs start at 1 until a setter or Deserialize changes them.
        /// </summary>
        public StateMessageEx()
        {
            currentLevelID = 1;
            chooseLevelID = 1;
            levelItems = new Dictionary<int, LevelItem>();
            _levelItems = new Dictionary<int, LevelItem>();
        }
        
        public int CurrentLevelID
        {
            get { return currentLevelID; }
            set
            {
                this.SetProperty(ref this.currentLevelID, value, 0);
                this.NotifyPropertyChanged("CurrentLevelID");
            }
        }

        public int ChooseLevelID
        {
            get { return chooseLevelID; }
            set
            {
                this.SetProperty(ref this.chooseLevelID, value, 1);
                this.NotifyPropertyChanged("ChooseLevelID");
            }
        }

        /// <summary>
        /// Only the low eight bits of dirtyFlags are sent. The flags are cleared after the values
        /// are written, so each change goes out once.
        /// </summary>
        public void Serialize(NetBuffer buffer)
        {
            buffer.Write((byte) this.dirtyFlags);
            if ((this.dirtyFlags & 1) != 0)
            {
                buffer.Write((Int32) this.CurrentLevelID);
            }

            if ((this.dirtyFlags & 2) != 0)
            {
                buffer.Write((Int32) this.ChooseLevelID);
            }

            this.dirtyFlags = 0;
            buffer.WriteMessageDictionaryDelta(levelItems, _levelItems);
        }

        /// <summary>
        /// Assigning through the properties also runs SetProperty and raises PropertyChanged on the
        /// receiving side.
        /// </summary>
        public void Deserialize(NetBuffer buffer)
        {
            byte num1 = buffer.ReadByte();
            if ((num1 & 1) != 0)
            {
                this.CurrentLevelID = buffer.ReadInt32();
            }

            if ((num1 & 2) != 0)
            {
                this.ChooseLevelID = buffer.ReadInt32();
            }
            buffer.ReadMessageDictionaryDelta(levelItems);
        }

        public event Action<object, string> PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, propertyName);
            }
        }
    }
}
