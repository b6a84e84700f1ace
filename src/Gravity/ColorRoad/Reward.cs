/*
 * An item type, ID and amount granted together. GetItemRef builds a fresh ItemReferenceData from
 * the type and ID and leaves out Amount. The constructors accept either the separate parts or an
 * existing reference.
 */
namespace Gravity.ColorRoad {
    public class Reward {
        public ItemType ItemType;

        public string ItemID;

        public int Amount;

        public ItemReferenceData GetItemRef() {
            return new ItemReferenceData(this.ItemType, this.ItemID);
        }

        public Reward() {}

        public Reward(ItemType itemType, string itemID, int amount) {
            this.ItemType = itemType;
            this.ItemID = itemID;
            this.Amount = amount;
        }
        
        public Reward(ItemReferenceData itemRef, int amount) {
            this.ItemType = itemRef.ItemType;
            this.ItemID = itemRef.ItemID;
            this.Amount = amount;
        }
    }
}
