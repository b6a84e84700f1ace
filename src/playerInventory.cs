/*
 * Keeps item counts keyed by item ID in a dictionary created in Start, so no method may be called
 * before Start has run. Collecting adds to an existing entry, keeping its original type, or
 * creates one.
 */
using System.Collections.Generic;
using Gravity.ColorRoad;
using UnityEngine;

public class PlayerInventory : MonoBehaviour
{
    public class InventoryItem
    {
        public string itemID;
        public ItemType itemType;
        public int number;
    }

    Dictionary<string, InventoryItem> inventory;

    protected void Start()
    {
        inventory = new Dictionary<string, InventoryItem>();
    }

    public void CollectNewItem(string id, ItemType type, int count)
    {
        if (inventory.ContainsKey(id))
        {
            InventoryItem item = inventory[id];

            item.number += count;
        }
        else
        {
            InventoryItem item = new InventoryItem() { itemID = id, itemType = type, number = count };
            inventory.Add(id, item);
        }
    }

    public bool CheckContainsItem(string itemID)
    {
        // An item counts as held only while its number is above zero, e.g. collecting 3 then
        // consuming 5 leaves -2, and this returns false.
        if (!inventory.ContainsKey(itemID))
            return false;

        return inventory[itemID].number > 0;
    }

    public void ConsumeItem(string itemID, int count)
    {
        if (!inventory.ContainsKey(itemID))
            return;

        InventoryItem item = inventory[itemID];
        // Subtracts with no lower bound; unknown IDs were ignored above.
        item.number -= count;
    }
}
