/*
 * Tests the HyperCasual library: play-count, interval and probability conditions, ad gating, user
 * statistics, achievements of both kinds, skins and their selector UI, and vibration settings. The
 * constructor calls NewRun, so each test starts with no cached settings singletons, key-value
 * stores or default stage score manager. Calling NewRun in the middle of a test stands for a
 * restart over the same saved prefs, so a test can check what was written before. Set and Asset
 * fill private serialized fields by reflection, and Asset installs the filled object as the
 * singleton before calling its Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using HyperCasual;
using HyperCasual.Ads;
using HyperCasual.Conditions;
using HyperCasual.StageSystem;
using HyperCasual.Storages;
using HyperCasual.Store.Purchase;
using HyperCasual.User;
using HyperCasual.User.UI;
using HyperCasual.Vibration;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Op = HyperCasual.Calculator.CompareOperation;
using NewAchievement = HyperCasual.User.AchievementSystem.Achievement;
using NewAchievementManager = HyperCasual.User.AchievementSystem.AchievementManager;

namespace Game.Tests
{
    // The snowball game's own SkinManager lies in the global namespace and would win over the using.
    using SkinManager = HyperCasual.User.SkinManager;

    public class HyperCasualTests : Scene
    {
        /// <summary>
        /// Covers instance, static, public and non-public members, so private fields and static
        /// caches can be reached.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public HyperCasualTests() => NewRun();

        // A new run of the program: the settings objects, stores and engine start again over the same save folder.
        internal static void NewRun()
        {
            // Prefs are read again from the save folder and the engine loop starts over. After
            // that, each settings singleton is cleared so its next Instance read starts fresh.
            PlayerPrefs.Reload();
            EngineLoop.Reset();
            foreach (var t in new[] { typeof(UserDataManager), typeof(SkinManager), typeof(AchievementManager), typeof(VibrationManager), typeof(AdManager), typeof(PurchaseManager) })
                typeof(SettingsObject<>).MakeGenericType(t).GetField("instance", Any).SetValue(null, null);
            ((IDictionary)typeof(KeyValueStore).GetField("stores", Any).GetValue(null)).Clear();
            typeof(StageScoreManager).GetField("defaultManager", Any).SetValue(null, null);
        }

        static void Set(object o, string field, object value)
        {
            // GetField on a derived type doesn't return private fields declared in its base types.
            // The loop therefore searches each type in turn with DeclaredOnly and sets the first
            // match. If none matches, it throws with the field name.
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, Any | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(o, value); return; }
            }
            throw new ArgumentException(field);
        }

        // The settings asset as the project would hold it, filled before the program first reads it.
        static T Asset<T>(Action<T> fill) where T : SettingsObject<T>, IInitializable
        {
            var asset = ScriptableObject.CreateInstance<T>();
            fill(asset);
            // The asset is installed as the singleton and only then initialised, in the same way
            // as NewRun clears the field.
            typeof(SettingsObject<T>).GetField("instance", Any).SetValue(null, asset);
            asset.Init();
            return asset;
        }

        static UserDataManager User => SettingsObject<UserDataManager>.Instance;

        [Fact]
        public void ConditionsDecideFromPlayCountsIntervalsAndProbability()
        {
            // The null third entry is left out, as the expected ToString shows. The play-count
            // check fails until two plays are counted.
            var cond = ConditionFactory.All(ConditionFactory.PlayCountFromInstall(2, Op.GreaterThanOrEqualTo), ConditionFactory.Probability(1f), null);
            Assert.Equal("[AllCondition([CountCondition>=2],[ProbabilityCondition1])]", cond.ToString());
            Assert.False(cond.IsSatisfied());
            User.IncrementGamePlayCount(2);
            Assert.True(cond.IsSatisfied());
            Assert.False(cond.Not().IsSatisfied());
            Assert.True(ConditionFactory.PlayCountFromOpen(2).IsSatisfied());
            Assert.False(ConditionFactory.Probability(0f).IsSatisfied());
            // Any with no conditions is not satisfied.
            Assert.False(ConditionFactory.Any().IsSatisfied());
            Assert.False(ConditionFactory.IntervalFromInstall(60f, Op.GreaterThanOrEqualTo).IsSatisfied());

            var open = ConditionFactory.IntervalFromOpen(1f, Op.GreaterThanOrEqualTo);
            Assert.False(open.IsSatisfied());
            // 61 frames pass more than the one second since opening. The 60 seconds since install
            // are not reached within the test.
            Frames(61);
            Assert.True(open.IsSatisfied());
        }

        [Fact]
        public void AdManagerGatesAdsByConditionsAndTheNetworkHasNoAd()
        {
            var controller = Start<AdController>();
            Frames(1);
            var ads = SettingsObject<AdManager>.Instance;
            Assert.True(ads.IsInitedAds);
            var flow = new List<string>();
            controller.ShowRewardWhenGetExtendLife(() => flow.Add("life"), () => flow.Add("no life"));
            controller.ShowIntersticialWhenGameEnd(() => flow.Add("to title"));
            // The reward path reports failure and the interstitial still calls its end callback,
            // in that order.
            Assert.Equal(new[] { "no life", "to title" }, flow);
            var errors = new List<AdManager.Error>();
            // The default rule lets an interstitial through (no ad for 30 s), then the stand-in network has none ready.
            Assert.True(ads.ShouldShowAd("default_interstitial"));
            // The error callback is the second argument, so only a failure from the network adds
            // to the list.
            ads.ShowInterstitial(() => errors.Add(AdManager.Error.NotAvailable), errors.Add);
            ads.SetConditionToShow("every_third", ConditionFactory.PlayCountFromLastInterstitialAd(3, Op.GreaterThanOrEqualTo));
            ads.ShowInterstitialWithKey("every_third", null, errors.Add);
            User.IncrementGamePlayCount(3);
            // Skipped at 0 plays. After three plays the condition holds and the network reports
            // the ad not loaded.
            ads.ShowInterstitialWithKey("every_third", null, errors.Add);
            Application.internetReachability = NetworkReachability.NotReachable;
            ads.ShowRewardBasedVideo(r => errors.Add(AdManager.Error.NotAvailable), errors.Add);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // The reachability is set back before the assert, so a failure here doesn't affect
            // later tests.
            Assert.Equal(new[] { AdManager.Error.NotLoadedYet, AdManager.Error.SkippedByConditionToShow, AdManager.Error.NotLoadedYet, AdManager.Error.NotInternetReachable }, errors);
            ads.HideBanner();
            ads.DestroyBanner();
            Assert.False(ads.IsBannerShown);
        }

        [Fact]
        public void UserDataCountsGamesLoginsAndScoresAcrossRuns()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // The run starts under de-DE and ends under en-US, so values saved with one regional
            // format must read back under another.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");   // the device's regional format
            try { LoginsAndScoresAcrossRuns(); }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }

        void LoginsAndScoresAcrossRuns()
        {
            Assert.True(User.Login());
            // A second login on the same day counts as no new login day.
            Assert.False(User.Login());
            StageScoreManager.Default.StartStage(0);
            StageScoreManager.Default.Success(0, 7, 1);
#pragma warning disable CS0618
            // The first score, 50, is a new best. The next one, 30, is not. These calls are marked
            // obsolete, so the warning is turned off around them.
            Assert.True(User.RegisterScore(50, 0));
            Assert.False(User.RegisterScore(30, 1));
#pragma warning restore CS0618
            Assert.DoesNotContain("TotalGames", PlayerPrefs.GetString("UserData"));

            NewRun();
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");   // changed between the runs
            // After the restart: 3 total games, 0 in this run, one login day, best 50, total 50 +
            // 30 = 80 and one continue.
            Assert.Equal((3, 0, 1, 1, 50, 80, 1), (User.GetTotalGames(), User.GetCurrentGames(), User.GetTotalLoginDays(), User.GetContinuousLoginDays(), User.GetBestScore(), User.GetTotalScore(), User.GetTotalContinues()));
            Assert.True(User.GetTimeSpanFromInstall() < TimeSpan.FromMinutes(1));
            var stage = StageScoreManager.Default.GetScoreSet(0);
            // Stage 0 was started once and cleared once with a score of 7.
            Assert.Equal((1, 1, 7), (stage.playCount, stage.clearCount, stage.bestScore));
        }

        static Achievement TotalGames(int goal)
        {
            var a = ScriptableObject.CreateInstance<Achievement>();
            // Type and value are private serialized fields, so Set fills them by reflection.
            Set(a, "type", Achievement.AchievementType.TotalGames);
            Set(a, "value", goal);
            return a;
        }

        [Fact]
        public void AchievementsUnlockAtTheirGoalPayOutAndStaySaved()
        {
            var goal = TotalGames(2);
            var shop = ScriptableObject.CreateInstance<PayCoinAchievement>();
            Set(shop, "itemName", "hat"); Set(shop, "paramName", "coin"); Set(shop, "value", 5);
            // The list holds a two-game goal and a shop item "hat" that costs 5 "coin".
            var manager = Asset<AchievementManager>(m => Set(m, "achievements", new List<AchievementBase> { goal, shop }));
            var unlocked = new List<Achievement>();
            manager.OnAchievementUnlocked += l => unlocked.AddRange(l);

            User.IncrementGamePlayCount();
            Assert.Equal("1/2", goal.GetRatioText());
            User.IncrementGamePlayCount();
            Assert.Equal(new[] { goal }, unlocked);
            Assert.Equal("TotalGames_GE_2", goal.GetKey());
            Assert.False(manager.TryPurchaseAchievement("hat"));
            // With no coins the purchase fails. Earning 8 makes it succeed, and 8 - 5 leaves 3.
            User.EarnVirtualCoin(User.GetVirtualCoin("coin"), 8);
            Assert.True(manager.TryPurchaseAchievement("hat"));
            Assert.Equal(3, User.GetVirtualCoin("coin").Current);

            NewRun();
            var again = TotalGames(2);
            // After the restart, a new achievement with the same key reads as unlocked. The bought
            // item still reads as unlocked even though the new list doesn't hold it.
            manager = Asset<AchievementManager>(m => Set(m, "achievements", new List<AchievementBase> { again }));
            Assert.True(again.IsUnlocked);
            Assert.True(manager.IsUnlocked(shop));
        }

        [Fact]
        public void CodeAchievementsAreAchievedOnceAndRestoredWhole()
        {
            var games = 0;
            var achieved = new List<string>();
            var manager = NewAchievementManager.Get();
            var a = manager.MakeNewAchievement("games3", "play 3", () => games >= 3).AddListenerOnAchieved(x => achieved.Add(x.Key));
            manager.CheckAllAchievement();
            games = 3;
            manager.CheckAllAchievement();
            manager.CheckAllAchievement();
            // The listener fires once, on the first check where the goal holds. The checks before
            // and after it add nothing.
            Assert.Equal(new[] { "games3" }, achieved);

            NewRun();
            // The saved record wins over the arguments: the description stays "play 3", the group
            // is "Default" and the achievement is already achieved.
            var restored = NewAchievementManager.Get().MakeNewAchievement("games3", "other", () => false);
            Assert.Equal(("games3", "play 3", "Default", true), (restored.Key, restored.Description, restored.GroupName, restored.IsAchieved));
        }

        // One Character group, its first skin free.
        static SkinManager SkinAsset(Skin locked) => Asset<SkinManager>(m =>
            Set(m, "skinGroups", new List<SkinGroup> { new SkinGroup { Part = "Character", Skins = new List<Skin> { new Skin { Obj = new GameObject("Red") }, locked } } }));

        [Fact]
        public void SkinsUnlockThroughTheirAchievementAndTheChoiceIsSaved()
        {
            // The locked skin is tied through a wrapper to the code achievement named "Blue".
            var wrapper = ScriptableObject.CreateInstance<AchievementWrapper>();
            var locked = new Skin { Obj = new GameObject("Blue"), Achievement = wrapper };
            var skins = SkinAsset(locked);
            var newAchievement = NewAchievementManager.Get().MakeNewAchievement("Blue", "win once", () => true);
            skins.TryConnectAchievementAndSkin(locked, newAchievement);
            Assert.Equal("Character/Red", skins.GetSelectedSkin("Character").FullName);
            // Until the achievement is reached, the locked skin can't be selected. Once it is,
            // selecting it fires onChangeSkin with that skin.
            Assert.False(skins.SelectSkin(locked));
            newAchievement.TryAchieving();
            Skin changed = null;
            skins.onChangeSkin.AddListener(s => changed = s);
            Assert.True(skins.SelectSkin(locked));
            Assert.Same(locked, changed);

            NewRun();
            var blue = new Skin { Obj = new GameObject("Blue"), Achievement = wrapper };
            // After the restart, the saved choice brings Blue back as the selected skin.
            Assert.Equal("Character/Blue", SkinAsset(blue).GetSelectedSkin("Character").FullName);
        }

        [Fact]
        public void SkinSelectorListsSkinsSelectsAndOpensTheDialogForALockedOne()
        {
            // The locked skin needs 4 games, and 1 has been played.
            var locked = new Skin { Obj = new GameObject("Blue"), Achievement = TotalGames(4) };
            SkinAsset(locked);
            User.IncrementGamePlayCount();

            var itemPrefab = new GameObject("SkinItem");
            Add<SkinItem>(itemPrefab);
            // The Find relies on a "thumbnail" child being present under the item once Add has
            // run.
            itemPrefab.transform.Find("thumbnail").gameObject.AddComponent<Image>();
            var groupPrefab = new GameObject("Group");
            Add<SkinGroupItem>(groupPrefab).transform.Find("button").gameObject.AddComponent<Image>();
            var dialog = Add<SkinSelectorDialog>(new GameObject("Dialog"));
            var gauge = Add<HyperCasual.UI.Gauge>(new GameObject("Gauge"));
            Set(dialog, "gauge", gauge);

            var go = new GameObject("SkinSelector");
            go.SetActive(false);
            var selector = Add<SkinSelector>(go);
            Set(selector, "skinItemPrefab", itemPrefab);
            Set(selector, "skinGroupItemprefab", groupPrefab);
            Set(selector, "dialog", dialog);
            Set(selector, "skinsGauge", gauge);
            selector.Show();
            Assert.NotNull(UnityEngine.EventSystems.EventSystem.current);
            var content = (RectTransform)typeof(SkinSelector).GetField("skinsContent", Any).GetValue(selector);
            // One item per skin, 2 in all. The gauge shows 1 of the 2 skins unlocked.
            Assert.Equal(2, content.childCount);
            Assert.Equal("1/2", ((Text)typeof(HyperCasual.UI.Gauge).GetField("label", Any).GetValue(gauge)).text);

            // Clicking the locked skin opens the dialog with its progress, 1 of 4 games, and its
            // goal text. It does not select the skin.
            content.GetChild(1).GetComponent<SkinItem>().OnClickButton();
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal("1/4", ((Text)typeof(HyperCasual.UI.Gauge).GetField("label", Any).GetValue(gauge)).text);
            Assert.Equal("Play 4 times", ((Text)typeof(SkinSelectorDialog).GetField("label", Any).GetValue(dialog)).text);
            Assert.False(locked.IsSelected);
        }

        [Fact]
        public void VibrationIsSwitchedOffAndStaysOff()
        {
            var vibration = SettingsObject<VibrationManager>.Instance;
            Assert.True(vibration.Vibrate(VibrationManager.VibrationType.ImpactLight));
            vibration.SetEnable(false);
            // Once vibration is switched off, Vibrate returns false, and the setting is still off
            // after the restart.
            Assert.False(vibration.Vibrate(VibrationManager.VibrationType.UnityVibrate));
            NewRun();
            Assert.False(SettingsObject<VibrationManager>.Instance.Enable);
        }
    }
}
