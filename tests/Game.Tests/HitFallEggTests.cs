/*
 * Builds three small games' scenes in code (an egg falling through rings, a FallBall tower shooter
 * and a HitBall cannon), runs frames and simulated input, then checks game state, saved
 * preferences, panels and the active scene. Each scene builder first clears every EventManager
 * listener and then registers that game's ad events, so ADManager callbacks fired later reach only
 * the game under test. The helpers Child, Box, Ring, RingAt and Stage lay out hierarchies with the
 * exact names, tags and positions the game scripts search for. Some scene builders add components
 * to inactive roots and fill their fields before activating them.
 */
using System;
using System.Linq;
using FairyGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HitFallEggTests : Scene
    {
        /// <summary>
        /// Makes a named object under parent at local height y. Most of the layout below is built
        /// from it, because the game scripts find their parts by child name.
        /// </summary>
        static GameObject Child(GameObject parent, string name, float y = 0f)
        {
            var g = new GameObject(name);
            // Passing false keeps the local values, so the localPosition set next is measured from
            // the parent and not from the world origin.
            g.transform.SetParent(parent.transform, false);
            g.transform.localPosition = new Vector3(0, y, 0);
            return g;
        }

        /// <summary>
        /// Casts the object that Resources.Placeholder returns for the given name. The game scripts
        /// then copy it, so a copy's name ends in "(Clone)", as the continue test expects for
        /// "safe".
        /// </summary>
        static GameObject Prefab(string name) => (GameObject)Resources.Placeholder(typeof(GameObject), name);

        // ---- Egg: the scene that EggMove.Start looks up, as the level scene holds it ----
        EggMove EggScene(out GameControll ctrl)
        {
            // Listeners left over from an earlier test would fire a second time, so they are
            // removed before this game's ad events are registered.
            EventManager.GetInstance.RemoveAllEvent();
            AdEvent_JumpBall.initEvent();
            var data = Add<GameData>(new GameObject("GameData"));
            // One danger colour and one safe prefab. The continue test later finds a copy of this
            // prefab, "safe(Clone)", under the tower.
            data.m_colorsDanger = new[] { Color.red };
            data.m_safePrefabs = new[] { Prefab("safe") };
            ctrl = Add<GameControll>(new GameObject("GameControll"));
            ctrl.m_flutterPrefab.AddComponent<Text>();
            Add<AudioManger>(new GameObject("AudioManger"));
            new GameObject("GameCamera").AddComponent<Camera>();
            // These objects only need to exist by name. The three in the next line also carry a
            // ParticleSystem.
            foreach (var n in new[] { "tail_n", "sprint" }) new GameObject(n);
            foreach (var n in new[] { "crash_n", "crash_a", "strength" }) new GameObject(n).AddComponent<ParticleSystem>();
            var egg = new GameObject("EggObj");
            // The trigger child under the egg is named "trriger", spelled as the scripts look it
            // up.
            Add<EggTrriger>(Child(egg, "trriger"));
            // EggMove is added last, so by the first frame everything it looks up is already in
            // the scene.
            return egg.AddComponent<EggMove>();
        }

        // A ring at height y: a centre mark, one piece off the egg's path and the pass trigger under it.
        static GameObject Ring(float y, string tag = "Untagged")
        {
            var ring = new GameObject("ring");
            // z = -2.254 puts the centre on the egg's fall line. The test with the bouncing sector
            // uses the same depth.
            ring.transform.position = new Vector3(0, y, -2.254f);
            Child(ring, "centre");
            var side = Child(ring, "sector");
            // Five units to the side keeps the solid sector clear of the egg, so it falls through
            // to the pass trigger.
            side.transform.localPosition = new Vector3(5, 0, 0);
            side.AddComponent<MeshCollider>(); side.AddComponent<MeshRenderer>();
            // The wide, flat trigger sits half a unit below the centre and carries the
            // CliderListener. Its tag marks the ring, and "victory" marks the last one.
            var pass = Child(ring, "layer", -0.5f);
            pass.tag = tag;
            pass.AddComponent<BoxCollider>().isTrigger = true;
            pass.transform.localScale = new Vector3(4, 0.2f, 4);
            pass.AddComponent<CliderListener>();
            return ring;
        }

        /// <summary>
        /// The rings stand at 24 and 18, and the victory ring is the second one.
        /// </summary>
        [Fact]
        public void EggFallsThroughRingsScoringByStreakAndWinsAtTheVictoryLayer()
        {
            var egg = EggScene(out var ctrl);
            var first = Ring(24f);
            Ring(18f, "victory");
            Frames(150);
            // Passing the first ring scores 1. Passing the second one right after it, on the
            // streak, scores 2, for 3 in all.
            Assert.Equal(1 + 2, ctrl.m_score);
            Assert.Equal(1, ctrl.m_curTarget);
            Assert.Equal(1, GameData.Instance.m_maxStage);
            Assert.True(ctrl.m_isVictory && ctrl.m_victoryPanel.activeSelf);
            // After the pass, the first ring is either destroyed or has lost its sector.
            Assert.True(first == null || first.transform.Find("sector") == null);
            Assert.True(egg.GetComponent<Rigidbody>().isKinematic);
        }

        /// <summary>
        /// The hierarchy is tower, then ring at height 20, then sector. The continue step needs the
        /// tower, because the safe piece is added under it.
        /// </summary>
        [Fact]
        public void EggBouncesOnASectorAndAHazardEndsTheRunUntilContinue()
        {
            var egg = EggScene(out _);
            var tower = new GameObject("tower");
            var ring = Child(tower, "ring", 20f);
            var sector = Child(ring, "sector");
            sector.transform.localPosition = new Vector3(0, 0, -2.254f);
            // A 4 x 0.5 x 4 solid collider on the fall line, so the egg lands on it and bounces
            // rather than passing through.
            sector.AddComponent<MeshCollider>(); sector.transform.localScale = new Vector3(4, 0.5f, 4);
            Frames(80);
            // After 80 frames the egg is back above the ring, between 21 and 24, and the run still
            // goes on.
            Assert.InRange(egg.transform.position.y, 21f, 24f);
            Assert.False(GameData.Instance.m_isGameOver);

            // Renaming the same collider to "danger" turns it into a hazard, so the next landing
            // ends the run.
            sector.name = "danger";
            Frames(120);
            Assert.True(GameData.Instance.m_isGameOver);
            Assert.True(egg.GetComponent<Rigidbody>().isKinematic);
            float y = egg.transform.position.y;
            // The rewarded-video success callback continues the run. It lifts the egg 5 units
            // (checked to one decimal place) and adds a safe piece at height 24.
            ADManager.Instance.VideoCallBack("level_fail_mfzs_video_success");
            Assert.False(GameData.Instance.m_isGameOver);
            Assert.Equal(y + 5f, egg.transform.position.y, 1);
            Assert.Equal(24f, tower.transform.Find("safe(Clone)").position.y, 1);
        }

        // ---- FallBall: a level scene of two towers, the last one holding the treasure ----
        static GameObject Box(GameObject parent, string name, float y, bool trigger = true)
        {
            // Boxes are triggers unless asked otherwise. A Stop is made solid, with trigger false,
            // so a bullet collides with it.
            var g = Child(parent, name, y);
            g.AddComponent<BoxCollider>().isTrigger = trigger;
            g.AddComponent<MeshRenderer>();
            return g;
        }

        static GameObject RingAt(float x)
        {
            var ring = new GameObject("ring");
            ring.transform.position = new Vector3(x, 3, 10);
            // Child 0 is "mesh" and child 1 is "Stops", which holds a "Stop". FallBallStoppedRun
            // relies on this order when it uses GetChild(1).
            Child(ring, "mesh"); Child(Child(ring, "Stops"), "Stop");
            // Three materials per ring. LevelScript.ringMaterials is filled from these renderers.
            ring.AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material(), new Material() };
            return ring;
        }

        LevelScript FallBallLevel()
        {
            EventManager.GetInstance.RemoveAllEvent();
            Game.FallBall.Game.Scripts.AdEvent_FallBall.initEvent();
            // GameManager's fields are static and outlive each test, so the score and the stop,
            // rebirth, mouse, UI and super-bullet flags are set back to the start of a run.
            GameManager.score = 0; GameManager.isEnterStop = false; GameManager.CanRebirth = true;
            GameManager.isMouseDown = false; GameManager.isGameUI = true; GameManager.isSuperBullet = false;
            var gm = Add<GameManager>(new GameObject("GameManager"));
            gm.jianshePrefab.AddComponent<ParticleSystem>();
            var sound = new GameObject("SoundManager");
            foreach (var n in new[] { "BG", "shotLong", "Diamond", "Fail" }) Child(sound, n).AddComponent<AudioSource>();
            sound.AddComponent<SoundManager>();
            // Each FallBall UI is hosted on an object named after its type.
            foreach (var ui in new[] { typeof(GameUI), typeof(WinUI), typeof(FailUI_FallBall), typeof(MainUI_FallBall) })
                Play.Host.Add(new GameObject(ui.Name), ui);

            var player = new GameObject("Player");
            // The player stands at height 1.6. The level positions, the diamond and the Stops are
            // placed at the same height, in the line of fire.
            player.transform.position = new Vector3(0, 1.6f, 0);
            Child(player, "choosedPlayer");
            var bullet = Prefab("Bullet");
            bullet.AddComponent<SphereCollider>().radius = 0.2f;
            bullet.AddComponent<BulletScript>();
            var control = Add<PlayerController>(player);
            // Bullets start from the player itself and share the GameManager's splash prefab.
            control.jianshePrefab = gm.jianshePrefab; control.bulletPrefab = bullet; control.firePoint = player.transform;
            Add<MovePlayer>(player);

            var level = new GameObject("Level");
            var towers = new[] { new GameObject("Step1"), new GameObject("Step2") };
            // Step1 stands at x = 0 and Step2 at x = 10, both 10 units ahead. The first tower has
            // two obstacles. The second has one obstacle and a treasure with 2 health.
            towers[0].transform.position = new Vector3(0, 0, 10);
            towers[1].transform.position = new Vector3(10, 0, 10);
            var tower0 = Child(towers[0], "Tower"); var tower1 = Child(towers[1], "Tower");
            Box(tower0, "Obstacle", 0); Box(tower0, "Obstacle", 1);
            Box(tower1, "Obstacle", 0);
            var treasure = Box(tower1, "Treasure", 1).AddComponent<Treasure>();
            treasure.TreasureHealth = 2;
            var rings = new[] { RingAt(0), RingAt(10) };
            // Components added to an inactive object don't wake up until it is activated.
            // LevelScript therefore starts only after its towers, rings, positions and references
            // are set below.
            level.SetActive(false);
            var script = level.AddComponent<LevelScript>();
            script.Towers = new[] { tower0, tower1 };
            script.RotatingRings = rings;
            script.ringMaterials = rings.Select(r => r.GetComponent<MeshRenderer>()).ToArray();
            script.Positions = new[] { Child(level, "p0", 1.6f).transform, Child(level, "p1", 1.6f).transform };
            // Both positions face the second tower at x = 10, one unit apart in depth.
            script.Positions[0].position = new Vector3(10, 1.6f, -1);
            script.Positions[1].position = new Vector3(10, 1.6f, 0);
            script.playerControl = control; script.TreasureScript = treasure;
            Play.Host.FillPlaceholders(script);
            level.SetActive(true);
            return script;
        }

        [Fact]
        public void FallBallMenuLoadsTheChosenLevel()
        {
            var menu = new GameObject("MainMenu");
            var levels = new GameObject("Levels");
            for (int i = 0; i < 2; i++)
            {
                // Each level button gets a "num" text as child 0 and a "lock" object as child 1.
                var b = Child(levels, "b" + i);
                b.AddComponent<Button>();
                Child(b, "num").AddComponent<Text>(); Child(b, "lock");
            }
            var m = menu.AddComponent<MainMenu>();
            Play.Host.FillPlaceholders(m);
            m.LevelParent = levels;
            Frames(1);
            // After one frame the menu has renamed button 1 to "Level2" and hidden its lock.
            Assert.Equal("Level2", levels.transform.GetChild(1).name);
            Assert.False(levels.transform.GetChild(1).GetChild(1).gameObject.activeSelf);
            m.PlayButton();
            Assert.True(m.LevelSelection.gameObject.activeSelf);
            // LevelPlay reads the level from the EventSystem's selected object, so button 1 is
            // selected first.
            new GameObject("EventSystem").AddComponent<EventSystem>().SetSelectedGameObject(levels.transform.GetChild(1).gameObject);
            m.LevelPlay();
            Frames(1);
            // The scene load takes effect one frame later.
            Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void FallBallShootingFellsTheTowersThenTheWinScreenLoadsTheNextLevel()
        {
            var level = FallBallLevel();
            // The diamond sits at z = 5, between the player and the first tower, so the first
            // bullets pass through it and add one Gem.
            var diamond = Box(new GameObject("holder"), "Diamond", 1.6f);
            diamond.transform.position = new Vector3(0, 1.6f, 5);
            // 200 frames pass before firing is allowed.
            Frames(200);
            Assert.True(GameManager._gameManager.CanFire);
            Input.SetMouse(100, 100, true);
            Frames(30);
            Assert.Equal(1, PlayerPrefs.GetInt("Gem"));
            // The mouse is held for 600 frames, long enough to fell both towers. level.i then
            // points at the second tower, index 1.
            Frames(600);
            Input.SetMouse(100, 100, false);
            Assert.Equal(1, level.i);
            Assert.True(GameManager._gameManager.LevelComplere);
            Assert.Equal(1 + 3, GameManager.score);
            Assert.Equal(1, PlayerPrefs.GetInt("WinTime"));
            Assert.True(WinUI._Instance.mainCom.visible);
            // The next-level button on the win screen loads Level2.
            Play.Host.Click("Sprite/WinUI/btn_nextLevel");
            Frames(1);
            Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        }

        LevelScript FallBallStoppedRun()
        {
            var level = FallBallLevel();
            // The solid Stop goes under the first ring's "Stops" child, at z = 5 in the line of
            // fire, so 20 frames of shooting hit it.
            var stop = Box(level.RotatingRings[0].transform.GetChild(1).gameObject, "Stop", 0, false);
            stop.transform.position = new Vector3(0, 1.6f, 5);
            Frames(200);
            Input.SetMouse(100, 100, true);
            Frames(20);
            return level;
        }

        [Fact]
        public void FallBallBulletOnAStopEndsTheRunAndRetryReloadsTheLevel()
        {
            var level = FallBallStoppedRun();
            var scene = SceneManager.GetActiveScene();
            // Hitting a Stop ends the run. The fail UI waits for the ad check to answer.
            Assert.True(GameManager.isEnterStop);
            Assert.False(GameManager._gameManager.GameStarted);
            Assert.False(FailUI_FallBall._Instance.mainCom.visible);
            // The ad check reports no video ready, so the fail UI opens and the score stays at 0.
            ADManager.Instance.AdCheckCallBack("level_fail_mfzs_ready_fail");
            Assert.True(FailUI_FallBall._Instance.mainCom.visible);
            Assert.Equal(0, GameManager.score);
            Play.Host.Click("Sprite/FailUI/btn_restart");
            Frames(1);
            // The restart reloads the level. The old objects are destroyed and a new scene with
            // the same name becomes active, with the GameManager statics back at their start
            // values.
            Assert.True(level == null);
            Assert.Equal(scene.name, SceneManager.GetActiveScene().name);
            Assert.NotEqual(scene, SceneManager.GetActiveScene());
            Assert.False(GameManager.isEnterStop);
            Assert.True(GameManager.CanRebirth);
        }

        [Fact]
        public void FallBallStopWithAVideoReadyPlaysItAndTheRevivedRunGoesOnOnce()
        {
            FallBallStoppedRun();
            var bg = GameObject.Find("BG").GetComponent<AudioSource>();
            // With a video ready, the background music is muted for it. The video's success then
            // restarts the run and hides the fail UI.
            ADManager.Instance.AdCheckCallBack("level_fail_mfzs_ready_success");
            Assert.True(bg.mute);
            ADManager.Instance.VideoCallBack("level_fail_mfzs_video_success");
            Assert.True(GameManager._gameManager.GameStarted);
            Assert.False(FailUI_FallBall._Instance.mainCom.visible);
            Input.SetMouse(100, 100, false);
            Frames(180); // the bullets left at the Stop live three seconds
            Input.SetMouse(100, 100, true);
            // The revive has been used up, so hitting the Stop again goes straight to the fail UI.
            Frames(20);
            Assert.True(FailUI_FallBall._Instance.mainCom.visible);
        }

        [Fact]
        public void FallBallWinRollOfTheTopValueShowsTheLastBonusState()
        {
            FallBallLevel();
            Frames(1);
            // Seed 12 fixes the random roll made at level completion. With this seed the roll
            // gives the top value, which shows as win state 2.
            UnityEngine.Random.InitState(12);
            GameManager._gameManager.LevelComplere = true;
            Frames(1);
            Assert.True(WinUI._Instance.mainCom.visible);
            Assert.Equal(2, GameManager.winStateNum);
        }

        // ---- HitBall: the main scene, its cannon tagged Player and the stage prefabs ----
        static GameObject Stage(string name)
        {
            // A stage prefab with a NoOfBalls and one "Obstacles" block at height 2. ClearStage
            // finds the block by that tag.
            var stage = Prefab(name);
            stage.AddComponent<NoOfBalls>();
            Child(stage, "block", 2).tag = "Obstacles";
            return stage;
        }

        ButtonCanvas HitBallScene()
        {
            EventManager.GetInstance.RemoveAllEvent();
            Game.HitBall.Scripts.AdEvent_HitBall.initEvent();
            // ButtonCanvas keeps its revive and video flags in statics, so they are reset for each
            // scene.
            ButtonCanvas.canRevive = true; ButtonCanvas.hasVideo = false;
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.transform.position = new Vector3(0, 0, -10);
            cam.AddComponent<Camera>(); cam.AddComponent<EZCameraShake.CameraShaker>();
            Child(cam, "bg").AddComponent<SpriteRenderer>();
            var cannon = new GameObject("Cannon") { tag = "Player" };
            Add<CannonController>(cannon).ballPrefab.AddComponent<SphereCollider>();
            var root = new GameObject("ButtonCanvas");
            root.AddComponent<Image>();
            Child(root, "Panel");
            // The canvas stays inactive until its five sub-level images, 17 stage prefabs, boss,
            // backgrounds, colours and three skins are set. ButtonCanvas only wakes up on
            // activation.
            root.SetActive(false);
            var canvas = root.AddComponent<ButtonCanvas>();
            canvas.subLevelsImages = Enumerable.Range(0, 5).Select(k => Child(root, "sub" + k).AddComponent<Image>()).ToArray();
            canvas.levelPrefabs = Enumerable.Range(0, 17).Select(k => Stage("stage" + k)).ToArray();
            canvas.bossPrefabs = new[] { Stage("boss") };
            canvas.bgs = new[] { (Sprite)Resources.Placeholder(typeof(Sprite), "bg") };
            canvas.obstacleColors = canvas.glassColors = new[] { Color.red };
            canvas.skinImages = Enumerable.Range(0, 3).Select(k => (Texture)Resources.Placeholder(typeof(Texture2D), "skin" + k)).ToArray();
            Play.Host.FillPlaceholders(canvas);
            root.SetActive(true);
            return canvas;
        }

        static void ClearStage()
        {
            // Every obstacle is dropped to y = -30, off the board. Two frames let the game count
            // them as knocked off and move to the next stage.
            foreach (var o in GameObject.FindGameObjectsWithTag("Obstacles")) o.transform.position = new Vector3(0, -30, 0);
            Frames(2);
        }

        [Fact]
        public void HitBallShootsThroughFiveStagesToTheWinPanelThenBackToTheLauncher()
        {
            var canvas = HitBallScene();
            Frames(1);
            var cannon = UnityEngine.Object.FindObjectOfType<CannonController>();
            Assert.True(canvas.menuPanel.activeSelf);
            Assert.Equal(5, cannon.noOfBalls);
            canvas.Play();
            // A press on one frame and a release on the next fire one ball, so 5 balls become 4.
            Input.SetMouse(300, 600, true);
            Frames(1);
            Input.SetMouse(300, 600, false);
            Assert.Equal(4, cannon.noOfBalls);
            Assert.NotNull(GameObject.Find("ballPrefab(Clone)"));
            ClearStage();
            Assert.Equal(2, canvas.currentsubLevel);
            // Clearing a stage moves to sub-level 2 and adds 5 balls to the 4 left, for 9.
            Assert.Equal(5 + 4, cannon.noOfBalls);
            // Four more clears finish the fifth stage, open the win panel and save LevelSet = 2.
            for (int k = 0; k < 4; k++) ClearStage();
            Assert.True(canvas.winPanel.activeSelf);
            Assert.Equal(2, PlayerPrefs.GetInt("LevelSet"));
            canvas.NextLevel();
            Assert.Equal(1, canvas.currentsubLevel);
            Assert.False(canvas.winPanel.activeSelf);
            // The BackMenu event loads the launcher scene.
            EventManager.GetInstance.DispatchEvent("BackMenu", null);
            Frames(1);
            Assert.Equal("AllGaneMainScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void HitBallObstacleKnockedOffTheBoardScoresAndKeepsTheBest()
        {
            var canvas = HitBallScene();
            Frames(1);
            canvas.Play();
            ClearStage();
            // Knocking off one obstacle shows a score of 1 and stores it as the best score.
            Assert.Equal("1", canvas.scoreText.text);
            Assert.Equal(1, PlayerPrefs.GetInt("BestScore"));
        }

        [Fact]
        public void HitBallEscapeOpensTheExitPanelAndCancelPlaysOn()
        {
            var canvas = HitBallScene();
            Frames(1);
            canvas.Play();
            var cannon = UnityEngine.Object.FindObjectOfType<CannonController>();
            // Escape is only handled on Android. The platform is set back in finally so later
            // tests see the default.
            Application.platform = RuntimePlatform.Android;
            try { Input.SetKey(KeyCode.Escape, true); Frames(1); }
            finally { Application.platform = RuntimePlatform.LinuxPlayer; }
            Assert.True(canvas.exitPanel.activeSelf && cannon.pause);
            canvas.Cancel();
            Assert.False(canvas.exitPanel.activeSelf || cannon.pause);
        }

        [Fact]
        public void HitBallOutOfBallsCountsDownForOneReviveThenLoses()
        {
            var canvas = HitBallScene();
            Frames(1);
            canvas.Play();
            var cannon = UnityEngine.Object.FindObjectOfType<CannonController>();
            cannon.noOfBalls = 0;
            // Out of balls, the timer does not start on its own. It waits for the ad check, so
            // isChecked is still false.
            Frames(200);
            Assert.False(canvas.timerPanel.activeSelf);
            Assert.False(ButtonCanvas.isChecked);
            ADManager.Instance.AdCheckCallBack("level_fail_mfzs_ready_success");
            Frames(60);
            Assert.True(canvas.timerPanel.activeSelf);
            // 60 frames after a ready video is reported, the countdown text reads 14.
            Assert.Equal("14", canvas.loseTimerText.text);
            canvas.Revive();
            // A successful revive video gives 10 balls and closes the timer.
            ADManager.Instance.VideoCallBack("level_fail_mfzs_video_success");
            Assert.Equal(10, cannon.noOfBalls);
            Assert.False(canvas.timerPanel.activeSelf);
            cannon.noOfBalls = 0;
            // The one revive is spent, so running out again opens the lose panel.
            Frames(200);
            Assert.True(canvas.losePanel.activeSelf);
        }

        [Fact]
        public void HitBallSkinsAreUnlockedChosenAndKeptAcrossRuns()
        {
            var canvas = HitBallScene();
            var tip = new GameObject("NewSkinTip");
            Child(tip, "Image");
            tip.AddComponent<NewSkinTip>();
            var panel = new GameObject("SkinPanel");
            panel.SetActive(false);
            canvas.skinPanel = panel;
            var skins = panel.AddComponent<SkinManager_HitBall>();
            skins.btnCanvas = canvas;
            skins.btnUse = Child(panel, "btnUse"); skins.btnUse.AddComponent<Button>();
            skins.btnVideo = Child(panel, "btnVideo"); skins.btnVideo.AddComponent<Button>();
            skins.skinSprites = new Sprite[3];
            // An item is still locked while its "mask" child is active.
            Func<int, bool> masked = k => panel.transform.Find("item" + k + "/mask").gameObject.activeSelf;
            for (int k = 0; k < 3; k++)
            {
                var item = Child(panel, "item" + k);
                Child(item, "skin").AddComponent<Image>();
                foreach (var n in new[] { "mark", "tip", "select", "mask" }) Child(item, n);
                item.AddComponent<Button>(); item.AddComponent<Item>();
            }
            Frames(2);
            // The new-skin tip shows after two frames and hides once a skin has been chosen.
            Assert.True(tip.transform.Find("Image").gameObject.activeSelf);
            canvas.SkinBtnClick();
            Frames(1);
            // After one frame, item 1 is open and item 2 is still masked.
            Assert.False(masked(1));
            Assert.True(masked(2));
            Play.Host.Click("SkinPanel/item1");
            Play.Host.Click("SkinPanel/btnUse");
            Frames(1);
            Assert.False(panel.activeSelf);
            // Using item 1 closes the panel and puts its texture on the ball material.
            Assert.Same(canvas.skinImages[1], canvas.ballMaterial.mainTexture);
            Assert.False(tip.transform.Find("Image").gameObject.activeSelf);

            canvas.SkinBtnClick();
            Play.Host.Click("SkinPanel/item2");
            // Item 2 is still locked, so the use button hides. The skin video's success then
            // unlocks it.
            Assert.False(skins.btnUse.activeSelf);
            ADManager.Instance.VideoCallBack("skin_video_success");
            Assert.False(masked(2));

            // These two resets stand for a restart over the same saved prefs. The skin chosen
            // earlier and item 2's unlock are read back.
            EngineLoop.Reset();
            PlayerPrefs.Reload();
            canvas = HitBallScene();
            Frames(1);
            Assert.Same(canvas.skinImages[1], canvas.ballMaterial.mainTexture);
            Assert.True(SkinManager_HitBall.GetBool("ItemIsHave2"));
        }

        [Fact]
        public void HitBallExtraBallsOfferPausesTheCannonUntilSkippedOrRewarded()
        {
            var canvas = HitBallScene();
            var cannon = UnityEngine.Object.FindObjectOfType<CannonController>();
            var panel = new GameObject("PropPanel");
            panel.SetActive(false);
            var prop = Add<PropManager>(panel);
            prop.player = cannon; prop.skinSprites = new Sprite[1];
            canvas.propPanel = panel;
            Frames(1);
            canvas.Play();
            // A ready extra-balls video opens the offer, which stops the cannon until the offer is
            // skipped.
            ADManager.Instance.AdCheckCallBack("dj_mfzs_ready_success");
            Frames(1);
            Assert.False(cannon.start);
            Play.Host.Click("PropPanel/skipBtn");
            Assert.True(cannon.start);
            Assert.False(panel.activeSelf);
            // The panel is shown again so the reward has an open offer to pay. The video adds 10
            // to the 5 starting balls.
            panel.SetActive(true);
            ADManager.Instance.VideoCallBack("dj_mfzs_video_success");
            Assert.Equal(5 + 10, cannon.noOfBalls);
            Assert.True(cannon.start);
        }

        [Fact]
        public void EndlessEggOnAStreakOfThreeSmashesAHazardForTen()
        {
            var egg = EggScene(out _);
            GameData.Instance.m_gameMode = GameData.GameMode.EndlessMode;
            var endless = Add<EndlessGameCtrl>(new GameObject("EndlessGameCtrl"));
            endless.m_flutterPrefab.AddComponent<Text>();
            var ring = Child(new GameObject("tower"), "ring", 20f);
            Child(ring, "centre");
            var danger = Child(ring, "danger");
            danger.transform.localPosition = new Vector3(0, 0, -2.254f);
            danger.AddComponent<MeshCollider>(); danger.AddComponent<MeshRenderer>();
            Frames(1);
            // The break force of 3 is set after the first frame. The next landing on the hazard
            // then smashes it for 10 points rather than ending the run.
            egg.m_breakForce = 3;
            Frames(80);
            Assert.Equal(10, endless.m_score);
            Assert.False(GameData.Instance.m_isGameOver);
            Assert.True(danger == null);
        }

        [Fact]
        public void FallBallSuperBulletBreaksAStopInsteadOfEndingTheRun()
        {
            var level = FallBallLevel();
            // Here the Stop hangs from its own root named "Stops", not from a ring.
            var stops = new GameObject("Stops");
            Box(stops, "Stop", 0, false).transform.position = new Vector3(0, 1.6f, 5);
            GameManager.isSuperBullet = true;
            Frames(200);
            Input.SetMouse(100, 100, true);
            Frames(60);
            Input.SetMouse(100, 100, false);
            Assert.False(GameManager.isEnterStop);
            // With a super bullet, the Stop is destroyed, the stop flag stays off and the run goes
            // on.
            Assert.True(stops == null);
            Assert.True(GameManager._gameManager.GameStarted);
        }

        [Fact]
        public void HitBallRetryReloadsTheSceneAndTheKeptMusicStartsPlay()
        {
            // The music object is tagged BGMusic before the scene is built and survives the
            // reload.
            var music = new GameObject("BGMusic") { tag = "BGMusic" };
            music.AddComponent<AudioSource>(); music.AddComponent<BGMusic>();
            var canvas = HitBallScene();
            Frames(1);
            canvas.Play();
            canvas.Retry();
            ButtonCanvas again = null;
            // The reloaded scene is empty, so the sceneLoaded handler builds the HitBall scene
            // again. It is unhooked in finally so later loads in other tests don't build it.
            Action<UnityEngine.SceneManagement.Scene, LoadSceneMode> rebuild = (scene, mode) => again = HitBallScene();
            SceneManager.sceneLoaded += rebuild;
            try { Frames(5); } finally { SceneManager.sceneLoaded -= rebuild; }
            Assert.NotNull(again);
            Assert.True(music != null);
            Assert.True(again.hudPanel.activeSelf);
            Assert.False(again.menuPanel.activeSelf);
            // After a retry the game skips the menu: the HUD shows and the cannon has started.
            Assert.True(UnityEngine.Object.FindObjectOfType<CannonController>().start);
        }
    }
}
