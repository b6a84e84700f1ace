/*
 * Plays SaveBall in a simulated engine. Each test creates the kept sound object and starts
 * UIManager with Start, builds a level scene by hand with Level, then drives it through drags,
 * FairyGUI clicks and ad callbacks, stepping frames and checking prefs, screens and the runner.
 * The constructor clears registered events, UIManager's static flags and several singleton
 * instances so nothing carries over between tests. Dispose copies the logged errors, tears down,
 * clears PayManager.PlaqueAd and only then fails on any error. Screen picks the newest live view
 * of a name, so a screen reopened after a reload is the one checked.
 */
using System;
using System.Linq;
using System.Reflection;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // SaveBall: UIManager is the game's start; each "Level"+N scene holds the runner (MoveScript) and its track,
    // which the tests build here as the scene would.
    public class SaveBallTests : Scene, IDisposable
    {
        // A script that throws in a frame is logged and the loop goes on, as in Unity; here it fails the test.
        public new void Dispose()
        {
            // Copied before teardown and asserted last, so a failing test still runs base.Dispose
            // and the static reset.
            var errors = EngineLoop.Errors.ToList();
            base.Dispose();
            // One test sets this static, and clearing it keeps it out of the next test.
            PayManager.PlaqueAd = null;
            Assert.Empty(errors);
        }

        public SaveBallTests()
        {
            // Registered events and UIManager's four flags outlive each test. The non-public
            // _instance fields of SaveDataManager and SaveBallAudio are nulled by reflection, so
            // each test builds fresh singletons.
            EventManager.GetInstance.RemoveAllEvent();
            UIManager.beginGame = UIManager.adArr = UIManager.Save_skin = UIManager.Save_dj_mfzs = false;
            foreach (var t in new[] { typeof(SaveDataManager), typeof(SaveBallAudio) })
                t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            SetLanguage._instance = null;
            ADManager.Dispose();
        }

        static GameObject Node(string name, GameObject parent = null, float z = 0f)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent.transform, false);
            // Only z is set, and it is local. For example, Finish has no parent and sits at world
            // z = finishZ, while Main Camera sits at its parent's z of -10.57.
            g.transform.localPosition = new Vector3(0, 0, z);
            return g;
        }

        static GameObject Mesh(string name, GameObject parent)
        {
            var g = Node(name, parent);
            g.AddComponent<MeshRenderer>();
            return g;
        }

        // The game's sound object (kept across loads) with its five sources.
        static GameObject Audio()
        {
            var a = new GameObject("SaveBallAudio");
            // The five sources exist before SaveBallAudio is added, so the component finds them
            // when it starts.
            foreach (var n in new[] { "AudioSpeed", "AudioColor", "AudioBut", "AudioSmash", "AudioDiamond" })
                Node(n, a).AddComponent<AudioSource>();
            Add<SaveBallAudio>(a);
            return a;
        }

        // The level scene: track, start and finish, camera rig, level label and the runner with its ball and skins.
        static MoveScript Level(int level, float finishZ = 7f)
        {
            Mesh("Platfrom", Node("Level" + level));
            Node("Start");
            // finishZ sets the track length: 7 by default for a short run, and 30 where the ball
            // must first reach an enemy or a diamond.
            Node("Finish", null, finishZ);
            Node("LevelNo").AddComponent<TextMesh>();
            var cam = Node("Main Camera", Node("Camera Parent", null, -10.57f));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<Animator>();
            var runner = Node("Runner");
            var sphere = Node("Sphere", runner);
            sphere.AddComponent<SphereCollider>();
            // A kinematic body lets the sphere meet triggers without falling under physics; the
            // box below is set up the same way.
            sphere.AddComponent<Rigidbody>().isKinematic = true;
            Node("Trails", sphere);
            var pifu = Node("pifu", sphere);
            // Six skin meshes under pifu. In the tests below, field i of SaveSkinData goes with
            // skin i.
            for (int i = 0; i < 6; i++) Mesh("skin" + i, pifu);
            var posui = Node("posui", sphere);
            posui.AddComponent<Animation>();
            Mesh("piece", posui);
            Add<TriggerBall>(sphere);
            var box = Node("box", runner);
            box.AddComponent<CapsuleCollider>();
            box.AddComponent<Rigidbody>().isKinematic = true;
            Node("xifu", box);
            // MoveScript is added last, once the sphere, box and all their children exist.
            return Add<MoveScript>(runner);
        }

        // Starts the run as a player does: press and drag on the track.
        static void Drag()
        {
            // Presses at (540,960), moves 40 pixels a frame later, then releases; this
            // press-and-drag starts the run.
            Input.SetMouse(540, 960, true); Frames(1);
            Input.SetMouse(540, 1000); Frames(1);
            Input.SetMouse(540, 1000, false); Frames(1);
        }

        static GComponent Screen(string name) =>
            GRoot.inst.GetChild("Sprite").asCom.GetChildren().LastOrDefault(c => c.name == name && !c.isDisposed)?.asCom;

        static void Click(string path)
        {
            Play.Host.Click(path);
            // One frame after the click lets the screen it opens or closes settle before the
            // asserts.
            Frames(1);
        }

        static GameObject Start()
        {
            // The sound object comes first, then UIManager. Two frames let the saved level scene
            // load.
            var audio = Audio();
            Start<UIManager>();
            Frames(2);
            return audio;
        }

        [Fact]
        public void MainMenuOpensTheSavedLevelAndLeavesForTheHub()
        {
            PlayerPrefs.SetInt("Level", 3);
            Start();
            Assert.Equal("Level3", SceneManager.GetActiveScene().name);
            // MainUI starts hidden and becomes visible within 20 frames.
            Assert.False(Screen("MainUI").visible);
            Frames(20);
            Assert.True(Screen("MainUI").visible);
            Click("Sprite/MainUI/backBtn");
            Frames(15);
            Assert.Equal("AllGaneMainScene", SceneManager.GetActiveScene().name);
            Assert.Null(Screen("MainUI"));
        }

        [Fact]
        public void TheLevelTypedInTheHudIsSavedAndLoaded()
        {
            Start();
            Level(1);
            Frames(2);
            // Typing 12 into the HUD field and pressing n8 saves level 12 and loads its scene.
            Screen("Diamond").GetChild("n7").text = "12";
            Click("Sprite/Diamond/n8");
            Frames(1);
            Assert.Equal(12, PlayerPrefs.GetInt("Level"));
            Assert.Equal("Level12", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ALevelRunToTheFinishSavesTheNextLevelAndNextLoadsIt()
        {
            Start();
            var runner = Level(1);
            Frames(2);
            Drag();
            Frames(15);
            var fight = Screen("FightUI");
            Assert.NotNull(fight);
            Assert.Null(Screen("MainUI"));
            Frames(40);
            var bar = fight.GetChild("bar").asCom;
            // The label reads as a number followed by '%'. The sign is trimmed before parsing, and
            // partway along the 7-unit track the value lies between 20 and 60.
            int shown = int.Parse(bar.GetChild("nowPer").asCom.GetChild("txt").text.TrimEnd('%'));
            Assert.InRange(shown, 20, 60);
            Assert.Equal("2", bar.GetChild("nextTxt").text);
            // Reaching the finish saves the next level, 2, and 100 as level 1's percent.
            Frames(150);
            Assert.Equal(2, PlayerPrefs.GetInt("Level"));
            Assert.Equal(100, PlayerPrefs.GetInt("Level1Per"));
            Assert.NotNull(Screen("SuccessUI"));
            Click("Sprite/SuccessUI/nextBtn");
            Frames(1);
            Assert.Equal("Level2", SceneManager.GetActiveScene().name);
            // beginGame is set, so the next level opens straight into the fight screen.
            Assert.True(UIManager.beginGame);
            Assert.NotNull(Screen("FightUI"));
            Assert.Null(Screen("SuccessUI"));
        }

        // The native side answers UIManager's readiness question with the given event, then the ball hits an enemy.
        static MoveScript DieAt(float z, string answer)
        {
            Start();
            ADManager.Instance.AdCheckCallBack(answer);
            var runner = Level(1, 30f);
            // The enemy is a trigger at z on a 30-unit track, so the ball reaches it well before
            // the finish.
            var enemy = Node("Enemy", null, z);
            enemy.tag = "Enemy";
            enemy.AddComponent<BoxCollider>().isTrigger = true;
            Frames(2);
            Drag();
            // A hundred thirty frames cover the ride to the enemy and the death that follows.
            Frames(130);
            return runner;
        }

        [Fact]
        public void WithTheReviveVideoReadyDeathOffersReviveWhoseCountdownEndsOnFail()
        {
            DieAt(3f, "level_fail_mfzs_ready_success");
            var relive = Screen("ReliveUI");
            Assert.NotNull(relive);
            Assert.Null(Screen("FailUI"));
            Assert.Equal("关卡1", relive.GetChild("levelTxt").text);
            // The percent shown is the same value saved for level 1.
            Assert.Equal("已完成" + PlayerPrefs.GetInt("Level1Per") + "%", relive.GetChild("perTxt").text);
            Frames(200);
            // After 200 frames the countdown reads 7 and FailUI has not come. The 400 frames after
            // that see it end on FailUI.
            Assert.Equal("7", relive.GetChild("num").text);
            Assert.Null(Screen("FailUI"));
            Frames(400);
            Assert.NotNull(Screen("FailUI"));
            Assert.Null(Screen("ReliveUI"));
        }

        [Fact]
        public void AWatchedReviveVideoPutsTheBallBackOnTheTrack()
        {
            var runner = DieAt(3f, "level_fail_mfzs_ready_success");
            Click("Sprite/ReliveUI/reliveBtn");
            // Pressing revive waits on the video: even 700 frames later FailUI has not come. Only
            // the video-success callback below resumes play.
            Frames(700);
            Assert.Null(Screen("FailUI"));
            ADManager.Instance.VideoCallBack("level_fail_mfzs_video_success");
            Frames(1);
            Assert.NotNull(Screen("FightUI"));
            Assert.Null(Screen("ReliveUI"));
            // The ball comes back at about z -21, behind the start, and moves forward again within
            // 30 frames.
            Assert.InRange(runner.transform.position.z, -21.8f, -21.0f);
            Frames(30);
            Assert.True(runner.transform.position.z > -21.0f);
        }

        [Fact]
        public void AHitShattersTheBallEndsOnTheFailScreenAndReplayRestartsTheLevel()
        {
            PlayerPrefs.SetString("SaveSkinData", "0&0&0&4&0&0&1");
            PayManager.PlaqueAd = "level_fail"; // set by the hub on the way in
            // With a "ready_fail" answer no revive is offered, and the hit goes straight to
            // FailUI.
            var runner = DieAt(3f, "level_fail_mfzs_ready_fail");
            Assert.NotNull(Screen("FailUI"));
            Assert.Null(Screen("ReliveUI"));
            Assert.False(runner.transform.Find("Sphere/pifu/skin3").gameObject.activeSelf);
            // After the hit, the saved record has field 3 cleared and the last field set to 2, and
            // skin3 is hidden.
            Assert.Equal("0&0&0&0&0&0&2", PlayerPrefs.GetString("SaveSkinData"));
            // The fallback passed is also 1, so this holds whether or not the level was written.
            Assert.Equal(1, PlayerPrefs.GetInt("Level", 1));
            // The percent reached at the hit, z 3 of a 30-unit track, is saved between 10 and 40.
            Assert.InRange(PlayerPrefs.GetInt("Level1Per"), 10, 40);
            Click("Sprite/FailUI/replayBtn");
            Frames(1);
            Assert.Equal("Level1", SceneManager.GetActiveScene().name);
            Assert.True(UIManager.beginGame);
            // Unity's overloaded == makes a destroyed object compare equal to null.
            Assert.True(runner == null); // the reloaded scene has replaced the old level
            Assert.NotNull(Screen("FightUI"));
        }

        [Fact]
        public void DiamondsPickedUpOnTheTrackAreCountedAndKeptForTheNextRun()
        {
            PlayerPrefs.SetInt("SaveDiamondNum", 4);
            Start();
            Level(1, 30f);
            var diamond = Node("Diamond", null, 2f);
            diamond.tag = "Zuanshi";
            diamond.AddComponent<BoxCollider>().isTrigger = true;
            Add<DiamondCollider>(diamond);
            Frames(2);
            // The HUD shows the 4 saved diamonds before the run starts.
            Assert.Equal("4", Screen("Diamond").GetChild("n5").text);
            Drag();
            Frames(60);
            Assert.Equal("5", Screen("Diamond").GetChild("n5").text);
            Assert.False(diamond.activeSelf);
            Assert.Null(Screen("FailUI"));
            // Rereading prefs from the saved store shows the new count was saved, not just
            // displayed.
            PlayerPrefs.Reload();
            Assert.Equal(5, PlayerPrefs.GetInt("SaveDiamondNum"));
        }

        [Fact]
        public void TheSkinShopBuysASkinWithDiamondsAndPutsItOn()
        {
            PlayerPrefs.SetInt("SaveDiamondNum", 1000);
            Start();
            var runner = Level(1);
            Frames(20);
            Click("Sprite/MainUI/n22");
            Assert.True(SaveDataManager.Instance.SaveIsSkin);
            Click("Sprite/SaveSkin/list/1");
            var prop = Screen("Prop");
            // Skin 1's offer opens Prop on page 2 at price 800 and pauses time while it shows.
            Assert.Equal(2, prop.GetController("daoju").selectedIndex);
            Assert.Equal("800", prop.GetChild("n19").text);
            Assert.Equal(0f, Time.timeScale);
            // Buying spends 800 of 1000, and skin 1's field becomes 1.
            Click("Sprite/Prop/n36/0");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("200", Screen("Diamond").GetChild("n5").text);
            Assert.Equal("0&1&0&0&0&0&2", PlayerPrefs.GetString("SaveSkinData"));
            Assert.Equal(200, PlayerPrefs.GetInt("SaveDiamondNum"));
            Assert.False(runner.transform.Find("Sphere/pifu/skin1").gameObject.activeSelf);
            // A second click on the owned skin puts it on. Its field becomes 2 and the last field
            // drops from 2 to 1, showing skin1 and hiding the trails.
            Click("Sprite/SaveSkin/list/1");
            Assert.Equal("0&2&0&0&0&0&1", PlayerPrefs.GetString("SaveSkinData"));
            Assert.True(runner.transform.Find("Sphere/pifu/skin1").gameObject.activeSelf);
            Assert.False(runner.transform.Find("Sphere/Trails").gameObject.activeSelf);
            Click("Sprite/SaveSkin/n92");
            Assert.Null(Screen("SaveSkin"));
            Assert.False(SaveDataManager.Instance.SaveIsSkin);
        }

        [Fact]
        public void ASkinDearerThanTheDiamondsHeldCannotBeBought()
        {
            PlayerPrefs.SetInt("SaveDiamondNum", 700);
            Start();
            Level(1);
            Frames(20);
            Click("Sprite/MainUI/n22");
            Click("Sprite/SaveSkin/list/4");
            // With 700 held, the buy button is hidden and does not take a click.
            Assert.False(Screen("Prop").GetChild("n36").asCom.GetChildAt(0).visible);
            Assert.False(Play.Host.Click("Sprite/Prop/n36/0"));
            // Closing with n30 leaves the diamonds and the skin record unchanged.
            Click("Sprite/Prop/n30");
            Assert.Null(Screen("Prop"));
            Assert.Equal(700, SaveDataManager.Instance.DiamondNum);
            Assert.Equal("0&0&0&0&0&0&2", SaveDataManager.Instance.SkinData);
        }

        [Fact]
        public void APropOfferPausesTheLevelMutesForItsVideoAndTheVideoGivesTheMagnet()
        {
            PlayerPrefs.SetInt("Level", 5);
            PlayerPrefs.SetString("SaveSkinData", "1&1&1&1&1&1&2");
            var audio = Start();
            ADManager.Instance.AdCheckCallBack("dj_mfzs_ready_success");
            // Seeds the random draws made while the level loads. With every skin owned and the
            // prop video ready, Prop opens on page 0 and time stops.
            UnityEngine.Random.InitState(1);
            var runner = Level(5);
            Frames(2);
            var prop = Screen("Prop");
            Assert.Equal(0, prop.GetController("daoju").selectedIndex);
            Assert.Equal(0f, Time.timeScale);
            Click("Sprite/Prop/n14");
            // Every source is muted while the video plays and unmuted by its success callback.
            Assert.All(audio.GetComponentsInChildren<AudioSource>(), a => Assert.True(a.mute));
            ADManager.Instance.VideoCallBack("dj_mfzs_video_success");
            Assert.All(audio.GetComponentsInChildren<AudioSource>(), a => Assert.False(a.mute));
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(Screen("Prop"));
            Assert.Equal(9, PlayerPrefs.GetInt("SaveStartlevel"));
            Assert.True(Screen("Diamond").GetChild("n1").visible);
            Drag();
            Frames(40);
            // With the magnet on, the box collider's radius is 3.24 and xifu shows. After 20
            // seconds of frames it is back to 0.66 and HUD element n1 is hidden.
            Assert.Equal(3.24f, runner.transform.Find("box").GetComponent<CapsuleCollider>().radius);
            Assert.True(runner.transform.Find("box/xifu").gameObject.activeSelf);
            Frames(20 * 60);
            Assert.Equal(0.66f, runner.transform.Find("box").GetComponent<CapsuleCollider>().radius);
            Assert.False(Screen("Diamond").GetChild("n1").visible);
        }

        [Fact]
        public void InEnglishTheLevelLabelAndSkinNamesAreEnglish()
        {
            Start();
            // Set before the level is built, so the label and the shop's names come out in
            // English.
            SetLanguage.Instance.Language = true;
            Level(1);
            Frames(20);
            Assert.Equal("Level1", GameObject.Find("LevelNo").GetComponent<TextMesh>().text);
            Click("Sprite/MainUI/n22");
            Click("Sprite/SaveSkin/list/1");
            Assert.Equal("Deer", Screen("Prop").GetChild("n16").text);
        }

        [Fact]
        public void AMovingCubeGoesOutAndBackUntilSomethingKnocksItIntoPhysics()
        {
            var cube = new GameObject("Cube");
            cube.AddComponent<BoxCollider>();
            cube.AddComponent<Rigidbody>().isKinematic = true;
            var move = Add<MoveCube>(cube);
            // At speed 2 over distance 2 each leg takes 60 frames. At frame 61 the cube is at x
            // -2, 60 frames later back at 0, and 30 frames into the next leg at -1.
            move.Type = RoataionTypeOne.MoveLeft;
            move.Distance = 2f;
            move.Speed = 2f;
            Frames(61);
            Assert.InRange(cube.transform.position.x, -2.05f, -1.95f);
            Frames(60);
            Assert.InRange(cube.transform.position.x, -0.05f, 0.05f);
            Frames(30);
            Assert.InRange(cube.transform.position.x, -1.1f, -0.9f);
            var ball = new GameObject("Ball");
            // A dynamic ball placed overlapping the cube makes it non-kinematic within 5 frames.
            // From then on it stays within 0.3 of where it was, no longer shuttling.
            ball.transform.position = new Vector3(cube.transform.position.x, 0.5f, 0f);
            ball.AddComponent<SphereCollider>();
            ball.AddComponent<Rigidbody>();
            Frames(5);
            Assert.False(cube.GetComponent<Rigidbody>().isKinematic);
            float x = cube.transform.position.x;
            Frames(30);
            Assert.InRange(cube.transform.position.x, x - 0.3f, x + 0.3f);
        }
    }
}
