/*
 * Store product rows. Each holds its store IDs, a default price and an itemRef whose Category enum
 * has one value, RemoveAd.
 */
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad
{
    public class ProductDataRef
    {
        public enum Category
        {
            RemoveAd
        }

        public Category category;
        public string itemID;
    }

    public class ProductData
    {
        public string productID;

        public string productName;

        public string appleAppStoreID;

        public string googlePlayID;

        [DisplayName("物品引用")]
        public ProductDataRef itemRef;

        [DisplayName("商品备注")]
        public string comment;

        /// <summary>
        /// decimal keeps the default price exact.
        /// </summary>
        [DisplayName("默认价格")]
        public decimal defaultPrice;

        public int VIGamePayCode;
    }
}
