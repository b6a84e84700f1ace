/*
 * Tagged hint text rows and several small single-string text types. HintItemData pairs a Tag
 * string with a Description, and its constants list the tag strings the code refers to.
 * HintDataContainer holds the list of rows.
 */
using System.Collections.Generic;
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad {
    public class HintDataContainer {
        public List<HintItemData> HintItems;
    }
    
    public class HintItemData {
        /// <summary>
        /// These constants are compared against Tag by value. Most equal their own name, but
        /// AdventureHintTag, LoadingTag, WeaponComposeTag and WeaponUpgradeTag drop the Tag suffix,
        /// so match on the value and not on the constant's name.
        /// </summary>
        public const string AdventureHintTag = "Adventure";
        public const string LoadingTag = "Loading";
        public const string WeaponComposeTag = "WeaponCompose";
        public const string WeaponUpgradeTag = "WeaponUpgrade";
        public const string WareHouseTag = "WareHouseTag";
        public const string WareHouseTalkOnNoItemTag = "WareHouseTalkOnNoItemTag";
        public const string SkillCollocateTalkOnNoItemTag = "SkillCollocateTalkOnNoItemTag";
        public const string SkillUpgradeTalkOnNoItemTag = "SkillUpgradeTalkOnNoItemTag";
        public const string WeaponComposeTalkOnNoItemTag = "WeaponComposeTalkOnNoItemTag";
        public const string AlchemyMessageBoxTag = "AlchemyMessageBoxTag";
        public const string TelepoterToastMessage = "TelepoterToastMessage";
        public const string InGameCharacterSelectEmptyEquipShowText = "InGameCharacterSelectEmptyEquipShowText";
        public const string GameFailedMessageBoxAlchemyItemListEmptyHint = "GameFailedMessageBoxAlchemyItemListEmptyHint";
        public const string GameFailedMessageBoxRuneItemListEmptyHint = "GameFailedMessageBoxRuneItemListEmptyHint";

        [DisplayName("类别TAG")]
        public string Tag;

        [DisplayName("描述")]
        public string Description;
    }

    /// <summary>
    /// HintTextItemData, SceneLoadTipsItemData and PlayerAvaterItemData each wrap a single string
    /// field.
    /// </summary>
    public class HintTextItemData {
        public string ItemText;
    }
    public class SceneLoadTipsItemData
    {
        public string tipsText;
    }
    public class PlayerAvaterItemData {
        public string iconName;
    }
}
