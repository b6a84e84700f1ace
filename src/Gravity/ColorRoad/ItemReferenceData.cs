/*
 * An immutable key that names an item by its type and its ID. Equality, hashing and the == and !=
 * operators all compare both parts. Two separately built references to the same item therefore
 * match and work as dictionary or set keys.
 */
using System;

namespace Gravity.ColorRoad {
    public class ItemReferenceData : IItemData, IEquatable<ItemReferenceData> {
	    public ItemType ItemType {
		    get {
			    return itemType;
		    }
	    }

	    public string ItemID {
		    get {
			    return itemID;
		    }
	    }

	    public ItemReferenceData(ItemType itemType, string itemID) {
		    this.itemType = itemType;
		    this.itemID = itemID;
	    }

        public bool Equals(ItemReferenceData other) {
            if (other == null) {
                return false;
            }

            // This needs a non-null itemID on this side. String Equals is ordinal, so IDs that
            // differ only in case count as different items.
            if (itemType.Equals(other.itemType) && itemID.Equals(other.itemID)) {
                return true;
            }

            return false;
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            var other = obj as ItemReferenceData;
            if (other == null) {
                return false;
            }

            return Equals(other);
        }

        public override int GetHashCode() {
            // XOR combines both hashes. Equal references always give equal hashes, because Equals
            // compares the same two parts.
            return itemType.GetHashCode() ^ itemID.GetHashCode();
        }

	    public static bool operator ==(ItemReferenceData lhs, ItemReferenceData rhs) {
            // Casting to object avoids calling this operator recursively. object.Equals then
            // returns true only when both sides are null.
            if ((object)lhs == null || (object)rhs == null) {
                return object.Equals(lhs, rhs);
            }

            return lhs.Equals(rhs);
	    }

	    public static bool operator !=(ItemReferenceData lhs, ItemReferenceData rhs) {
            if ((object)lhs == null || (object)rhs == null) {
                return !object.Equals(lhs, rhs);
            }

            return !lhs.Equals(rhs);
	    }

	    public override string ToString() {
		    return string.Format("[ItemReferenceData: ItemType={0}, ItemID={1}]", itemType, itemID);
	    }

        private ItemType itemType;
	    private string itemID;
    }
}
