/*
 * Drives the snowball game through whole scenes. Build assembles the main scene's managers,
 * prefabs and UI objects, fills their private fields by reflection, starts the StateManager and
 * runs a few frames. Each test then feeds mouse input, ad callbacks or state shifts and checks
 * states, scores and UI texts. NewRun clears settings, static states, listeners and the ad manager
 * between simulated program runs over one save folder, so a test that calls NewRun and then Build
 * again checks what was persisted. PlayMatch takes a built world from the title into a running
 * match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HyperCasual;
using HyperCasual.User;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    using HSkinManager = HyperCasual.User.SkinManager;

    public class SnowballTests : Scene
    {
        /// <summary>
        /// Covers instance and static, public and non-public members, so Set, Get and the state
        /// scan in NewRun reach private and static fields alike.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Random is seeded after NewRun, so the game's random choices repeat from test to test.
        /// </summary>
        public SnowballTests() { NewRun(); UnityEngine.Random.InitState(1); }

        // A new run of the program over the same save folder: settings objects and stores as HyperCasual's tests start them, and the game's static states.
        static void NewRun()
        {
            HyperCasualTests.NewRun();
            // Every static field of type StateManager.State is disposed; the ?. skips fields that
            // still hold null.
            foreach (var f in typeof(StateManager).GetFields(Any).Where(f => f.FieldType == typeof(StateManager.State)))
                ((StateManager.State)f.GetValue(null))?.Dispose();
            EventManager.GetInstance.RemoveAllEvent();
            ADManager.Dispose();
        }

        static void Set(object o, string field, object value)
        {
            // Climbs from the runtime type through each base type with DeclaredOnly, because
            // GetField on a derived type does not return a base class's private fields. The first
            // type declaring the name wins, so a subclass field hides a base field of the same
            // name.
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, Any | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(o, value); return; }
            }
            // No type in the chain declares the name, so a misspelled field fails the test here.
            throw new ArgumentException(field);
        }

        static object Get(object o, string field)
        {
            // Same lookup as Set; value-type fields come back boxed.
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, Any | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
            }
            throw new ArgumentException(field);
        }

        static GameObject Prefab(string name) => (GameObject)Resources.Placeholder(typeof(GameObject), name);

        // Components are added to an inactive object and wired before it wakes, as a scene loads them.
        static T Make<T>(GameObject go, Action<T> wire = null) where T : Component
        {
            // The object is switched off while the component is added and wired, then put back to
            // its former state. An object that was already inactive stays inactive, and its new
            // component is not woken here.
            bool active = go.activeSelf;
            go.SetActive(false);
            var c = Add<T>(go);
            wire?.Invoke(c);
            go.SetActive(active);
            return c;
        }

        static T Make<T>(string name, Action<T> wire = null, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            // worldPositionStays is false, so the child keeps a zero local pose under its parent.
            if (parent != null) go.transform.SetParent(parent, false);
            return Make(go, wire);
        }

        static BallHolderController Holder(GameObject go, Type input)
        {
            // Enemies get the Player tag as well, since both kinds of holder are made here. The
            // object is left inactive and the caller decides when it wakes.
            go.tag = "Player";
            go.SetActive(false);
            go.AddComponent<BoxCollider>();
            var h = Add<BallHolderController>(go);
            // The input component's type is passed at runtime: SwipeController for the player and
            // AIInputWrapper for rivals.
            Add<ISnowBallInput>(go, input);
            ((Transform)Get(h, "ballAnchor")).localPosition = new Vector3(0, 0.5f, 1.5f);
            return h;
        }

        /// <summary>
        /// Adds a component of runtime type t and casts it to T; the cast throws if t is not a T.
        /// </summary>
        static T Add<T>(GameObject go, Type t) where T : Component => (T)Play.Host.Add(go, t);

        /// <summary>
        /// Handles to the objects tests inspect after Build.
        /// </summary>
        class World
        {
            public BallHolderController Player;
            public GameRuleController Rule;
            public ScoreManager Score;
            public Model ModelPrefab;
            public SkinUI Skins;
            public Transform Canvas;
            public RescueArm Arm;
            public ResultUI Result;
            /// <summary>
            /// The first active rival; First throws if none is active.
            /// </summary>
            public BallHolderController Enemy => Rule.ActiveEnemies.First();
        }

        // The Main scene of the game as its managers, prefabs and settings assets hold it.
        static World Build(int enemies = 1)
        {
            var w = new World();
            var model = Prefab("Model");
            // The model prefab gets one material and a single child, wheel, as its only trail
            // anchor.
            model.AddComponent<MeshRenderer>().materials = new[] { new Material() };
            var wheel = new GameObject("wheel");
            wheel.transform.SetParent(model.transform, false);
            w.ModelPrefab = Make<Model>(model, m => Set(m, "trailAnchors", new List<Transform> { wheel.transform }));

            // The shipped skin settings; their model prefab is the scene's.
            foreach (var skin in HSkinManager.Instance.GetSkinGroup("Character").Skins)
                ((SkinData)skin.Obj).SkinPrefab = w.ModelPrefab;

            var ball = Prefab("SnowBall");
            ball.tag = "SnowBall";
            // Snowballs are not pulled down by gravity.
            ball.AddComponent<Rigidbody>().useGravity = false;
            ball.AddComponent<SphereCollider>();
            var snowball = Make<SnowBall>(ball);
            // Builds a pooled particle prefab under name n.
            ParticleForPool Effect(string n) { var g = Prefab(n); g.AddComponent<ParticleSystem>(); return Make<ParticleForPool>(g, p => p.particles = new ParticleSystem[1]); }
            var trail = Prefab("Trail");
            trail.AddComponent<TrailRenderer>();
            var trailPrefab = Make<TrailForPool>(trail);

            var enemy = Prefab("Enemy");
            Holder(enemy, typeof(AIInputWrapper));
            // The enemy prefab is woken now, while the player stays inactive until every manager
            // exists.
            enemy.SetActive(true);

            // A 40 by 40 box centred 0.5 below the origin, so its top is y = 0 and its edges are
            // at x and z = ±20; anything beyond falls.
            Make<BoxCollider>("Ground", g => { g.size = new Vector3(40, 1, 40); g.transform.position = new Vector3(0, -0.5f, 0); });
            var field = Make<Field>("Field");
            for (int i = 0; i < 3; i++)
            {
                var spawn = new GameObject("spawn" + i).transform;
                spawn.SetParent((Transform)Get(field, "SpawnPointParent"), false);
                // Three spawn points on a circle of radius 11, 120 degrees apart: i = 1 gives
                // Euler(0,120,0) × (0,0,11) ≈ (9.53, 0, −5.5).
                spawn.position = Quaternion.Euler(0, 120 * i, 0) * Vector3.forward * 11;
            }

            var playerGo = new GameObject("Player");
            w.Player = Holder(playerGo, typeof(SwipeController));
            Add<PlayerStateController>(playerGo);
            Add<ShootController>(playerGo);
            w.Arm = Make<RescueArm>("RescueArm");
            Set(w.Player, "rescueArm", w.Arm);

            // enemyNum is the rival count; a match holds PlayerNum − 1 active rivals, which
            // PlayMatch checks.
            w.Rule = Make<GameRuleController>("GameRuleController", r => { Set(r, "player", w.Player); Set(r, "EnemyPrefab", enemy.GetComponent<BallHolderController>()); Set(r, "enemyNum", enemies); });
            Make<PoolManager>("PoolManager", p =>
            {
                Set(p, "snowballPrefab", snowball); Set(p, "snowballCrashEffectPrefab", Effect("Crash"));
                Set(p, "blowEffectPrefab", Effect("Blow")); Set(p, "wheelTrailPrefab", trailPrefab);
            });
            w.Score = Make<ScoreManager>("ScoreManager", s => Set(s, "player", w.Player));
            Make<SettingManager>("SettingManager");
            Make<FieldManager>("FieldManager", f => Set(f, "stages", new[] { field }));
            Make<RankIcons>("RankIcons", r => Set(r, "rankIcons", new[] { (Sprite)Resources.Placeholder(typeof(Sprite), "rank") }));
            w.Canvas = new GameObject("Canvas").transform;
            var matching = Make<MatchingUI>("MatchingUI", m => Set(m, "Player", w.Player), w.Canvas);
            ((Transform)Get(matching, "matchingPlayerObj")).gameObject.AddComponent<Image>();
            Make<SuccessUI_RollBall>("SuccessUI", null, w.Canvas);
            w.Skins = BuildShop(w.Canvas);
            Make<TitleUI>("TitleUI", t => Set(t, "Player", w.Player), w.Canvas);
            w.Result = Make<ResultUI>("ResultUI", r =>
            {
                Set(r, "player", w.Player); Set(r, "orderItemPrefab", Make<Order>(Prefab("Order"))); Set(r, "ExpStarPrefab", Make<StarAnimation>(Prefab("Star")));
                Set(r, "orderColor", new[] { Color.yellow, Color.gray, Color.red, Color.white });
            }, w.Canvas);
            Make<InGameUI>("InGameUI", g =>
            {
                Set(g, "player", w.Player); Set(g, "nameAnchorPrefab", Make<NameAnchor>(Prefab("Name")));
                Set(g, "directionGuidePrefab", Make<DirectionGuide>(Prefab("Guide")));
            }, w.Canvas);
            Make<RankGauge>("RankGauge", null, w.Canvas);
            var ads = new GameObject("ADManager");
            Add<ADManager>(ads); Add<UIManager_RollBall>(ads);
            // SkinManager is handed the model prefab and three colours; index 2 is blue, which the
            // shop test picks.
            Make<SkinManager>("SkinManager", s =>
            {
                Set(s, "PlayerState", w.Player.GetComponent<PlayerStateController>());
                Set(s, "SkinPrefabs", new[] { w.ModelPrefab });
                s.Colors = new[] { Color.white, Color.red, Color.blue };
            });
            // The player wakes only after every manager is made.
            playerGo.SetActive(true);
            // StateManager starts last, and the three frames let start-up run into the title state
            // that PlayMatch expects.
            Start<StateManager>();
            Frames(3);
            return w;
        }

        static SkinUI BuildShop(Transform canvas)
        {
            // The scroll snap gets a ScrollRect whose content is a RectTransform child of the
            // snap.
            var snap = Make<ScrollSnap>("ScrollSnap", s =>
            {
                var rect = s.gameObject.AddComponent<ScrollRect>();
                rect.content = new GameObject("Content").AddComponent<RectTransform>();
                rect.content.SetParent(s.transform, false);
            }, canvas);
            var colorButton = Make<EffectButton>("ColorButton", null, canvas);
            // The skin button prefab is a bare transform with one child named New.
            var skinButton = new GameObject("SkinButton").transform;
            new GameObject("New").transform.SetParent(skinButton, false);
            var gauge = Make<AchievementGauge>("AchievementGauge", null, canvas);
            return Make<SkinUI>("SkinUI", s =>
            {
                Set(s, "scrollSnap", snap); Set(s, "ColorSelectButtonPrefab", colorButton);
                Set(s, "SkinSelectButtonPrefab", skinButton); Set(s, "achievementGauge", gauge);
            }, canvas);
        }

        static bool Now(StateManager.State s) => StateManager.Instance.NowStateIs(s);

        // From the title through matching and the count-down into the match.
        static void PlayMatch(World w)
        {
            // Starts from the title, leaves it, and checks that rivals were spawned with names two
            // frames later.
            Assert.True(Now(StateManager.Title));
            TitleUI.Instance.OnClickStartButton();
            Frames(2);
            Assert.Equal(w.Rule.PlayerNum - 1, w.Rule.ActiveEnemies.Count);
            Assert.All(w.Rule.ActiveEnemies, e => Assert.False(string.IsNullOrEmpty(e.PlayerName)));
            // Waits up to 400 frames for the count-down, then asserts that it came.
            for (int i = 0; i < 400 && !Now(StateManager.CountDown); i++) Frames(1);
            Assert.True(Now(StateManager.CountDown));
            Assert.NotNull(w.Player.heldBall);
            // 200 frames cover the count-down, after which the match must be running.
            Frames(200);
            Assert.True(Now(StateManager.Game));
            w.Rule.ChangeAllEnemiesAI(AIInputWrapper.AiType.Stay);
            // Rivals wait in a corner, out of the player's way.
            var x = -15;
            // With one rival it stands at (−15, 0.5, −15); each further rival sits 5 further along
            // x.
            foreach (var e in w.Rule.ActiveEnemies) { e.transform.position = new Vector3(x, 0.5f, -15); x += 5; }
            Frames(1);
        }

        [Fact]
        public void ShotSnowballKnocksTheRivalOutAndTheMatchIsWon()
        {
            var w = Build();
            PlayMatch(w);
            // Player at the origin facing +z, rival 6 ahead on the same line.
            w.Player.transform.position = new Vector3(0, 0.5f, 0);
            w.Player.transform.rotation = Quaternion.identity;
            w.Enemy.transform.position = new Vector3(0, 0.5f, 6);
            w.Enemy.transform.rotation = Quaternion.identity;
            Frames(2);
            var enemy = w.Enemy;
            // Press then release at the same point is a tap, which throws the held ball; a new one
            // must be held within 35 frames.
            Input.SetMouse(100, 100, true); Frames(1);
            Input.SetMouse(100, 100, false); Frames(1);
            Assert.Null(w.Player.heldBall);
            Frames(35);
            Assert.NotNull(w.Player.heldBall);
            // Up to 1500 frames for the match to end in success.
            for (int i = 0; i < 1500 && !Now(StateManager.Success); i++) Frames(1);
            Assert.True(enemy.isDead);
            Assert.Same(w.Player, enemy.lastBlowPlayer);
            Assert.Equal(1, w.Score.KillPerOneGame);
            // A kill grows the player past unit scale.
            Assert.True(w.Player.transform.localScale.x > 1f);
            Assert.Equal("击杀:1", ((Text)Get(InGameUI.Instance, "killCountText")).text);
            Frames(200);
            Assert.True(Now(StateManager.Result));
            Assert.True(w.Result.gameObject.activeSelf);
            Assert.Equal("第一名", ((Text)Get(w.Result, "OrderHeaderText")).text);
            Assert.Equal(1, w.Score.playerOrder);
            // One kill and first place give CalcExp(1, 1), which lifts the rank to 2.
            Assert.Equal(ScoreManager.CalcExp(1, 1), w.Score.Exp);
            Assert.Equal(2, w.Score.Rank);
            Frames(900);
            // 900 frames let the rank gauge finish its count.
            Assert.Equal("60", ((Text)Get(RankGauge.Instance, "nowExpText")).text);

            // Double exp is paid only when the ad device reports a watched video.
            AdEvent_RollBall.initEvent();
            // Clicking alone pays nothing; exp doubles only on the video-success callback.
            w.Result.OnClickDoubleExpButton();
            Assert.Equal(ScoreManager.CalcExp(1, 1), w.Score.Exp);
            ADManager.Instance.VideoCallBack("home_mfzs_video_success");
            Assert.Equal(2 * ScoreManager.CalcExp(1, 1), w.Score.Exp);
            w.Result.OnClickContinueButton();
            Assert.True(Now(StateManager.Title));
            Assert.False(w.Result.gameObject.activeSelf);
            // A second match after Continue must hand the player an active ball not shared with
            // the rival.
            PlayMatch(w);
            Assert.True(w.Player.heldBall.gameObject.activeSelf);
            Assert.NotSame(w.Player.heldBall, w.Enemy.heldBall);

            // A fresh run over the same save folder must keep the doubled exp and one first place.
            NewRun();
            var again = Build();
            Assert.Equal(2 * ScoreManager.CalcExp(1, 1), again.Score.Exp);
            Assert.Equal(1, again.Score.TopCount);
        }

        [Fact]
        public void SwipeMovesThePlayerAndRollsItsSnowballBigger()
        {
            var w = Build();
            // The arrow view is wired to the player's SwipeController before the match.
            var view = Make<SwipeControllerView>("SwipeView", v => Set(v, "input", w.Player.GetComponent<SwipeController>()), w.Canvas);
            PlayMatch(w);
            var start = w.Player.transform.position;
            var size = w.Player.heldBall.Size;
            Input.SetMouse(200, 100, true); Frames(1);
            // Drags straight up the screen from y 100 to 300 in steps of 20, eleven moves.
            for (int y = 100; y <= 300; y += 20) { Input.SetMouse(200, y, null); Frames(1); }
            Frames(30);
            Assert.True(w.Player.transform.position.z > start.z + 1f);
            // Rolling while moving grows the ball by more than 0.5, and the score keeps the
            // largest size.
            Assert.True(w.Player.heldBall.Size > size + 0.5f);
            Assert.True(w.Score.MaxSnowballSizeRate > size + 0.5f);
            Assert.True(w.Player.transform.forward.z > 0.9f);
            var rig = (RectTransform)Get(view, "arrawRig");
            // An upward swipe turns the arrow rig to 90 degrees, with the arrow half the rig's
            // width out; precision 1 allows small drift.
            Assert.Equal(90f, rig.rotation.eulerAngles.z, 1);
            Assert.Equal(rig.rect.width * 0.5f, ((RectTransform)Get(view, "arraw")).localPosition.x, 1);
        }

        [Fact]
        public void RescueArmSavesAFallWithALifeLeftThenTheNextFallLoses()
        {
            // Two rivals, so losing first leaves the player third.
            var w = Build(enemies: 2);
            w.Player.LifeCount = 1;
            PlayMatch(w);
            // x = 30 is past the ground's edge at 20, and y = −6 is below it: a fall.
            w.Player.transform.position = new Vector3(30, -6, 0);
            Frames(2);
            Assert.False(w.Player.isDead);
            Assert.Equal(0, w.Player.LifeCount);
            // The spare life is spent and the player is put back near x = 0 with the rescue arm
            // shown.
            Assert.InRange(w.Player.transform.position.x, -0.1f, 0.1f);
            Assert.True(w.Arm.gameObject.activeSelf);
            Frames(120);
            Assert.True(Now(StateManager.Game));

            w.Player.transform.position = new Vector3(30, -6, 0);
            Frames(2);
            // With no life left, the same fall kills the player and loses the match.
            Assert.True(w.Player.isDead);
            Assert.True(Now(StateManager.LosePlayer));
            Assert.Equal(3, w.Score.playerOrder);
            Frames(70);
            Assert.True(Now(StateManager.Result));
            // No kills and third place give CalcExp(0, 3).
            Assert.Equal(ScoreManager.CalcExp(0, 3), w.Score.Exp);

            // The gift wheel spins once the ad device reports the video watched; this draw stops on the revive.
            AdEvent_RollBall.initEvent();
            w.Result.openGift();
            Play.Host.Click("GiftUI/n0/btn");
            // Random is reseeded just before the video callback, so both spins draw the same
            // result.
            UnityEngine.Random.InitState(1);
            ADManager.Instance.VideoCallBack("rotary_mfzs_video_success");
            Frames(60 * 6);
            // 360 frames let the wheel stop and pay one life.
            Assert.Equal(1, w.Player.LifeCount);

            // Closed while the wheel eases out: it neither turns on nor pays.
            Play.Host.Click("GiftUI/closeBtn");
            w.Result.openGift();
            Play.Host.Click("GiftUI/n0/btn");
            UnityEngine.Random.InitState(1);
            ADManager.Instance.VideoCallBack("rotary_mfzs_video_success");
            // The wheel is closed 150 frames into the spin; 180 more frames must add no life and
            // log no error.
            Frames(150);
            Play.Host.Click("GiftUI/closeBtn");
            Frames(60 * 3);
            Assert.Equal(1, w.Player.LifeCount);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TitleKeepsThePlayerNameAndTheReviveComesOnlyFromAWatchedAd()
        {
            var w = Build();
            var field = (InputField)Get(TitleUI.Instance, "PlayerNameField");
            var revive = (Button)Get(TitleUI.Instance, "PreviousRewardButton");
            field.text = "雪球王";
            // OnChangedName stores the typed name.
            TitleUI.Instance.OnChangedName();
            Frames(60);
            // The revive button stays hidden until the ad reports ready, and a watched video gives
            // one life and hides it again.
            Assert.False(revive.gameObject.activeSelf);
            AdEvent_RollBall.initEvent();
            ADManager.Instance.AdCheckCallBack("dj_mfzs_ready_success");
            Assert.True(revive.gameObject.activeSelf);
            ADManager.Instance.VideoCallBack("dj_mfzs_video_success");
            Assert.Equal(1, w.Player.LifeCount);
            Assert.False(revive.gameObject.activeSelf);

            NewRun();
            var again = Build();
            Assert.Equal("雪球王", again.Player.PlayerName);
            Assert.Equal("雪球王", ((InputField)Get(TitleUI.Instance, "PlayerNameField")).text);
            // The name survives a new run; the life does not.
            Assert.Equal(0, again.Player.LifeCount);
        }

        [Fact]
        public void RankUpUnlocksTheAchievementSkinAndShowsThePopups()
        {
            var w = Build();
            // The popups are made after Build and given two frames to wake.
            var popup = Make<ActivePopup>("ActivePopup", null, w.Canvas);
            var rankUp = Make<RankUpPopup>("RankUpPopup", null, w.Canvas);
            Frames(2);
            var skin = SettingsObject<HSkinManager>.Instance.GetSkinGroup("Character").Skins.First(s => s.Name == "Rank1Silver");
            Assert.False(skin.IsAvailable());
            Assert.Equal(1, SettingsObject<UserDataManager>.Instance.GetTotalLoginDays());

            // 300 exp lifts the rank to 4, which unlocks the Rank1Silver skin and shows the popup.
            w.Score.AddExp(300);
            Assert.Equal(4, w.Score.Rank);
            Assert.True(skin.IsAvailable());
            Assert.True(popup.gameObject.activeSelf);
            Frames(300);
            // After 300 frames the popup has closed itself.
            Assert.False(popup.gameObject.activeSelf);

            StateManager.Instance.ShiftTo(StateManager.SkinUI);
            // Returning to the title from the shop shows the rank-up popup, and the shop reports a
            // skin not yet used.
            StateManager.Instance.ShiftTo(StateManager.Title);
            Assert.True(rankUp.gameObject.activeSelf);
            Assert.True(w.Skins.HasUnusedSkin);
        }

        [Fact]
        public void SkinShopShowsLockedSkinsAndKeepsTheChosenColour()
        {
            var w = Build();
            StateManager.Instance.ShiftTo(StateManager.SkinUI);
            Frames(30);
            var snap = UnityEngine.Object.FindObjectOfType<ScrollSnap>();
            var gauge = (AchievementGauge)Get(w.Skins, "achievementGauge");
            var select = (Button)Get(w.Skins, "SelectSkinButton");
            // The first page's skin can be selected.
            Assert.True(select.gameObject.activeSelf);

            // A drag from x 400 to 200 moves one page forward; that page's skin is locked, so the
            // gauge shows and Select hides.
            var drag = new PointerEventData(EventSystem.current) { pressPosition = new Vector2(400, 300), position = new Vector2(200, 300) };
            snap.OnBeginDrag(drag); snap.OnEndDrag(drag);
            Assert.Equal(1, snap.CurrentPage);
            Assert.True(gauge.gameObject.activeSelf);
            Assert.False(select.gameObject.activeSelf);

            // Dragging right from 400 to 600 goes back to page 0.
            drag.position = new Vector2(600, 300);
            snap.OnBeginDrag(drag); snap.OnEndDrag(drag);
            Assert.Equal(0, snap.CurrentPage);
            var colours = ((Transform)Get(w.Skins, "ColorSelectorBase")).GetComponentsInChildren<EffectButton>(true);
            // Colour button 2 maps to Colors[2], blue, which must still colour the model after a
            // new run.
            colours[2].onClick.Invoke();
            w.Skins.OnClickSelectSekinButton();
            Assert.True(Now(StateManager.Title));

            NewRun();
            var again = Build();
            Frames(60);
            var model = again.Player.GetComponentInChildren<Model>();
            Assert.Equal(Color.blue, model.GetColor());
        }

        [Fact]
        public void VibrationSettingIsKeptAcrossRuns()
        {
            var w = Build();
            EffectButtonToggle vibration = null;
            // The settings view gets a vibration toggle and a quality tab as children.
            var settings = Make<SettingUI>("SettingUI", s =>
            {
                vibration = Make<EffectButtonToggle>("Vibration", null, s.transform);
                Set(s, "VibrationButton", vibration);
                Set(s, "QualityTab", Make<ButtonTabController>("Quality", null, s.transform));
            }, w.Canvas);
            Frames(2);
            StateManager.Instance.ShiftTo(StateManager.SettingUI);
            Assert.True(settings.gameObject.activeSelf);
            // Vibration starts enabled; one click turns it off, and the new run must read it off.
            Assert.True(SettingManager.Instance.RPEnableVibration.Value);
            vibration.onClick.Invoke();
            Assert.False(SettingManager.Instance.RPEnableVibration.Value);
            ((Button)Get(settings, "BackButton")).onClick.Invoke();
            Assert.True(Now(StateManager.Title));

            NewRun();
            Build();
            Assert.False(SettingManager.Instance.RPEnableVibration.Value);
        }

        [Fact]
        public void RouletteSpinPaysItsRewardAndGoesBackToTitle()
        {
            var w = Build();
            RouletteUI roulette = null;
            // roulette is declared first so the reward's listener can capture it; the listener
            // reads it only when a spin pays.
            roulette = Make<RouletteUI>("RouletteUI", r =>
            {
                var part = Make<RoulettePart>("Part", null, r.transform);
                // A single reward with probability 1, so every spin lands on it.
                var reward = new RouletteUI.RewardData { probability = 1f, text = "x3", PartBasePrefab = part, action = new UnityEngine.Events.UnityEvent() };
                reward.action.AddListener(() => roulette.RewardOfAddExp(3));
                Set(r, "rewards", new[] { reward });
            }, w.Canvas);
            PlayMatch(w);
            // The rival is dropped below the ground, and the player wins within 600 frames.
            w.Enemy.transform.position = new Vector3(0, -10, 0);
            for (int i = 0; i < 600 && !Now(StateManager.Result); i++) Frames(1);
            var exp = w.Score.Exp;
            StateManager.Instance.ShiftTo(StateManager.RouletteUI);
            Frames(40);
            ((Button)Get(roulette, "StartSpinButton")).onClick.Invoke();
            Frames(60 * 9);
            // After nine seconds of frames, RewardOfAddExp(3) has added twice the match's
            // currentExp to the total.
            Assert.Equal(exp + w.Score.currentExp * 2, w.Score.Exp);
            Frames(60 * 4);
            ((Button)Get(roulette, "EndButton")).onClick.Invoke();
            // The end button returns to the title and hides the roulette.
            Assert.True(Now(StateManager.Title));
            Assert.False(roulette.gameObject.activeSelf);
        }

        [Fact]
        public void TutorialFingerTracesAFigureEight()
        {
            var tutorial = Start<TutorialMovement>();
            var finger = (RectTransform)Get(tutorial, "Finger");
            // After 158 frames the finger is at the right of its path, x between 170 and 180 with
            // y within 5 of 0.
            Frames(158);
            Assert.InRange(finger.localPosition.x, 170f, 180f);
            Assert.InRange(Math.Abs(finger.localPosition.y), 0f, 5f);
        }
    }
}
