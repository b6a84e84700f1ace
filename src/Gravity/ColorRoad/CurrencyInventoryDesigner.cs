/*
 * Item data for a currency entry: it implements IItemData's ItemType and ItemID as settable
 * properties and adds the CurrencyType it holds.
 */
namespace Gravity.ColorRoad
{
    public class CurrencyInventoryDesigner : IItemData
    {
        public ItemType ItemType
        {
            get;
            set;
        }

        public string ItemID
        {
            get;
            set;
        }

        public CurrencyType CurrencyType
        {
            get;
            set;
        }
    }
}
