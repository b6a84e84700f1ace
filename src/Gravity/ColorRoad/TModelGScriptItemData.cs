/*
 * Top-level container types, each holding one or more lists of row types: levels, avatars, assets,
 * unlock costs, names, rewards, scenes, holes, ads and products.
 */
using System.Collections.Generic;

namespace Gravity.ColorRoad {
    public class LevelDataContainer {
        public List<LevelData> LevelItems;
        public List<ChapterData> ChapterItems;
        public List<LevelColorData> ColorItems;
    }

    public class AvatarContainer {
        public List<AvatarData> AvatarItems;
    }

    public class AssetsContainer {
        public List<AssetsData> AssetsItems;
    }

    public class UnlockContainer {
        /// <summary>
        /// Ad-based and currency-based unlock rows are kept in separate lists.
        /// </summary>
        public List<AdUnlockData> AdUnlockItems;
        public List<CurrencyUnlockData> CurrencyUnlockItems;
    }

    public class NameContainer {
        /// <summary>
        /// NameContainer holds bare strings rather than row objects.
        /// </summary>
        public List<string> NameDataItems;
    }

    public class GameRewardContainer {
        public List<GameRewardData> GameRewardItems;
    }

    public class GameSceneContainer {
        public List<GameSceneData> GameSceneItems;
    }

    /// <summary>
    /// Holds both the per-day rewards and the termly reward list.
    /// </summary>
    public class DailyRewardContainer {
        public List<DailyRewardData> DailyRewards;
        public List<TermlyRewardData> TermlyRewardItems;
    }

    public class RewardContainer {
        public List<Reward> Rewards;
    }

    public class HoleDataContainer {
        public List<HoleItemData> HoleItems;
    }

    public class AdvertisementContainer
    {
        public List<AdvertisementItem> AdvertisementItems;
    }

    public class ProductContainer
    {
        public List<ProductData> Products;
    }
}
