using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Gravity.ColorRoad;
using Gravity;
using Gravity.DataBinding;
using HoleBall;
using Play;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ColorRoadGameTests : Scene
    {
        // A panel's data context as DataContext.cs gives it (that file waits for the launcher's ADManager).
        class PanelContext : MonoBehaviour, IDataContext
        {
            object source;
            public object Source
            {
                get => source;
                set { foreach (var b in BindingList) b.Unbind(); source = value; if (value != null) foreach (var b in BindingList) b.Bind(value); }
            }
            public bool IsBound => source != null;
            public List<IBinding> BindingList { get; } = new List<IBinding>();
            public void AddBinding(IBinding binding) { BindingList.Add(binding); if (IsBound) binding.Bind(source); }
            public void AddBinding(IEnumerable<IBinding> bindings) { foreach (var b in bindings) AddBinding(b); }
            public void RemoveBinding(IBinding binding) { BindingList.Remove(binding); if (IsBound) binding.Unbind(); }
            public void RemoveBinding(IEnumerable<IBinding> bindings) { foreach (var b in bindings) RemoveBinding(b); }
        }

        class ScoreModel : BindableObject
        {
            float score;
            public float Score { get => score; set => SetProperty(ref score, value); }
        }

        static Sprite NamedSprite(string name) { var s = (Sprite)Resources.Placeholder(typeof(Sprite), name); s.name = name; return s; }

        [Fact]
        public void LanguageChangeSwitchesTextsCultureAndSprites()
        {
            Localization.Instance.Language = Language.ENU;

            var table = ScriptableObject.CreateInstance<SpriteTable>();
            table.sprites.Add(NamedSprite("Logo-ENU"));
            table.sprites.Add(NamedSprite("Logo-FRA"));
            var spritesGo = new GameObject("Sprites");
            spritesGo.SetActive(false);
            var container = Add<LocalizedSpriteContainer>(spritesGo);
            container.fileNames = new string[0];
            container.merged = table;
            spritesGo.SetActive(true);

            var model = new ScoreModel { Score = 1234.5f };
            BindingManager.Instance.AddSource(model, "Score");
            var panel = new GameObject("Panel");
            BindingManager.Instance.AddDataContext(Add<PanelContext>(panel), "Score");
            var label = new GameObject("Label");
            label.transform.SetParent(panel.transform, false);
            label.SetActive(false);
            var text = label.AddComponent<Text>();
            var binder = Add<CultureTextBinder>(label);
            binder.textSourcePath = "Score";
            binder.textFormatString = "{0:N1}";
            label.SetActive(true);
            Frames(1);

            Assert.Equal("1,234.5", text.text);
            Assert.Equal("English", Localization.Instance.Get("Language"));
            Assert.Equal("Logo-ENU", Localization.Instance.GetSprite("Logo").name);

            Localization.Instance.Language = Language.FRA;
            Assert.Equal(1234.5f.ToString("N1", CultureInfo.GetCultureInfo("fr-FR")), text.text);
            Assert.Equal("Français", Localization.Instance.Get("Language"));
            Assert.Equal("Logo-FRA", Localization.Instance.GetSprite("Logo").name);
            Assert.Null(Localization.Instance.Get("NoSuchKey"));
        }
            [Fact]
        public void SceneLoaderLoadsTheNextSceneWithProgressAndWaitsForActivation()
        {
            SceneLoaderManager.LoadScene("Game");
            Frames(1);
            Assert.Equal("SceneLoader", SceneManager.GetActiveScene().name);
            var holder = GameDataManager.GetInstance();
            Assert.Equal("Game", holder.NextSceneName);

            // The loading scene's view model, held at the end until told to go on.
            var go = new GameObject("Loader");
            go.SetActive(false);
            var loader = Add<SceneLoader>(go);
            loader.sceneActivation = false;
            go.SetActive(true);
            var percents = new List<int>();
            for (int i = 0; i < 6; i++) { Frames(1); percents.Add(loader.ProgressPercent); }

            Assert.True(loader.AlmostDone);
            Assert.Equal("0,40,70,100,100,100", string.Join(",", percents));   // the load's progress and the bar's 10% lead
            Assert.Equal("SceneLoader", SceneManager.GetActiveScene().name);

            loader.ActivateScene();
            Frames(2);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.True(GameDataManager.GetInstance() == holder);   // kept across the load
        }
            [Fact]
        public void JoystickDragMovesGameInputAndLetsGoWhenTheInputSourceLeaves()
        {
            var inputGo = new GameObject("Input");
            inputGo.SetActive(false);
            var touch = Add<TouchInput>(inputGo);
            touch.swipeInfo = new TouchInput.InputInfo();
            var input = Add<GameInput>(inputGo);
            input.touchInput = touch;
            input.EnableInput = true;
            inputGo.SetActive(true);
            var panel = new GameObject("HUD");
            BindingManager.Instance.AddDataContext(Add<PanelContext>(panel), "GameInput");

            // The on-screen stick as the HUD holds it: a fixed stick whose axis is full at 100 units.
            var stickGo = new GameObject("Stick");
            stickGo.transform.SetParent(panel.transform, false);
            stickGo.SetActive(false);
            var stick = Add<JoystickBinder>(stickGo);
            stick.path = "JoystickInput";
            stick.flagPath = "IsJoyinput";
            stick.floatPath = "Joysticker";
            stick.minMovement = 0; stick.maxMovement = 100; stick.maxMoveDistance = 50;
            stick.normalInputArea = new GameObject("Normal").AddComponent<Image>();
            stick.fixedInputArea = new GameObject("Fixed").AddComponent<Image>();
            stickGo.SetActive(true);
            Frames(1);

            var finger = new PointerEventData(EventSystem.current) { pointerId = 0, position = Vector2.zero };
            stick.OnPointerDown(finger);
            finger.position = new Vector2(0, 50);
            stick.OnDrag(finger);
            Frames(1);
            Assert.True(input.IsJoyinput);
            Assert.Equal(new Vector2(0, 0.5f), input.JoystickInput);

            finger.position = new Vector2(300, 0);
            stick.OnDrag(finger);
            Frames(1);
            Assert.Equal(new Vector2(1, 0), input.JoystickInput);

            BindingManager.Instance.RemoveSource(input);   // the held stick lets go of what it drove
            Assert.False(input.IsJoyinput);
            Assert.Equal(Vector2.zero, input.JoystickInput);
        }
            [Fact]
        public void AdsGoThroughTheDummyProviderAndFailOfflineWithoutShowing()
        {
            var results = new List<AdsResult>();
            var ads = AdvertisementManager.Instance;
            ads.Show("pass_mfzs", AdsType.RewardedVideo, results.Add);
            Application.internetReachability = NetworkReachability.NotReachable;
            try { ads.Show("pass_mfzs", AdsType.RewardedVideo, results.Add); }
            finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
            ads.Show("pass_mfzs", AdsType.RewardedVideo, null);

            Assert.Equal(new[] { AdsResult.Finished, AdsResult.NetworkNotReachable }, results);
            Assert.Equal(AdvertisementManager.AdProviderType.YoMob, ads.CurrentProviderType);
        }
            // GameLogin's offline start as its scene holds it: save encryption, connection and session,
        // a local server manager; the new user's data on a first run.
        static void OfflineServices()
        {
            var go = new GameObject("Services");
            go.SetActive(false);
            var enc = Add<EncryptionService>(go);
            enc.password = "road-password"; enc.passwordSalt = "road-salt-01";
            enc.ivPassword = "road-iv"; enc.ivSalt = "road-salt-02";
            enc.keySize = 32; enc.ivSize = 16;
            Add<SessionController>(go);
            Add<ConnectionController>(go);
            var manager = Add<ServerManager>(go);
            typeof(ServerManager).GetField("serverMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, ServerMode.LocalServer);
            ADInstance.Instance.IsServ = false;
            go.SetActive(true);
            var db = DatabaseService.Instance;
            Thread.Sleep(300);
            foreach (var path in new[] { db.PlayerDocPath, db.InventoryDocPath, db.StateDocPath, db.VersionDocPath, db.MetadataDocPath })
            { File.Delete(path); File.Delete(Path.Combine(Path.GetDirectoryName(path), "_" + Path.GetFileName(path))); }
            DataManager.Instance.PreLoad("Local/NewUserData", typeof(NewUserData), Resources.Load<TextAsset>("Data/Local/NewUserData"));
        }

        [Fact]
        public void PlayerAndBagDataFollowTheServersPushes()
        {
            // The bag is one per run: one made by an earlier test steps aside while the holder makes
            // its own, and pushes reach only this run's listeners.
            FieldInfo Push(string name) => typeof(ClientService).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            var pushes = (System.Delegate)Push("PushInventoryDataEvent").GetValue(ClientService.Instance);
            bool bagMade = pushes != null && System.Array.Exists(pushes.GetInvocationList(), h => h.Target == BagManager.Instance);
            if (bagMade) BagManager.Instance.ClearInstance();
            foreach (var name in new[] { "PushPlayerDataEvent", "PushInventoryDataEvent", "PushStateDataEvent" })
                Push(name).SetValue(ClientService.Instance, null);
            try { PlayerAndBagFollowPushes(); }
            finally { if (bagMade) BagManager.Instance.CreateInstance(); }
        }

        void PlayerAndBagFollowPushes()
        {
            OfflineServices();
            NetworkCore.Instance.Init();
            var holder = GameDataManager.GetInstance();
            var server = ClientService.Instance.ServerService;
            server.GetInventoryData(); server.GetPlayerData(); server.GetStateData();
            var panel = new GameObject("Wallet");
            BindingManager.Instance.AddDataContext(Add<PanelContext>(panel), PlayerCharacter.BindingName);
            var label = new GameObject("Gold");
            label.transform.SetParent(panel.transform, false);
            label.SetActive(false);
            label.AddComponent<Text>();
            Add<TextBinder>(label).path = "Gold";
            label.SetActive(true);
            Frames(1);
            Assert.Equal(1, BagManager.Instance.StateMsg.CurrentLevelID);
            Assert.Equal("0", label.GetComponent<Text>().text);

            server.SetUserGold(150);
            server.UnlockLevel(1, "00:25:00");
            Frames(1);
            Assert.Equal("150", label.GetComponent<Text>().text);
            Assert.Equal(150, PlayerCharacter.Instance.Gold);
            Assert.Equal("00:25:00", BagManager.Instance.StateMsg.LevelItems[1].TimeConsume);
            Assert.Empty(EngineLoop.Errors);

            Object.DestroyImmediate(holder.gameObject);   // the holder takes its bag along
            Thread.Sleep(300);   // the saves these changes queued are written
        }
    }
}
