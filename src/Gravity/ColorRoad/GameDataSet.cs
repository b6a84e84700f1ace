/*
 * Loads the game's static tables once from DataManager and answers lookups on them. Instance is a
 * lazily created singleton. Init must run before most getters, because most dictionaries are
 * created only inside LoadData. LoadData loads each container by resource path and indexes its
 * items by ID, day, tag or category. Each getter does a TryGetValue, logs a warning on a miss and
 * returns the default value of its type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MoreLinq;
using System.Reflection;


namespace Gravity.ColorRoad
{
    public class GameDataSet
    {
        /// <summary>
        /// Shared by all getters; each warning names the key that missed.
        /// </summary>
        private static readonly ILogger logger = new UnityLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static GameDataSet Instance
        {
            get { return Nested.instance; }
        }

        /// <summary>
        /// The explicit, empty static constructor keeps C# from running the field initializer
        /// early, so the GameDataSet is built on the first read of Instance.
        /// </summary>
        private class Nested
        {
            static Nested()
            {
            }

            internal static readonly GameDataSet instance = new GameDataSet();
        }

        /// <summary>
        /// Set only after LoadData returns, so an exception during loading leaves it false, and a
        /// later Init loads everything again into fresh dictionaries.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Must be assigned before LoadData runs, because the advertisement block reads this field
        /// rather than the local DM.
        /// </summary>
        private DataManager dm;

        /// <summary>
        /// Nothing in LoadData fills this table, so GetCurrencyItemData finds it empty.
        /// </summary>
        public Dictionary<string, CurrencyItemData> currencyItemDataDictionary = new Dictionary<string, CurrencyItemData>();

        /// <summary>
        /// Maps a tag to every description carrying it, in container order; GetHintText picks one
        /// of them at random.
        /// </summary>
        public Dictionary<string, List<string>> hintDataDictionary;


        /// <summary>
        /// Nothing in LoadData fills this table either, so GetPlayerLevelData finds it empty.
        /// </summary>
        public Dictionary<int, PlayerLevelData> playerLevelDataDictionary = new Dictionary<int, PlayerLevelData>(); // playerLevelData

        public Dictionary<int, LevelData> levelDataDictionary; // levelData
        public Dictionary<LevelColor, LevelColorData> levelColorDictionary; // levelColorData
        public Dictionary<int, ChapterData> chapterDataDictionary; // chapterData
        public Dictionary<string, AvatarData> avatarDataDictionary;  // avatar data
        public Dictionary<string, AssetsData> assetsDataDictionary;  // assets data

        public Dictionary<string, AdUnlockData> adUnlockDataDictionary;  // Unlock
        public Dictionary<string, CurrencyUnlockData> currencyUnlockDataDictionary;  // Unlock

        public Dictionary<int, GameRewardData> gameRewardDataDictionary; // 游戏奖励

        public Dictionary<int, DailyRewardData> dailyRewardDataDictionary;  //  dailyRewardData

        public Dictionary<string, AdvertisementItem> advertisementItemDictionary; // advertisement data
        public Dictionary<AdCategory, AdvertisementItem> advertisementItemCategoryDictionary; // advertisement data

        public Dictionary<string, ProductData> productDataDictionary; // Product data

        /// <summary>
        /// Once loading has succeeded, repeat calls return at once.
        /// </summary>
        public void Init()
        {
            if (initialized)
                return;

            dm = DataManager.Instance;
            LoadData();
            initialized = true;
        }

        private void LoadData()
        {
            // DM and dm both hold DataManager.Instance, and the blocks below use either one.
            var DM = DataManager.Instance;

            //提示数据
            var hintContainer = DM.Load<HintDataContainer>("Client/HintData");
            hintDataDictionary = new Dictionary<string, List<string>>();
            // Tags repeat: items tagged X, X, Y give X two descriptions and Y one.
            foreach (var item in hintContainer.HintItems)
            {
                if (hintDataDictionary.ContainsKey(item.Tag))
                {
                    hintDataDictionary[item.Tag].Add(item.Description);
                }
                else
                {
                    hintDataDictionary.Add(item.Tag, new List<string> { item.Description });
                }
            }


            // level data
            {
                // Dictionary.Add throws on a repeated key, so a duplicate LevelID, ChapterID or
                // LevelType in the data stops LoadData and leaves Init unfinished.
                var dataContainer = DataManager.Instance.Load<LevelDataContainer>("Common/LevelData");
                levelDataDictionary = new Dictionary<int, LevelData>();
                chapterDataDictionary = new Dictionary<int, ChapterData>();
                levelColorDictionary = new Dictionary<LevelColor, LevelColorData>();
                foreach (var item in dataContainer.LevelItems)
                {
                    levelDataDictionary.Add(item.LevelID, item);
                }

                foreach (var item in dataContainer.ChapterItems)
                {
                    chapterDataDictionary.Add(item.ChapterID, item);
                }

                foreach (var item in dataContainer.ColorItems)
                {
                    levelColorDictionary.Add(item.LevelType, item);
                }
            }



            {
                var dataContainer = DataManager.Instance.Load<LevelDataContainer>("Common/LevelData");
                levelDataDictionary = new Dictionary<int, LevelData>();
                foreach (var item in dataContainer.LevelItems)
                {
                    levelDataDictionary.Add(item.LevelID, item);
                }
            }



            // avatar data
            {
                // The avatar and asset tables are both keyed by ItemID; GetAvatarData and
                // GetFragmentItemData both read the avatar table.
                var avatarContainer = DM.Load<AvatarContainer>("Common/AvatarData");
                avatarDataDictionary = new Dictionary<string, AvatarData>();
                foreach (var item in avatarContainer.AvatarItems)
                {
                    avatarDataDictionary.Add(item.ItemID, item);
                }

                // assets data
                var assetsContainer = DM.Load<AssetsContainer>("Common/AssetsData");
                assetsDataDictionary = new Dictionary<string, AssetsData>();
                foreach (var item in assetsContainer.AssetsItems)
                {
                    assetsDataDictionary.Add(item.ItemID, item);
                }
            }

            // UnlockDataContainer ScriptableObject
            {
                // Ad unlocks and currency unlocks go into two separate tables, so the same ItemID
                // can appear in both without a clash.
                var unlockDataContainer = DM.Load<UnlockContainer>("Common/UnlockData");
                adUnlockDataDictionary = new Dictionary<string, AdUnlockData>();
                currencyUnlockDataDictionary = new Dictionary<string, CurrencyUnlockData>();
                foreach (var item in unlockDataContainer.AdUnlockItems)
                {
                    adUnlockDataDictionary.Add(item.ItemID, item);
                }
                foreach (var item in unlockDataContainer.CurrencyUnlockItems)
                {
                    currencyUnlockDataDictionary.Add(item.ItemID, item);
                }
            }

            // daily reward data
            {
                var dataContainer = DataManager.Instance.Load<DailyRewardContainer>("Common/DailyRewardData");
                dailyRewardDataDictionary = new Dictionary<int, DailyRewardData>();

                foreach (var item in dataContainer.DailyRewards)
                {
                    // Keyed by the item's Day value, which GetDailyRewardData looks up directly.
                    dailyRewardDataDictionary.Add(item.Day, item);
                }
            }

            // advertisement data
            {
                var data = dm.Load<AdvertisementContainer>("Common/AdvertisementData");
                advertisementItemDictionary = new Dictionary<string, AdvertisementItem>();
                advertisementItemCategoryDictionary = new Dictionary<AdCategory, AdvertisementItem>();
                // Each item goes into both tables, so Category must be unique as well as ItemID; a
                // second item in the same category makes Add throw.
                foreach (var item in data.AdvertisementItems)
                {
                    advertisementItemDictionary.Add(item.ItemID, item);
                    advertisementItemCategoryDictionary.Add(item.Category, item);
                }
            }

            {
                var productDataContainer = DataManager.Instance.Load<ProductContainer>("Common/ProductData");
                productDataDictionary = new Dictionary<string, ProductData>();
                foreach (var item in productDataContainer.Products)
                {
                    // Keyed by productID, the same string GetProductData expects.
                    productDataDictionary.Add(item.productID, item);
                }
            }



        }

        /// <summary>
        /// On a miss, TryGetValue has already set the out value to its default, so the warning is
        /// logged and that default is returned; a null key throws ArgumentNullException from the
        /// dictionary instead.
        /// </summary>
        public CurrencyItemData GetCurrencyItemData(string itemID)
        {
            CurrencyItemData itemData;
            if (!currencyItemDataDictionary.TryGetValue(itemID, out itemData))
            {
                logger.Warn("Invalid itemID {0}", itemID);
            }
            return itemData;
        }


        /// <summary>
        /// Same lookup as GetAvatarData on the same table, under a different method name.
        /// </summary>
        public AvatarData GetFragmentItemData(string itemID)
        {
            AvatarData avatarItemData;
            if (!avatarDataDictionary.TryGetValue(itemID, out avatarItemData))
            {
                logger.Warn("Invalid itemID {0}", itemID);
            }
            return avatarItemData;
        }

        /// <summary>
        /// Throws NullReferenceException if called before Init, since this dictionary is created
        /// only in LoadData; the same holds for every table except the currency item and player
        /// level ones.
        /// </summary>
        public DailyRewardData GetDailyRewardData(int day)
        {
            DailyRewardData itemData;
            if (!dailyRewardDataDictionary.TryGetValue(day, out itemData))
            {
                logger.Warn("Invalid day {0}", day);
            }
            return itemData;
        }

        /// <summary>
        /// A missing tag leaves texts null, and an empty list is treated the same way, so both
        /// cases return null.
        /// </summary>
        public String GetHintText(string tag)
        {
            List<string> texts;
            if (!hintDataDictionary.TryGetValue(tag, out texts))
            {
                logger.Warn("Invalid itemID {0}", tag);
            }

            if (texts == null || texts.Count == 0)
                return null;


            // The integer overload of Random.Range excludes its upper bound: with three texts, i
            // is 0, 1 or 2.
            int i = UnityEngine.Random.Range(0, texts.Count);

            return texts[i];
        }

        public PlayerLevelData GetPlayerLevelData(int level)
        {
            PlayerLevelData avatarItemData;
            if (!playerLevelDataDictionary.TryGetValue(level, out avatarItemData))
            {
                logger.Warn("Invalid itemID {0}", level);
            }
            return avatarItemData;
        }


        public AvatarData GetAvatarData(string itemID)
        {
            AvatarData avatarData;
            if (!avatarDataDictionary.TryGetValue(itemID, out avatarData))
            {
                logger.Warn("Invalid itemID {0}", itemID);
            }
            return avatarData;
        }

        /// <summary>
        /// Reads the asset table built from the AssetsData container.
        /// </summary>
        public AssetsData GetAssetsData(string itemID)
        {
            AssetsData itemData;
            if (!assetsDataDictionary.TryGetValue(itemID, out itemData))
            {
                logger.Warn("Invalid itemID {0}", itemID);
            }
            return itemData;
        }


        public AdUnlockData GetAdUnlockData(string itemID)
        {
            AdUnlockData itemData;
            if (!adUnlockDataDictionary.TryGetValue(itemID, out itemData))
            {
                logger.Warn("Invalid itemID {0}", itemID);
            }
            return itemData;
        }

        public LevelData GetLevelData(int itemID)
        {
            LevelData itemData;
            if (!levelDataDictionary.TryGetValue(itemID, out itemData))
            {
                logger.Warn("Invalid itemID {0}", itemID);
            }
            return itemData;
        }


        /// <summary>
        /// Looks only in the currency unlock table, so an ID stored only among the ad unlocks is a
        /// miss here.
        /// </summary>
        public CurrencyUnlockData GetCurrencyUnlockData(string itemID)
        {
            CurrencyUnlockData itemData;
            if (!currencyUnlockDataDictionary.TryGetValue(itemID, out itemData))
            {
                logger.Warn("Invalid itemID {0}", itemID);
            }
            return itemData;
        }



        /// <summary>
        /// By category this returns the single item LoadData stored for it; the string overload
        /// below finds the same items by ItemID.
        /// </summary>
        public AdvertisementItem GetAdvertisementItemData(AdCategory category)
        {
            AdvertisementItem itemData;
            if (!advertisementItemCategoryDictionary.TryGetValue(category, out itemData))
            {
                logger.Warn("Invalid AdCategory {0}", category);
            }
            return itemData;
        }

        public AdvertisementItem GetAdvertisementItemData(string itemID)
        {
            AdvertisementItem itemData;
            if (!advertisementItemDictionary.TryGetValue(itemID, out itemData))
            {
                logger.Warn("Invalid itemID {0}", itemID);
            }
            return itemData;
        }




        /// <summary>
        /// Handles a miss like the other getters: a warning, then the default value.
        /// </summary>
        public ProductData GetProductData(string productID)
        {
            ProductData productData;
            if (!productDataDictionary.TryGetValue(productID, out productData))
            {
                logger.Warn("Invalid product ID {0}", productID);
            }
            return productData;
        }

    }
}
