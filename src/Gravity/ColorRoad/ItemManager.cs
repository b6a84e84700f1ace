/*
 * Enumerations for items: avatar rarity, currency kinds, growth item kinds, inventory operation
 * results and item types.
 */
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad
{
    public enum AvatarLevel
    {
        /// <summary>
        /// All is 0 and sits before the rarities, so a default AvatarLevel is All rather than
        /// Normal.
        /// </summary>
        All,
        Normal,
        Rare,
        Legend,
    }

    public enum CurrencyType
    {
        Gold,
        Diamond,
        CNY,
        Soul,
        Fragment,
    }

    public enum GrowthItemType
    {
        None,
        Role,
        Weapon,
        Equipment,
        Pet,
    }

    /// <summary>
    /// IgnoreEnumValidation is an empty marker attribute, so any effect it has comes from code that
    /// reads it by reflection.
    /// </summary>
    [IgnoreEnumValidation]
    public enum InventoryResult
    {
        Success,
        InvalidInstanceID,
        InvalidItemType,
        InvalidItemID,
        InvalidAmount,
        InvalidPayment,
        InvalidWeaponID,
        InvalidFragmentID,
        NotEnoughGold,
        NotEnoughRuble,
        NotEnoughFragment,
        NeedStarUpgrade,
        AlreadyBought,
        ReachItemMaxCount,
        ReachMaxLevel,
        ReachMaxStarLevel,
        NeedOnline,
        PurchaseFailed,
        PurchaseCanceled,
        NotEnoughDurability,
        NotEnoughTalent,
        NotEnoughSoul,
        PreviousNotArchieved,
        NotEnoughSkillCount,
    }

    public enum ItemType
    {
        /// <summary>
        /// None is 0, so an unset ItemType is None; CurrencyInventoryDesigner exposes this type
        /// through IItemData.
        /// </summary>
        None,
        Currency,
        Avatar,
        TrackAvatar,
        Fragment,
    }
}
