/*
 * Plain data shapes for ad-removal payment thresholds, unlockable assets and avatars, and two ways
 * of unlocking an item: by ad views or by a currency cost. None of these types contains logic.
 */
namespace Gravity.ColorRoad {
    public class RemoveAdsItem {
        public string itemID;
        public int TargetPayment;
    }
    
    public class AssetsData {
        public string ItemID;
        public ItemType ItemType;
        public string ItemName;
        public string IconName;
        public string AssetsIconName;
        public string AssetsIconShadow;
        public string AssetInfo;
        /// <summary>
        /// AvatarData repeats the UnlockType and UnlockItemID pair, so assets and avatars describe
        /// their unlock the same way.
        /// </summary>
        public UnlockType UnlockType;
        public string UnlockItemID;
        public bool isCanUnlock;
    }

    public class AvatarData {
        public string ItemID;
        public int ID;
        public ItemType ItemType;
        public string ItemName;
        public string ModelName;
        public string Description;
        public string MaterialPath;
        public string LoadShowPath;
        public string ItemBgName;
        public bool defaultModel;
        public AvatarLevel AvatarQuality;
        public UnlockType UnlockType;
        public string UnlockItemID;
    }

    /// <summary>
    /// AdUnlockData and CurrencyUnlockData are keyed by an ItemID string, the same kind of field
    /// that the asset and avatar rows carry.
    /// </summary>
    public class AdUnlockData {
        public string ItemID;
        public int times;
    }

    public class CurrencyUnlockData {
        public string ItemID;
        public CurrencyType CurrencyType;
        public int count;
    }
}
