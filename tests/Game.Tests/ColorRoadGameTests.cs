/*
 * Integration tests that play the game's scenes on the frame loop: each test builds its
 * GameObjects and components by hand, usually on an inactive object so every field is set before
 * activation, steps frames with Frames, and checks view models, panels, bindings and the bag's
 * saved state. The offline tests run StartScene through ToMainMenu (config folder, services,
 * panels, loading tasks) and then MenuScene (track, ball, input, view models), while the online
 * ones point the config at a GameServer listening on this machine. Most tests run inside
 * WithOwnBag. Before the body it clears ClientService's push events and any bag made earlier.
 * Afterwards it removes the data holder, so listeners and saves from one test do not reach
 * another.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ColorRoadServer;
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
    /// <summary>
    /// Add and Frames, used unqualified throughout, are inherited from Scene.
    /// </summary>
    public class ColorRoadGameTests : Scene
    {
        /// <summary>
        /// A minimal bindable source: the culture test registers it under the name Score, and a
        /// label binds to its Score property, which is set through SetProperty.
        /// </summary>
        class ScoreModel : BindableObject
        {
            float score;
            public float Score { get => score; set => SetProperty(ref score, value); }
        }

        /// <summary>
        /// Gives the placeholder sprite the asked name, since the localization test looks sprites
        /// up by name and compares GetSprite's result by name.
        /// </summary>
        static Sprite NamedSprite(string name) { var s = (Sprite)Resources.Placeholder(typeof(Sprite), name); s.name = name; return s; }

        [Fact]
        public void LanguageChangeSwitchesTextsCultureAndSprites()
        {
            // English is set first, so the first asserts do not depend on a language left behind
            // by another test.
            Localization.Instance.Language = Language.ENU;

            var table = ScriptableObject.CreateInstance<SpriteTable>();
            table.sprites.Add(NamedSprite("Logo-ENU"));
            table.sprites.Add(NamedSprite("Logo-FRA"));
            var spritesGo = new GameObject("Sprites");
            // Kept inactive until the table is assigned, so the container starts up with its
            // fields already set; the labels, loaders and inputs below are built the same way.
            spritesGo.SetActive(false);
            var container = Add<LocalizedSpriteContainer>(spritesGo);
            // No files to read: the sprites come from the merged table alone, and the asserts
            // expect GetSprite("Logo") to give the entry named Logo- plus the current language's
            // code.
            container.fileNames = new string[0];
            container.merged = table;
            spritesGo.SetActive(true);

            var model = new ScoreModel { Score = 1234.5f };
            BindingManager.Instance.AddSource(model, "Score");
            var panel = new GameObject("Panel");
            // The panel's context takes the source named Score, so the child label's path Score
            // resolves on the model, and {0:N1} turns 1234.5f into 1,234.5 in English.
            BindingManager.Instance.AddDataContext(Add<DataContext>(panel), "Score");
            var label = new GameObject("Label");
            label.transform.SetParent(panel.transform, false);
            label.SetActive(false);
            var text = label.AddComponent<Text>();
            var binder = Add<CultureTextBinder>(label);
            binder.textSourcePath = "Score";
            binder.textFormatString = "{0:N1}";
            label.SetActive(true);
            // One frame lets the binder write its first text.
            Frames(1);

            Assert.Equal("1,234.5", text.text);
            Assert.Equal("English", Localization.Instance.Get("Language"));
            Assert.Equal("Logo-ENU", Localization.Instance.GetSprite("Logo").name);

            // No frame is stepped after the switch: the text, the Language string and the sprite
            // must already follow the new language when the setter returns.
            Localization.Instance.Language = Language.FRA;
            // The French text is computed with fr-FR rather than written out, because its group
            // separator character depends on the runtime's culture data.
            Assert.Equal(1234.5f.ToString("N1", CultureInfo.GetCultureInfo("fr-FR")), text.text);
            Assert.Equal("Français", Localization.Instance.Get("Language"));
            Assert.Equal("Logo-FRA", Localization.Instance.GetSprite("Logo").name);
            // A missing key gives null rather than the key itself.
            Assert.Null(Localization.Instance.Get("NoSuchKey"));
        }
        [Fact]
        public void SceneLoaderLoadsTheNextSceneWithProgressAndWaitsForActivation()
        {
            // The load goes through the SceneLoader scene: after one frame that scene is active
            // and the holder records Game as the next scene.
            SceneLoaderManager.LoadScene("Game");
            Frames(1);
            Assert.Equal("SceneLoader", SceneManager.GetActiveScene().name);
            var holder = GameDataManager.GetInstance();
            Assert.Equal("Game", holder.NextSceneName);

            // The loading scene's view model, held at the end until told to go on.
            var go = new GameObject("Loader");
            go.SetActive(false);
            var loader = Add<SceneLoader>(go);
            // With activation off, the loader stops at the end of the load until ActivateScene is
            // called.
            loader.sceneActivation = false;
            go.SetActive(true);
            var percents = new List<int>();
            // Progress is sampled once a frame over six frames; once it reaches 100 it stays there
            // while the scene waits.
            for (int i = 0; i < 6; i++) { Frames(1); percents.Add(loader.ProgressPercent); }

            Assert.True(loader.AlmostDone);
            Assert.Equal("0,40,70,100,100,100", string.Join(",", percents));   // the load's progress and the bar's 10% lead
            Assert.Equal("SceneLoader", SceneManager.GetActiveScene().name);

            // Only this call lets the scene switch; two frames are stepped before Game is active.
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
            // TouchInput gets its swipe info object before the object is activated.
            touch.swipeInfo = new TouchInput.InputInfo();
            var input = Add<GameInput>(inputGo);
            input.touchInput = touch;
            input.EnableInput = true;
            inputGo.SetActive(true);
            var panel = new GameObject("HUD");
            // GameInput is never added as a source here: the HUD's context reaches it by the name
            // GameInput, so the test relies on GameInput registering itself when it starts.
            BindingManager.Instance.AddDataContext(Add<DataContext>(panel), "GameInput");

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

            // Pointer 0 presses at the origin, and the drags below are measured from this press.
            var finger = new PointerEventData(EventSystem.current) { pointerId = 0, position = Vector2.zero };
            stick.OnPointerDown(finger);
            // 50 units up against a full axis at 100 gives the (0, 0.5) asserted below.
            finger.position = new Vector2(0, 50);
            stick.OnDrag(finger);
            Frames(1);
            Assert.True(input.IsJoyinput);
            Assert.Equal(new Vector2(0, 0.5f), input.JoystickInput);

            stick.OnPointerUp(finger);   // let go: the stick's zero reaches the input
            Frames(1);
            Assert.False(input.IsJoyinput);
            Assert.Equal(Vector2.zero, input.JoystickInput);
            finger.position = Vector2.zero;
            stick.OnPointerDown(finger);
            // 300 units to the right is three times the full 100, yet the asserted axis is (1, 0),
            // so each axis is capped at 1.
            finger.position = new Vector2(300, 0);
            stick.OnDrag(finger);
            Frames(1);
            Assert.Equal(new Vector2(1, 0), input.JoystickInput);

            BindingManager.Instance.RemoveSource(input);   // the held stick lets go of what it drove
            // These asserts follow RemoveSource with no frame, so the stick releases its input
            // inside that call.
            Assert.False(input.IsJoyinput);
            Assert.Equal(Vector2.zero, input.JoystickInput);

            // A stick that is also a button: a tap presses the button once.
            var tapGo = new GameObject("Tap");
            tapGo.transform.SetParent(panel.transform, false);
            tapGo.SetActive(false);
            var tap = Add<JoystickClickableBinder>(tapGo);
            tap.path = "JoystickInput";
            tap.flagPath = "IsJoyinput";
            // One RectTransform serves as both the container and the click area.
            tap.container = tap.clickArea = new GameObject("Area").AddComponent<Image>().rectTransform;
            tap.clickButton = new GameObject("Button").AddComponent<Button>();
            int taps = 0;
            tap.clickButton.onClick.AddListener(() => taps++);
            tapGo.SetActive(true);
            Frames(1);
            // Host.Click finds the object by its path from the root, here the HUD panel's Tap
            // child.
            Host.Click("HUD/Tap");
            Assert.Equal(1, taps);

            Object.Destroy(stickGo);   // a destroyed stick is no longer told to cancel
            Object.Destroy(tapGo);
            // One frame is stepped so both destructions take effect before the check.
            Frames(1);
            Assert.Null(input.CancelJoysticker);
        }
        // GameLogin's offline start as its scene holds it, on a first run.
        static void OfflineServices()
        {
            ColorRoadTests.LoginScene(ServerMode.LocalServer);
            ColorRoadTests.NewUserOnDisk();
        }

        // The bag listens once a run: a listening bag made by another test steps aside for this
        // test's holder, and pushes reach only this test's listeners.
        static void WithOwnBag(System.Action body)
        {
            // A bag made earlier in the run shows up as a listener of the inventory push; it is
            // cleared so the holder made in this test brings its own.
            bool bagMade = System.Array.Exists(Listeners("PushInventoryDataEvent"), h => h.Target == BagManager.Instance);
            if (bagMade) BagManager.Instance.ClearInstance();
            // Clearing the three events' backing fields drops every listener an earlier test left
            // on ClientService.
            foreach (var name in new[] { "PushPlayerDataEvent", "PushInventoryDataEvent", "PushStateDataEvent" })
                ClientEvent(name).SetValue(ClientService.Instance, null);
            try { body(); }
            finally
            {
                var holder = Object.FindObjectOfType<GameDataManager>();
                if (holder) Object.DestroyImmediate(holder.gameObject);   // the holder takes its bag along
                Thread.Sleep(300);   // the saves the test queued are written
                // The earlier bag is made again afterwards, so code after this test finds a bag as
                // before.
                if (bagMade) BagManager.Instance.CreateInstance();
            }
        }

        /// <summary>
        /// A field-like event keeps its delegate in a private instance field of the same name, and
        /// this reads that field by reflection.
        /// </summary>
        static FieldInfo ClientEvent(string name) => typeof(ClientService).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        // Who listens to one of ClientService's events.
        static System.Delegate[] Listeners(string name) =>
            ((System.Delegate)ClientEvent(name).GetValue(ClientService.Instance))?.GetInvocationList() ?? new System.Delegate[0];

        /// <summary>
        /// Parented with worldPositionStays false, so a new child sits at its parent's origin.
        /// </summary>
        static GameObject Child(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>
        /// Each name is both a screen state's name and, with Panel appended, its panel's name:
        /// MainMenu gives the state MainMenu showing MainMenuPanel.
        /// </summary>
        static readonly string[] Menus = { "MainMenu", "LevelChooseMenu", "InGameMenu", "SettlementMenu", "AvatarMenu" };
        /// <summary>
        /// Message boxes, opened by name; the first two also make up the message box manager's
        /// list.
        /// </summary>
        static readonly string[] Boxes = { "MessageBoxYesNoPanel", "ExitingMessageBox", "DailyRewadsModel", "ExitingToMainMenu", "GetFragmentMessageBox", "AvatarMessageBox", "ObtainAvatarMessageBox" };

        // The start scene: services, the menus' panels (one a state), message boxes and the loading
        // tasks in the order the loader runs them.
        static TimelinePlayer StartScene(string cdn)
        {
            OfflineServices();
            var root = new GameObject("Start");
            // The whole start scene is built inactive and activated at the end, so no component
            // starts with a field unset.
            root.SetActive(false);
            // cdn is a folder made by Cdn, or the name no-cdn when a test gives none.
            Add<MasterServer>(root).cdnUrl = cdn;
            var canvas = Child("Canvas", root.transform);
            var panels = new List<GameObject>();
            var states = new List<ScreenManagerEx.ScreenState>();
            // Loading comes first, so the states run Loading, MainMenu, LevelChooseMenu,
            // InGameMenu, SettlementMenu, AvatarMenu, each showing its one panel.
            foreach (var name in new[] { "Loading" }.Concat(Menus))
            {
                panels.Add(Child(name + "Panel", canvas.transform));
                // panels[panels.Count - 1] is the panel just added for this name.
                states.Add(new ScreenManagerEx.ScreenState { name = name, panels = new List<GameObject> { panels[panels.Count - 1] } });
            }
            var boxes = new List<GameObject>();
            foreach (var name in Boxes)
            {
                var box = Child(name, canvas.transform);
                Add<DataContext>(box);
                // Every box gets a Yes and a No button, bound to YesCommand and NoCommand on the
                // box's own data context, which the tests click by path.
                foreach (var button in new[] { "Yes", "No" })
                {
                    var b = Child(button, box.transform);
                    b.AddComponent<Button>();
                    Add<ButtonBinder>(b).path = button + "Command";
                }
                boxes.Add(box);
            }
            var screens = Add<ScreenManagerEx>(canvas);
            // Boxes are listed with the menu panels so that GetPanel and IsPanelOpened find them
            // by name as well.
            screens.panels = panels.Concat(boxes).ToArray();
            screens.screenStates = states.ToArray();
            screens.startState = "Loading";
            var messageBoxes = Add<MessageBoxManager>(canvas);
            messageBoxes.useEx = true;
            // Take(2) hands the manager MessageBoxYesNoPanel and ExitingMessageBox, the boxes the
            // version and quit tests open.
            messageBoxes.messageBoxList = boxes.Take(2).ToArray();

            var tasks = Child("Tasks", root.transform);
            var changeMenu = Add<ChangeMenuTaskController>(tasks);
            // The last loading task switches the screen to the MainMenu state through this
            // controller.
            changeMenu.actions = new List<ChangeMenuTaskController.Action> { new ChangeMenuTaskController.Action { menuStateName = "MainMenu" } };
            var preload = Add<DataPreloadTask>(tasks);
            // An empty data list, so the preload step has nothing to load.
            preload.dataList = new List<DataPreloadTask.DataItem>();
            var menuTask = Add<ChangeMenuTask>(tasks);
            menuTask.owner = changeMenu;
            var player = Add<TimelinePlayer>(tasks);
            player.tasks = new List<MonoBehaviour> { Add<DownloadConfigTask>(tasks), Add<CheckPatchTask>(tasks), preload, Add<GameLogin>(tasks), menuTask };
            root.SetActive(true);
            return player;
        }

        static void ToMainMenu(string cdn = "no-cdn")
        {
            var player = StartScene(cdn);
            for (int i = 0; i < 500 && !player.IsDone; i++) { Frames(1); Thread.Sleep(10); }   // 5 s and more on a loaded machine
            Assert.True(player.IsDone);
            Frames(30);   // the loading panel's close animation time
        }

        // The game's objects that come with the main menu: the level holder, the spawn point, ball
        // and track that a level's art would bring, the failed floor, the stick's input, the gold
        // label, the camera glows, the view models and the sounds.
        static InGameController MenuScene()
        {
            PayManager.ab = new AssetBundle();
            var root = new GameObject("Game");
            root.SetActive(false);
            var audio = Child("Audio", root.transform);
            foreach (var name in new[] { "open", "close", "rolling" })
                Child(name, audio.transform).AddComponent<AudioSource>();
            audio.AddComponent<GameAudioManager>();
            Add<InGameLevelController>(root);
            var holder = Child("PlayerHolder", root.transform);
            holder.tag = "PlayerHolder";
            var ball = Child("Ball", holder.transform);
            ball.tag = "Player";
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<SphereCollider>();
            ball.AddComponent<BallMoveController>();
            // The level's track (ground, a wall on the left, a gold, a fragment, the goal) and the failed floor under it.
            var track = Add<StageManager>(Child("Track", root.transform));
            // The ground is 2 wide and 14 long, centred at z 5, so it spans x -1 to 1 and z -2 to
            // 12, with its top at y -0.5, where a ball of radius 0.5 centred at y 0 rests.
            Box(track.transform, "Ground", new Vector3(0, -1, 5), new Vector3(2, 1, 14));
            // The wall spans x -1.5 to -1.0 along the same length, so its face lies on the
            // ground's left edge.
            Box(track.transform, "Wall", new Vector3(-1.25f, 0, 5), new Vector3(0.5f, 1, 14)).tag = "Wall";
            // Gold and fragment are triggers across the full track width at z 2 and 3, so a ball
            // rolling forward crosses both before the goal at z 6.
            track.golds.Add(Box(track.transform, "Gold_1", new Vector3(0, 0, 2), new Vector3(2, 1, 0.5f), true));
            track.fragments.Add(Box(track.transform, "Fragment_1", new Vector3(0, 0, 3), new Vector3(2, 1, 0.5f), true));
            Box(track.transform, "Goal", new Vector3(0, 0, 6), new Vector3(2, 2, 1), true).tag = "Destination";
            // The failed floor lies far below, with its top at -6 + 0.5 = -5.5, and is 40 by 40,
            // so a ball leaving the track's side lands on it.
            var failedFloor = Box(root.transform, "FailedFloor", new Vector3(0, -6, 5), new Vector3(40, 1, 40)).AddComponent<FailedDetection>();
            var touch = Add<TouchInput>(Child("Input", root.transform));
            touch.swipeInfo = new TouchInput.InputInfo();
            var input = Add<GameInput>(touch.gameObject);
            input.touchInput = touch;
            input.inputConfigs = new GameInput.InputConfig[0];
            var wallet = Child("Wallet", root.transform);
            // The wallet's context takes the player's source, so the Gold label under it shows the
            // player's gold; the win test reads it by the path Game/Wallet/Gold.
            BindingManager.Instance.AddDataContext(Add<DataContext>(wallet), PlayerCharacter.BindingName);
            var gold = Child("Gold", wallet.transform);
            gold.AddComponent<Text>();
            Add<TextBinder>(gold).path = "Gold";
            var views = Child("Views", root.transform);
            var settlement = Add<SettlementViewModel>(views);
            var levels = Add<LevelChooseViewModel>(views);
            var inGameMenu = Add<InGameMenuViewModel>(views);
            Add<MainMenuViewModel>(views);
            Add<DailyRewardViewModel>(views);
            Add<AvatarViewModel>(views);
            var game = Add<InGameController>(root);
            game.settleMentViewModel = settlement;
            game.levelChooseViewModel = levels;
            game.inGameMenuViewModel = inGameMenu;
            game.cameraFollower = Add<CameraFollower>(Child("Camera", root.transform));
            game.MainCameraMK = Child("MainCam", root.transform).AddComponent<MK.Glow.MKGlowFree>();
            game.UICameraMK = Child("UICam", root.transform).AddComponent<MK.Glow.MKGlowFree>();
            game.TopUICameraMK = Child("TopUICam", root.transform).AddComponent<MK.Glow.MKGlowFree>();
            game.failedFloor = failedFloor;
            // The three effect objects must already exist on the controller at this point, since a
            // ParticleSystem is added to each.
            foreach (var effect in new[] { game.triumphEffect, game.fallingCollideEffect, game.collideEffect })
                effect.AddComponent<ParticleSystem>();
            root.SetActive(true);
            // 60 frames, one second by the count the play test uses (90 frames for a second and a
            // half), let the menu scene start up.
            Frames(60);
            return game;
        }

        /// <summary>
        /// The position is set in world space after parenting; trigger boxes are the pickups and
        /// the goal, and the others are solid.
        /// </summary>
        static GameObject Box(Transform parent, string name, Vector3 at, Vector3 size, bool trigger = false)
        {
            var go = Child(name, parent);
            go.transform.position = at;
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return go;
        }

        /// <summary>
        /// Looked up by its binding name on each use, from the MainMenuViewModel that MenuScene
        /// adds.
        /// </summary>
        static MainMenuViewModel MainMenu => (MainMenuViewModel)BindingManager.Instance.GetSource(MainMenuViewModel.BindName);

        /// <summary>
        /// The key is held for one frame, then two more frames let the game react to the press.
        /// </summary>
        static void Press(KeyCode key) { Input.SetKey(key, true); Frames(1); Input.SetKey(key, false); Frames(2); }

        [Fact]
        public void StartLoadsTheConfigLogsInOfflineAndOpensTheMainMenu() => WithOwnBag(() =>
        {
            // Game server off, so the login goes offline; port 4 is checked below to show this
            // file was read into the private currentConfig.
            var cdn = Cdn("{\"enableGameServer\":false,\"gameServer\":\"127.0.0.1\",\"gameServerPort\":4}");
            var placed = new GameObject("GameDataManager").AddComponent<GameDataManager>();   // a holder the scene already has
            ToMainMenu(cdn);
            Assert.True(GameDataManager.GetInstance() == placed);
            Assert.Contains(Listeners("PushInventoryDataEvent"), h => h.Target == BagManager.Instance);   // its bag follows the server
            var config = typeof(MasterServer).GetField("currentConfig", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MasterServer.Instance);
            Assert.Equal(4, ((MasterServer.Config)config).gameServerPort);
            Assert.True(ScreenManagerEx.Instance.GetPanel("MainMenuPanel").activeSelf);
            Assert.False(ScreenManagerEx.Instance.GetPanel("LoadingPanel").activeSelf);
            Assert.Equal(1, BagManager.Instance.StateMsg.CurrentLevelID);   // offline through the local server
            // No error was logged on the frame loop during the whole start.
            Assert.Empty(EngineLoop.Errors);
        });

        // A config server's folder holding the given serverConfig.json.
        static string Cdn(string config)
        {
            // A new folder under the temp path for each call, named by a GUID's 32 hex digits, so
            // tests never share a config file.
            var cdn = Path.Combine(Path.GetTempPath(), "game-tests", "cdn-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(cdn, "config"));
            File.WriteAllText(Path.Combine(cdn, "config", "serverConfig.json"), config);
            return cdn;
        }

        [Fact]
        public void DailyRewardOpensByItselfAndPaysTheDaysGold() => WithOwnBag(() =>
        {
            ToMainMenu();
            MenuScene();
            var daily = DailyRewardViewModel.Instance;
            // A new user can claim at once, and the reward box has opened by itself with the menu
            // scene.
            Assert.True(daily.CanGetAward);
            PlayerCharacter.Instance.PlayerMsg.SignDays = 6;   // on the week's last claim
            Assert.True(daily.IsSeventhSign);
            // Set back to 0, so the claim below is the first day's.
            PlayerCharacter.Instance.PlayerMsg.SignDays = 0;
            Assert.True(ScreenManagerEx.Instance.IsPanelOpened("DailyRewadsModel"));
            daily.SignCommand.Execute();
            Frames(2);
            Assert.False(daily.CanGetAward);
            // One claim is done, and a new user's gold goes from 0 to 50.
            Assert.Equal(1, daily.SignDoneCount);
            Assert.Equal(50, PlayerCharacter.Instance.Gold);
            Assert.Empty(EngineLoop.Errors);
        });

        [Fact]
        public void BackKeyInTheMainMenuAsksBeforeQuitting() => WithOwnBag(() =>
        {
            ToMainMenu();
            MenuScene();
            var screens = ScreenManagerEx.Instance;
            // Escape in the main menu opens the quit box instead of quitting.
            Press(KeyCode.Escape);
            Assert.True(screens.IsPanelOpened("ExitingMessageBox"));
            Assert.True(Host.Click("Start/Canvas/ExitingMessageBox/No"));
            // After No, 30 frames, the box's animation time, pass before the box counts as closed.
            Frames(30);
            Assert.False(screens.IsPanelOpened("ExitingMessageBox"));
            Assert.False(Application.isQuitting);

            Press(KeyCode.Escape);
            // Yes quits: isQuitting is true straight after the click.
            Host.Click("Start/Canvas/ExitingMessageBox/Yes");
            Assert.True(Application.isQuitting);
        });

        [Fact]
        public void LevelChoiceListsChaptersAndLoadsOnlyReachableLevels() => WithOwnBag(() =>
        {
            ToMainMenu();
            var game = MenuScene();
            MainMenu.LevelChooseButton.Execute();
            // 30 frames for the level choice panel to open.
            Frames(30);
            Assert.True(ScreenManagerEx.Instance.IsPanelOpened("LevelChooseMenuPanel"));
            Assert.Equal(ScreenState.InLevelMenu, game.CurrentScreenState);
            var chapter = game.levelChooseViewModel.ChapterItemList[0];
            Assert.Equal("1", chapter.ChapterIndex);
            // Chapter 1 lists 3 levels, the first current and the second locked for a new user.
            Assert.Equal(3, chapter.LevelItemList.Count);
            Assert.Equal(LevelViewState.Current, chapter.LevelItemList[0].LevelState);
            Assert.Equal(LevelViewState.Lock, chapter.LevelItemList[1].LevelState);

            chapter.LevelItemList[1].SelectCommand.Execute();   // locked: nothing happens
            Frames(2);
            // Selecting a locked level leaves level 1 both shown and stored.
            Assert.Equal("1", game.LevelNum);
            Assert.Equal(1, BagManager.Instance.StateMsg.CurrentLevelID);

            ClientService.Instance.ServerService.UnlockLevel(1, "00:25:00");   // as a won run reports it
            // Unlocking level 1 with a time and moving on to level 2 turns level 1 Completed.
            ClientService.Instance.ServerService.SetCurrentLevel(2);
            Frames(2);
            Assert.Equal(LevelViewState.Completed, chapter.LevelItemList[0].LevelState);
            chapter.LevelItemList[0].SelectCommand.Execute();   // a finished level is played again
            Frames(2);
            Assert.Equal("1", game.LevelNum);

            Object.Destroy(game.levelChooseViewModel);   // a closed level choice no longer hears the server
            Frames(1);
            // After the destroy and one frame, no LevelChooseViewModel remains among the listeners
            // of the server's current-level reply.
            Assert.DoesNotContain(Listeners("ReplySetUserCurrentLevelEvent"), h => h.Target is LevelChooseViewModel);
            Assert.Empty(EngineLoop.Errors);
        });

        [Fact]
        public void PlayingALevelPausesOnBackAndSettlesAWinWithGoldAndTime() => WithOwnBag(() =>
        {
            ToMainMenu();
            var game = MenuScene();
            var screens = ScreenManagerEx.Instance;
            // OnClickElseInMainMenu starts play from the main menu.
            MainMenu.OnClickElseInMainMenu.Execute();
            Frames(90);   // a second and a half of play
            Assert.Equal(ScreenState.InGame, game.CurrentScreenState);
            Assert.True(screens.IsPanelOpened("InGameMenuPanel"));
            Assert.StartsWith("00:01:", game.TimeCounter);

            Press(KeyCode.Escape);
            Assert.True(screens.IsPanelOpened("ExitingToMainMenu"));
            // The quit-to-menu box pauses the game with a time scale of 0; cancelling restores 1.
            Assert.Equal(0f, Time.timeScale);
            MainMenu.OnClickCancelInGameBox.Execute();
            Assert.Equal(1f, Time.timeScale);

            // The stick rolls the ball forward along the left wall, over the gold and the fragment, to the goal.
            GameInput.Instance.JoystickInput = new Vector2(-1, 1);
            Frames(70);
            Assert.Equal(ScreenState.Settlement, game.CurrentScreenState);
            // The wall's face is at -1.25 + 0.25 = -1, so the collision effect sits where the ball
            // touched the wall, at x -1 to two decimals.
            Assert.Equal(-1f, game.collideEffect.transform.position.x, 2);
            // Both pickups are recorded in the run's collection, gold first.
            Assert.Equal(new[] { "Gold_1", "Fragment_1" }, game.tempCollection.GoldNames.Concat(game.tempCollection.FragmentNames));
            // 100 more frames for the settlement panel and the fragment box to open.
            Frames(100);
            Assert.True(screens.IsPanelOpened("SettlementMenuPanel"));
            Assert.True(screens.IsPanelOpened("GetFragmentMessageBox"));
            Assert.Equal("50", game.settleMentViewModel.GoldNum);   // the level's 10 and 40 for the gold
            Assert.Equal("50", GameObject.Find("Game/Wallet/Gold").GetComponent<Text>().text);
            // The saved level entry's time equals the counter the run showed.
            Assert.Equal(game.TimeCounter, BagManager.Instance.StateMsg.LevelItems[1].TimeConsume);
            Assert.Equal(2, BagManager.Instance.StateMsg.CurrentLevelID);   // the next level unlocked
            Assert.Empty(EngineLoop.Errors);
        });

        [Fact]
        public void TheBallFallingOntoTheFailedFloorSettlesALoss() => WithOwnBag(() =>
        {
            ToMainMenu();
            var game = MenuScene();
            MainMenu.OnClickElseInMainMenu.Execute();
            GameInput.Instance.JoystickInput = new Vector2(1, 0);   // off the track's right edge
            Frames(120);
            Assert.Equal(ScreenState.Settlement, game.CurrentScreenState);
            Assert.False(game.settleMentViewModel.WinOrLose);
            // The failed floor's top is at -5.5, so the asserted y of -5, to one decimal, is half
            // a unit above it, the height of a radius-0.5 ball resting there.
            Assert.Equal(-5f, game.fallingCollideEffect.transform.position.y, 1);
            Assert.True(ScreenManagerEx.Instance.IsPanelOpened("SettlementMenuPanel"));
            // A loss pays no gold and stores no level entry.
            Assert.Equal(0, PlayerCharacter.Instance.Gold);
            Assert.Empty(BagManager.Instance.StateMsg.LevelItems);
            Assert.Empty(EngineLoop.Errors);
        });

        [Fact]
        public void AvatarShopWearsOwnedBallsAndUnlocksByFragmentsAndAd() => WithOwnBag(() =>
        {
            ToMainMenu();
            MenuScene();
            var shop = AvatarViewModel.Instance;
            MainMenu.AvatarMenuButton.Execute();
            Frames(30);
            Assert.True(ScreenManagerEx.Instance.IsPanelOpened("AvatarMenuPanel"));
            // Finds a shop item by its id; First throws when no such id is listed.
            AvatarItemModel Ball(string id) => shop.AvatarList.First(a => a.AvatarID == id);

            Ball("avatar_03").OnSelectAvatar.Execute();   // owned: worn at once
            Frames(2);
            Assert.Equal("avatar_03", PlayerCharacter.Instance.CurrentAvatar);
            Ball("avatar_01").OnSelectAvatar.Execute();   // the default ball, worn again
            Frames(2);
            Assert.Equal("avatar_01", PlayerCharacter.Instance.CurrentAvatar);

            Ball("avatar_04").OnSelectAvatar.Execute();   // 5 fragments needed, none held
            Frames(2);
            Assert.Equal(AvatarState.FragmentLocked, Ball("avatar_04").CurrentState);
            Assert.True(ScreenManagerEx.Instance.IsPanelOpened("AvatarMessageBox"));
            // Granting 5 fragments through the server service lets the unlock go through.
            ClientService.Instance.ServerService.SetUserFragments("avatar_04", 5);
            Frames(2);
            shop.UnlockButton.Execute();
            Frames(2);
            Assert.Equal(AvatarState.Unlock, Ball("avatar_04").CurrentState);

            Ball("avatar_02").OnSelectAvatar.Execute();   // an ad ball, offered for a video
            Frames(2);
            Assert.True(shop.CanGetAvatarByViewAds);
            shop.ViewAdsToGetAvatar.Execute();
            EventManager.GetInstance.DispatchEvent("skin_video_success", null);   // the video's answer
            Frames(2);
            // A watched video unlocks the ball only as TermlyUnlock, not as a full Unlock.
            Assert.Equal(AvatarState.TermlyUnlock, Ball("avatar_02").CurrentState);
            Assert.Empty(EngineLoop.Errors);
        });
        // The online start against the game server's stand-in on this machine, until the loader is done or the box opens.
        static TimelinePlayer StartOnline(GameServer stand)
        {
            var player = StartScene(Cdn("{\"enableGameServer\":true,\"gameServer\":\"127.0.0.1\",\"gameServerPort\":" + stand.Port + "}"));
            // Up to 400 rounds of a frame and a 20 ms sleep, at least 8 s of waiting, end early
            // once the loader is done or the yes/no box is open.
            for (int i = 0; i < 400 && !player.IsDone && !ScreenManagerEx.Instance.IsPanelOpened("MessageBoxYesNoPanel"); i++)
            {
                Frames(1);
                Thread.Sleep(20);   // the connection's 5 s (300 frames) last 6 s and more on a loaded machine
            }
            return player;
        }

        [Fact]
        public void StartLogsInOnlineAgainstTheGameServerOnThisMachine() => WithOwnBag(() =>
        {
            using (var stand = new GameServer(0, 1))
            {
                var player = StartOnline(stand);   // a new device: its account is made at the first login
                Assert.True(player.IsDone);
                Assert.True(ScreenManagerEx.Instance.IsPanelOpened("MainMenuPanel"));
                Assert.Equal(LocalServerService.NetworkMode.Online, LocalServerService.Instance.Mode);
                // The client disconnects before the using block disposes the server.
                ConnectionController.Instance.Disconnect();
            }
        });

        [Fact]
        public void OnlineLoginStartsTheCloudSaveAndTheNextRunGoesOnFromTheServersCopy() => WithOwnBag(() =>
        {
            using (var stand = new GameServer(0, 1))
            {
                var uploads = new List<CloudStorageResult>();
                var syncs = new List<CloudStorageResult>();
                // Each upload and sync result is collected for the waits below.
                ClientNetworkService.Instance.ReplyUploadCloudDocumentEvent += r => uploads.Add(r);
                ClientNetworkService.Instance.ReplySyncCloudDocumentEvent += r => syncs.Add(r);
                // The server holds exactly one document, since Single throws otherwise, and its
                // player data is parsed to read the gold.
                long Gold() => stand.Documents.Values.Single().player.data.FromJsonPlayer().Gold;
                void Run()
                {
                    var cloud = new GameObject("Cloud");
                    cloud.SetActive(false);
                    Add<CloudStorageService>(cloud).syncPeriod = 0.5f;   // as the scene sets it
                    cloud.SetActive(true);
                    Assert.True(StartOnline(stand).IsDone);
                }

                Run();   // a new player: the server holds no document, so the first sync uploads the whole save
                ColorRoadTests.Until(() => uploads.Count == 1);
                Assert.Equal(CloudStorageResult.Success, uploads[0]);
                // Baseline gold of the uploaded save; the next patch must add exactly 99 to it.
                long gold = Gold();
                ClientService.Instance.ServerService.SetUserGold(99);
                ColorRoadTests.Until(() => syncs.Count == 1);   // the next period sends a patch
                Assert.Equal(CloudStorageResult.Success, syncs[0]);
                Assert.Equal(gold + 99, Gold());

                ConnectionController.Instance.Disconnect();
                // The engine loop is reset between runs, and the second Run builds its own cloud
                // service.
                EngineLoop.Reset();
                Run();   // a later run downloads the server's copy and diffs against it
                ClientService.Instance.ServerService.SetUserGold(1);
                ColorRoadTests.Until(() => syncs.Count == 2);
                Assert.Equal(CloudStorageResult.Success, syncs[1]);
                // Still one upload: the second run synced against the server's copy instead of
                // uploading.
                Assert.Single(uploads);
                Assert.Equal(gold + 1, Gold());   // the new run's local save, a new user's
                ConnectionController.Instance.Disconnect();
            }
        });

        [Fact]
        public void AnotherServerVersionOffersOfflinePlayWhichBeginsTheLocalGameOnce() => WithOwnBag(() =>
        {
            // Built with 2 instead of 1 as its second argument; against this server the loader
            // stops at the yes/no box.
            using (var stand = new GameServer(0, 2))
            {
                var player = StartOnline(stand);
                Assert.True(ScreenManagerEx.Instance.IsPanelOpened("MessageBoxYesNoPanel"));
                Assert.False(player.IsDone);   // no login: the player picks offline play or quits
                int begun = 0;
                // Counts player pushes from here on; offline play must push exactly once.
                ClientService.Instance.PushPlayerDataEvent += _ => begun++;
                Frames(30);   // the version box's open animation time
                Host.Click("Start/Canvas/MessageBoxYesNoPanel/Yes");   // offline mode
                // 660 frames are 11 s at the 60 frames a second that the play test's counts
                // assume.
                Frames(660);   // past the 10 s network timeout
                Assert.True(player.IsDone);
                Assert.Equal(1, begun);
                ConnectionController.Instance.Disconnect();
            }
        });
    }
}
