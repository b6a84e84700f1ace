/*
 * Drives the QQCMG game end to end in a simulated engine. Each test seeds saved prefs, builds the
 * menu root with StartGame, then clicks FairyGUI paths, swipes and steps frames, checking prefs,
 * UI text and scene names. The constructor points the game's streaming folder at a fresh temp copy
 * of LevelCount.txt, resets the static game state through FreshRun and hooks BuildLevel to
 * sceneLoaded. Every numbered scene the game then loads is filled with the L-shaped board, walls,
 * ball and camera. Dispose unhooks BuildLevel before the base teardown, and every test ends by
 * asserting that no script error was logged during its frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The QQCMG game as its scenes hold it: the menu scene's root (UIManager_QQCMG with the prefab and sound
    // managers) kept across loads, and each level scene ("0", "1", …) with its GameManager, tiles, walls, ball and camera.
    public class QqcmgTests : Scene, IDisposable
    {
        // An L-shaped path: (0,0)…(0,3) up, then (1,3), (2,3) to the right; walls fill the rest of the box.
        static readonly (int x, int z)[] Board = { (0, 0), (0, 1), (0, 2), (0, 3), (1, 3), (2, 3) };
        /// <summary>
        /// Per-test folder the game reads LevelCount.txt from. The tests that need a one-step level
        /// overwrite the copy here before StartGame, so the game sees their table instead of the
        /// default one.
        /// </summary>
        readonly string streaming;

        public QqcmgTests()
        {
            streaming = Folder("streaming");
            // Set before FreshRun and before any scene loads, so the game resolves its streaming
            // path to this folder from the first frame.
            Environment.SetEnvironmentVariable("GAME_STREAMING_PATH", streaming);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "LevelCount.txt"), Path.Combine(streaming, "LevelCount.txt"));
            // Resets statics and prefs from the saved store before the handler is hooked, so each
            // test starts from a cold program.
            FreshRun();
            // Hooked once per instance. The skin test shows it still builds the level after a
            // second FreshRun, since the ball it asserts on is created here.
            SceneManager.sceneLoaded += BuildLevel;
        }

        // What a new start of the program holds: the saved prefs only.
        static void FreshRun()
        {
            // Clears the live loop and rereads prefs from their saved store. Anything written with
            // PlayerPrefs survives, while live objects and logged errors go; the skin test relies
            // on this to check that purchases persist.
            EngineLoop.Reset();
            PlayerPrefs.Reload();
            // GameManager_QQCMG statics outlive scenes. Without this, the last test's item choice,
            // boss flag and skin-init flag would carry into the next run.
            GameManager_QQCMG.itemClick = 0;
            GameManager_QQCMG.isBossLevel = false;
            GameManager_QQCMG.isInitSkin = false;
            GuideUI_QQCMG._instance = null;
            // The launcher's layers and event table are static too.
            typeof(LayerManager).GetField("_inst", Flags).SetValue(null, null);
            // The event table is replaced with a new instance built through its non-public
            // constructor, so code that reaches it statically finds an empty table.
            typeof(EventManager).GetField("eventManager", Flags).SetValue(null, Activator.CreateInstance(typeof(EventManager), true));
        }

        /// <summary>
        /// Matches non-public static fields only, which is what the reflection resets above need.
        /// </summary>
        const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;

        static string Folder(string name)
        {
            // A new GUID under the system temp path gives each call its own directory, so tests do
            // not share a streaming copy.
            var d = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(d);
            return d;
        }

        public new void Dispose()
        {
            // Unhooked first, so this instance stops building levels once its test ends.
            SceneManager.sceneLoaded -= BuildLevel;
            base.Dispose();
        }

        static GameObject Go(string name, Transform parent = null, float x = 0, float z = 0)
        {
            var g = new GameObject(name);
            // Parenting uses worldPositionStays false and comes before the position is set. The
            // given x and z are therefore world coordinates whatever the parent is.
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.position = new Vector3(x, 0, z);
            return g;
        }

        static GameObject Prefab(string name, Transform root, int children = 1)
        {
            // Prefab objects are parked at z = -100, away from the board. Each gets children named
            // name_modelN; the skin test checks for skin5_model0 on the ball.
            var g = Go(name, root, 0, -100);
            for (int i = 0; i < children; i++) Go(name + "_model" + i, g.transform, 0, -100);
            return g;
        }

        // The menu scene: UIManager_QQCMG with its prefab and sound managers on one kept root.
        UIManager_QQCMG StartGame()
        {
            var root = new GameObject("UIManager");
            // The root stays inactive while its components and prefab arrays are assigned.
            // Activating it afterwards starts all three managers with their fields already filled.
            root.SetActive(false);
            var prefabs = Add<PrefabManager_QQCMG>(root);
            // Sixteen skins with two models each, and sixteen tails, all parented to the kept
            // root.
            prefabs.ballSkinModel = Enumerable.Range(0, 16).Select(i => Prefab("skin" + i, root.transform, 2)).ToArray();
            prefabs.ballTails = Enumerable.Range(0, 16).Select(i => Prefab("tail" + i, root.transform)).ToArray();
            prefabs.floorMat = new[] { new Material(Shader.Find("Standard")) };
            prefabs.diamondPrefab = Prefab("diamondPrefab", root.transform);
            Add<SoundManager_QQCMG>(root);
            var ui = Add<UIManager_QQCMG>(root);
            root.SetActive(true);
            // Sixty frames let the menu load the saved level scene and show MainUI, which the
            // first test asserts straight after.
            Frames(60);
            return ui;
        }

        // A level scene, built as each numbered scene holds it.
        void BuildLevel(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
        {
            // Only scenes named by a number are levels. Names that do not parse, such as
            // "AllGaneMainScene", are left alone.
            if (!int.TryParse(scene.name, out _)) return;
            var gm = Go("GameManager");
            // GameManager stays inactive until its Gobj list is filled, so its startup sees every
            // tile.
            gm.SetActive(false);
            var tiles = new List<Script>();
            // The box spans x -1..3 and z -1..4, so every open side of the path meets a wall. For
            // example, (0,4) is a wall and stops an upward slide at (0,3), and (3,3) stops a
            // rightward one at (2,3).
            for (int x = -1; x <= 3; x++)
                for (int z = -1; z <= 4; z++)
                {
                    // Path tiles are added in loop order, x first and then z. Thus tiles[0] is
                    // (0,0) and tiles[1] is (0,1), which the first test's colour check depends on.
                    if (Board.Contains((x, z)))
                    {
                        var tile = Go("Cube", gm.transform, x, z);
                        tiles.Add(tile.AddComponent<Script>());
                        // Each tile's rendered Plane is its child 0, which is where the colour
                        // checks read from.
                        Rendered(Go("Plane", tile.transform, x, z));
                    }
                    else
                    {
                        var wall = Go("Wall", gm.transform, x, z);
                        // Only walls get a BoxCollider; path tiles have none.
                        wall.AddComponent<BoxCollider>();
                        Rendered(wall);
                    }
                }
            var manager = gm.AddComponent<GameManager_QQCMG>();
            manager.Gobj = tiles;
            Rendered(Go("Floor", Go("GameObject").transform));
            Go("Ball");
            Go("Main Camera", Go("CameraParent").transform).AddComponent<Camera>();
            // Activated last, so GameManager starts with the whole scene present, including the
            // ball and camera.
            gm.SetActive(true);
        }

        static void Rendered(GameObject g) => g.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));

        static GObject Ui(string path) => GRoot.FindByPath(path);
        static bool Showing(string view)
        {
            // Views live as children of the root's "Sprite" layer. A view counts as showing while
            // a child with its name is there, whether or not it is visible.
            var layer = GRoot.inst.GetChild("Sprite").asCom;
            return Enumerable.Range(0, layer.numChildren).Any(i => layer.GetChildAt(i).name == view);
        }
        static void Click(string path) => Play.Host.Click(path);

        static void Swipe(float dx, float dy)
        {
            // Presses at (300,300) and releases at the offset a frame later, then waits 30 frames
            // for the slide. A positive dy moves the ball toward +z and a positive dx toward +x on
            // the board.
            Input.SetMouse(300, 300, true); Frames(1);
            Input.SetMouse(300 + dx, 300 + dy, false); Frames(1);
            Frames(30);
        }

        static bool Painted(int x, int z) =>
            UnityEngine.Object.FindObjectsOfType<Script>().Single(s => s.transform.position == new Vector3(x, 0, z)).Used;

        [Fact]
        public void MainMenuShowsAfterLoadingAndPlayStartsTheSavedLevel()
        {
            // Saved index 2 loads scene "2", while the HUD shows level "3".
            PlayerPrefs.SetInt("LevelQQCMG", 2);
            StartGame();
            Assert.Equal("2", SceneManager.GetActiveScene().name);
            Assert.True(Showing("MainUI"));
            Click("MainUI/btn_play");
            Assert.False(Showing("MainUI"));
            Assert.Equal("3", Ui("GameUI/LevelInfo/Tex_levelNum").text);
            Assert.Equal("20", Ui("GameUI/comRemainStep/tex_remainStep").text);
            Assert.True(GameManager_QQCMG.isPlaying);
            var tiles = UnityEngine.Object.FindObjectOfType<GameManager_QQCMG>().Gobj;   // the start tile white, the path grey
            Assert.Equal(Color.white, tiles[0].transform.GetChild(0).GetComponent<MeshRenderer>().material.color);
            Assert.NotEqual(Color.white, tiles[1].transform.GetChild(0).GetComponent<MeshRenderer>().material.color);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void DailyWheelGivesOneFreeSpinThenWantsAnAd()
        {
            PlayerPrefs.SetInt("DiamondNumQQCMG", 5);
            StartGame();
            Frames(60);
            // Before the ready answer arrives, the wheel button does not take the click.
            Assert.False(Play.Host.Click("MainUI/btn_zhuanPanInMain"));
            ADManager.Instance.AdCheckCallBack("rotary_mfzs_ready_success");
            Click("MainUI/btn_zhuanPanInMain");
            // The roll falls at 72..87 of 100: the slot of 30 diamonds.
            UnityEngine.Random.InitState(2);
            Click("RotaryTableUI/btn_FreeGetGift");
            // Four hundred frames let the spin finish. The 30 won is added to the 5 held, giving
            // the 35 saved.
            Frames(400);
            Assert.Equal(2, Ui("RotaryTableUI").asCom.GetController("c1").selectedIndex);
            Assert.Equal("30", Ui("RotaryTableUI/GetDiamondInZhuanPan/tex_diamond").text);
            Assert.Equal(35, PlayerPrefs.GetInt("DiamondNumQQCMG"));
            // Today's day of the month is saved with the free spin; the second press below leaves
            // the wheel's angle unchanged.
            Assert.Equal(DateTime.Now.Day.ToString(), PlayerPrefs.GetString("dateLastdayQQCMG"));
            float angle = Ui("RotaryTableUI/RotaryTablePanel/zhuanpan").rotation;
            Click("RotaryTableUI/btn_FreeGetGift");
            Frames(60);
            Assert.Equal(angle, Ui("RotaryTableUI/RotaryTablePanel/zhuanpan").rotation);
            Assert.Equal("5", Ui("RotaryTableUI/RotaryTablePanel/zhuanPanZhiZhen/tex_watchNum").text);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void GuideShowsOnTheFirstLevelUntilTheFirstSwipeUp()
        {
            StartGame();
            Click("MainUI/btn_play");
            Assert.True(Showing("GuideUI"));
            Frames(10);
            Swipe(0, 200);
            Assert.False(Showing("GuideUI"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void LevelCreatorsLayTilesFromTextAndTurnARunOfWallsIntoPaintTiles()
        {
            // The wall and paint templates sit off the board at z = -50 and are not children of
            // either creator.
            var wall = Go("Wall", null, 0, -50);
            wall.AddComponent<BoxCollider>();
            var paint = Go("Paint", null, 0, -50);
            var reader = new GameObject("Level");
            reader.SetActive(false);
            var creator = reader.AddComponent<LevelCreator>();
            creator.WallPrefab = wall; creator.ColorPrefab = paint; creator.tilesize = 1;
            // Row 0 "121-" gives three children and its '-' gives none; row 1 "232" gives three
            // more, six in all. A '1' becomes a wall with a BoxCollider, a '2' becomes a tile
            // without one, and the '3' at index 4 is tagged Playerpos. Column c of row r lands at
            // (c, -0.25, -r) with tilesize 1, e.g. index 5 at (2, -0.25, -1).
            creator.ass = new TextAsset("121-" + Environment.NewLine + "232");
            // Activated only after every field is set, so one frame is enough for the creator to
            // read the text.
            reader.SetActive(true);
            Frames(1);
            Assert.Equal(6, reader.transform.childCount);
            Assert.Equal(new[] { true, false, true }, Enumerable.Range(0, 3).Select(i => reader.transform.GetChild(i).GetComponent<BoxCollider>() != null));
            Assert.Equal(new Vector3(1, -0.25f, 0).ToString(), reader.transform.GetChild(1).name);
            Assert.Equal("Playerpos", reader.transform.GetChild(4).tag);
            Assert.Equal(new Vector3(2, -0.25f, -1), reader.transform.GetChild(5).position);

            var editor = new GameObject("Editor").AddComponent<LevelCreatorr>();
            editor.WallPrefab = wall; editor.ColorPrefab = paint; editor.mapx1 = 3; editor.mapy1 = 3;
            // Fills a 3×3 box with walls. DrawACol then turns the column between the Top and
            // Bottom markers at x = 1 (z 0 to -2) into paint clones. The count stays 9, and
            // exactly three of the children are paint clones, all at x = 1.
            editor.CreateAllWall();
            editor.DrawACol(Go("Top", null, 1, 0), Go("Bottom", null, 1, -2));
            Assert.Equal(9, editor.transform.childCount);
            var painted = Enumerable.Range(0, 9).Select(i => editor.transform.GetChild(i)).Where(t => t.name == "Paint(Clone)").ToList();
            Assert.Equal(3, painted.Count);
            Assert.All(painted, t => Assert.Equal(1f, t.position.x));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void SkinShopBuysWithDiamondsChoosesOwnedSkinsAndKeepsThemAcrossRuns()
        {
            PlayerPrefs.SetInt("DiamondNumQQCMG", 1000);
            StartGame();
            Click("MainUI/btn_skinInMain");
            Click("SkinUI/list/list/tb_5");
            Click("SkinUI/unLockSkinPanel/UnLockSkin/btn_unLock");
            // 1000 held minus the 600 left means the unlock cost 400. The saved prefs and the
            // shop's label agree.
            Assert.Equal(600, PlayerPrefs.GetInt("DiamondNumQQCMG"));
            Assert.Equal("600", Ui("SkinUI/comDiamond/tex_diamondNum").text);
            // SkinItemClickQQCMG holds the index of the skin now chosen.
            Assert.Equal(5, PlayerPrefs.GetInt("SkinItemClickQQCMG"));
            // Clicking another skin changes the shop's controller page but spends nothing.
            Click("SkinUI/list/list/tb_9");
            Assert.Equal(2, Ui("SkinUI").asCom.GetController("c1").selectedIndex);
            Assert.Equal(600, PlayerPrefs.GetInt("DiamondNumQQCMG"));

            // Acts like a restart: only prefs survive, so the owned and chosen skin below must
            // come from saved data.
            FreshRun();
            StartGame();
            Click("MainUI/btn_skinInMain");
            Click("SkinUI/list/list/tb_5");
            Assert.Equal(5, PlayerPrefs.GetInt("SkinItemClickQQCMG"));
            Assert.Equal(600, PlayerPrefs.GetInt("DiamondNumQQCMG"));
            Click("SkinUI/btn_returnHomeInSkin");
            Click("MainUI/btn_play");
            Frames(30);
            // After 30 frames the ball's first child is the chosen skin's first model.
            Assert.Equal("skin5_model0", GameObject.Find("Ball").transform.GetChild(0).name);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void BossLevelSpawnsDiamondsToCollectUntilTheCountDownEndsThenPaysThem()
        {
            PlayerPrefs.SetInt("LevelQQCMG", 5);
            PlayerPrefs.SetInt("DiamondNumQQCMG", 7);
            UnityEngine.Random.InitState(3);
            StartGame();
            Click("MainUI/btn_play");
            // With saved index 5, the level that starts is a boss level.
            Assert.True(GameManager_QQCMG.isBossLevel);
            // Four hundred twenty frames let diamonds appear on path tiles. The earlier
            // InitState(3) fixes the random draws behind them.
            Frames(420);
            int onPath = UnityEngine.Object.FindObjectsOfType<Script>().Count(t => t.isHasDiamond);
            Assert.True(onPath > 0);
            // The two swipes cross the whole L, so the count collected equals the number that were
            // on the path.
            Swipe(0, 200);
            Swipe(200, 0);
            Assert.Equal(onPath, GameManager_QQCMG.diamondNumInBossLev);
            Assert.False(Showing("WinUI"));
            // Fourteen seconds of frames bring the countdown to 0; 130 more bring up the diamond
            // screen.
            Frames(60 * 14);
            Assert.Equal("0", Ui("GameUI/comCountDown/tex_countDown").text);
            Frames(130);
            Assert.Equal(onPath.ToString(), Ui("GetDiamondInBossUI/tex_diamondInBossUI/tex_diamondNum").text);
            Click("GetDiamondInBossUI/btn_noThanks");
            // Declining adds the collected diamonds once to the 7 held.
            Assert.Equal(7 + onPath, PlayerPrefs.GetInt("DiamondNumQQCMG"));
            Frames(190);
            Assert.True(Showing("WinUI"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ReviveIsOfferedWhenItsAdIsReadyAndItsCountDownEndsInTheFailScreen()
        {
            // A one-entry level table with a single step, so the first swipe spends the last step.
            File.WriteAllText(Path.Combine(streaming, "LevelCount.txt"), "[{\"level\":0,\"stepCount\":1}]");
            StartGame();
            // The device answers the ball's ad query while the menu shows.
            ADManager.Instance.AdCheckCallBack("level_fail_mfzs_ready_success");
            Click("MainUI/btn_play");
            Frames(10);
            Swipe(0, 200);
            Assert.True(Showing("RebirthUI"));
            // The revive offer is still up after 5 seconds and gone after 11 more, leaving the
            // result screen on its fail page.
            Frames(60 * 5);
            Assert.False(Showing("WinUI"));
            Frames(60 * 6);
            Assert.False(Showing("RebirthUI"));
            Assert.Equal((int)ResultState_QQCMG.FAIL, Ui("WinUI").asCom.GetController("c1").selectedIndex);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void PauseStopsTimeAndGoesOnOrHomeAndTheMenuGoesBackToTheLauncher()
        {
            StartGame();
            Click("MainUI/btn_play");
            Frames(10);
            Click("GameUI/btn_Pause");
            Assert.True(Showing("PauseUI"));
            // Pause stops game time, and continue restores it to 1.
            Assert.Equal(0f, Time.timeScale);
            Click("PauseUI/btn_continueInPause");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Showing("GameUI"));
            Click("GameUI/btn_Pause");
            Click("PauseUI/btn_returnHomeInPause");
            Assert.True(Showing("MainUI"));
            Frames(5);
            // The menu's back button leaves for the launcher scene within 20 frames.
            Click("MainUI/backBtn");
            Frames(20);
            Assert.Equal("AllGaneMainScene", SceneManager.GetActiveScene().name);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void StepsRunningOutWithNoAdReadyFailAndReplayRestartsTheLevel()
        {
            File.WriteAllText(Path.Combine(streaming, "LevelCount.txt"), "[{\"level\":0,\"stepCount\":1}]");
            StartGame();
            Click("MainUI/btn_play");
            Assert.Equal("1", Ui("GameUI/comRemainStep/tex_remainStep").text);
            Frames(10);
            Swipe(0, 200);
            Frames(10);
            Assert.True(Showing("WinUI"));
            Assert.Equal((int)ResultState_QQCMG.FAIL, Ui("WinUI").asCom.GetController("c1").selectedIndex);
            Assert.Equal(1, GameManager_QQCMG.GameState);
            // Replay reloads the same level: the steps are back to 1, the start tile is unpainted,
            // and the saved index stays 0.
            Click("WinUI/btn_again");
            Frames(10);
            Assert.False(Showing("WinUI"));
            Assert.Equal("1", Ui("GameUI/comRemainStep/tex_remainStep").text);
            Assert.False(Painted(0, 0));
            Assert.Equal(0, PlayerPrefs.GetInt("LevelQQCMG"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void SwipesSlideTheBallToTheWallPaintingTilesAndAFullBoardWinsToTheNextLevel()
        {
            StartGame();
            Click("MainUI/btn_play");
            Frames(10);
            Swipe(0, 200);
            var ball = GameObject.Find("Ball");
            // The ball ends within 0.1 of (0,3), where the wall at (0,4) stopped it.
            Assert.InRange(Vector2.Distance(new Vector2(ball.transform.position.x, ball.transform.position.z), new Vector2(0, 3)), 0f, 0.1f);
            Assert.True(Painted(0, 0) && Painted(0, 3));
            Assert.False(Painted(1, 3));
            // Each swipe costs one step: 20 becomes 19.
            Assert.Equal("19", Ui("GameUI/comRemainStep/tex_remainStep").text);
            Swipe(200, 0);
            Assert.True(Painted(1, 3) && Painted(2, 3));
            // With all six tiles painted, WinUI shows at controller page 0 within 240 frames.
            Frames(240);
            Assert.True(Showing("WinUI"));
            Assert.Equal(0, Ui("WinUI").asCom.GetController("c1").selectedIndex);
            // Next saves index 1 and loads scene "1", which the HUD shows as level 2.
            Click("WinUI/btn_nextLevel");
            Frames(10);
            Assert.Equal(1, PlayerPrefs.GetInt("LevelQQCMG"));
            Assert.Equal("1", SceneManager.GetActiveScene().name);
            Assert.Equal("2", Ui("GameUI/LevelInfo/Tex_levelNum").text);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
