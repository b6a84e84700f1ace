/*
 * Links an in-app purchase ID to the item it refers to through an ItemReferenceData.
 */
namespace Gravity.ColorRoad
{
    public class IAPData
    {
        public string ID;
        public ItemReferenceData Item;
    }
}
