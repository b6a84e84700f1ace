/*
 * Data shapes for currency items and prices. CurrencyItemData implements IItemData and adds
 * display fields. Payment and FloatPayment each pair a currency with an int price or a float
 * price.
 */
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad {
    public class CurrencyItemData : IItemData
    {
        [DisplayName("货币类型")]
        public CurrencyType CurrencyType;
        [DisplayName("货币数量")]
        public int Amount;
        [DisplayName("额外赠送(填ItemID)")]
        public string Extra;
        /////// UI显示字段 /////
        [DisplayName("图标名")]
        public string IconName;

        [DisplayName("物品名")]
        public string Name;

        [DisplayName("描述")]
        public string Description;

        [DisplayName("特效颜色")]
        public string FxColorKey;
        /// <summary>
        /// ItemType and ItemID are settable auto-properties, not fields, and they carry no
        /// DisplayName label.
        /// </summary>
        public ItemType ItemType {
            get;
            set;
        }

        public string ItemID {
            get;
            set;
        }

    }

    public class Payment 
    {
		public CurrencyType Currency;
		public int Price;
	}

    public class FloatPayment 
    {
		public CurrencyType Currency;
		public float Price;
	}
}
