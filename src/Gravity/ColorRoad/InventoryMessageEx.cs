/*
 * Network message for the inventory, made of three string-keyed dictionaries. Each live dictionary
 * has an underscore-prefixed partner that is handed to WriteMessageDictionaryDelta alongside it.
 * Serialize resets the inherited dirtyFlags and writes the three deltas in a fixed order.
 * Deserialize reads them back in that same order into the live dictionaries, so sender and
 * receiver must keep the order.
 */
using System;
using System.Collections.Generic;
using Gravity.DataBinding;
using Lidgren.Network;

namespace Gravity.ColorRoad
{
    [MessageCodeGeneration(true, true)]
    public class InventoryMessageEx : MarkableObject, IMessage, INotifyPropertyChanged
    {
        private Dictionary<string, UnlockItem> unlockItems;
        /// <summary>
        /// The partner dictionaries are used only by Serialize and are never exposed; Deserialize
        /// fills only the live dictionaries.
        /// </summary>
        private Dictionary<string, UnlockItem> _unlockItems;
        
        private Dictionary<string, AvatarFagment> avatarFragments;
        private Dictionary<string, AvatarFagment> _avatarFragments;
        
        private Dictionary<string, TermlyItem> termlyItems;
        private Dictionary<string, TermlyItem> _termlyItems;

        public Dictionary<string, UnlockItem> UnlockItems
        {
            get { return unlockItems; }
            set { unlockItems = value; }
        }
        
        public Dictionary<string, AvatarFagment> AvatarFragments
        {
            get { return avatarFragments; }
            set { avatarFragments = value; }
        }
        
        public Dictionary<string, TermlyItem> TermlyItems
        {
            get { return termlyItems; }
            set { termlyItems = value; }
        }

        public InventoryMessageEx()
        {
            unlockItems = new Dictionary<string, UnlockItem>();
            _unlockItems = new Dictionary<string, UnlockItem>();
            
            avatarFragments = new Dictionary<string, AvatarFagment>();
            _avatarFragments = new Dictionary<string, AvatarFagment>();
            
            termlyItems = new Dictionary<string, TermlyItem>();
            _termlyItems = new Dictionary<string, TermlyItem>();
        }

        /// <summary>
        /// No plain fields are flagged, so unlike StateMessageEx no flag byte is written;
        /// dirtyFlags is only cleared before the dictionary deltas.
        /// </summary>
        public void Serialize(NetBuffer buffer)
        {
            this.dirtyFlags = 0;
            buffer.WriteMessageDictionaryDelta(unlockItems, _unlockItems);
            buffer.WriteMessageDictionaryDelta(avatarFragments, _avatarFragments);
            buffer.WriteMessageDictionaryDelta(termlyItems, _termlyItems);
        }

        public void Deserialize(NetBuffer buffer)
        {
            buffer.ReadMessageDictionaryDelta(unlockItems);
            buffer.ReadMessageDictionaryDelta(avatarFragments);
            buffer.ReadMessageDictionaryDelta(termlyItems);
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
