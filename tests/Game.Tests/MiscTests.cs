/*
 * Drives assorted game components through the simulated engine loop. Each fact builds GameObjects,
 * attaches a component with Start or Add, advances time with Frames, then checks positions,
 * scales, flags, meshes or captured console text. The assertions treat Frames(60) as about one
 * second of game time. Three shared helpers support this: Logged captures console output, Child
 * parents a new object, and Set writes a field by reflection. The two network facts each serve one
 * request from a local listener and poll frame by frame until the reply arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
    public class MiscTests : Scene
    {
        /// <summary>
        /// Swaps Console.Out for a StringWriter while run executes and returns everything written
        /// meanwhile. The finally restores the previous writer even when run throws; the exception
        /// then propagates and nothing is returned. Because the old writer is put back, nested
        /// calls each see only their own text.
        /// </summary>
        internal static string Logged(Action run)
        {
            var old = Console.Out; var w = new StringWriter();
            Console.SetOut(w);
            try { run(); } finally { Console.SetOut(old); }
            return w.ToString();
        }

        /// <summary>
        /// worldPositionStays is false, so the new child sits at local zero under the parent
        /// instead of keeping a world position.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            var g = new GameObject(name);
            g.transform.SetParent(parent.transform, false);
            return g;
        }

        /// <summary>
        /// Looks the field up on the compile-time type T, public or not. A private field declared
        /// only on a base class is therefore not found. GetField then yields null and SetValue
        /// throws. Returning c lets the call wrap an AddComponent.
        /// </summary>
        static T Set<T>(T c, string field, object value)
        {
            typeof(T).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(c, value);
            return c;
        }

        [Fact]
        public void RotateTurnsItsObjectAHundredDegreesASecond()
        {
            var rotate = Start<Rotate>();
            Frames(60);
            // 100 degrees a second over 60 frames gives about 100; the one-degree margin absorbs
            // frame-time rounding.
            Assert.InRange(rotate.transform.eulerAngles.y, 99f, 101f);
        }

        [Fact]
        public void SampleAnimationsSpinSlideFloatAndPulse()
        {
            var spin = Start<FSP_Samples.SpinAnimation>();
            // Setting 90 makes the expected angle after one second simply 90.
            spin.AnimationSpeed = 90f;
            var slide = Start<FSP_Samples.MovementAnimation>();
            var bob = Start<FSP_Samples.FloatAnimation>();
            var pulse = Start<FSP_Samples.ScaleAnimation>();
            Frames(60);
            Assert.InRange(spin.transform.eulerAngles.y, 89f, 91f);
            // After one second the slide's z equals sin(1) within 0.03, so the movement follows a
            // sine of elapsed time.
            Assert.InRange(slide.transform.position.z, Mathf.Sin(1f) - 0.03f, Mathf.Sin(1f) + 0.03f);
            var p = bob.transform.position;
            // Only the x-z distance from the origin is checked: the float keeps a radius of 1 in
            // that plane.
            Assert.InRange(new Vector2(p.x, p.z).magnitude, 0.99f, 1.01f);
            // Another ten seconds give the pulse time to pass through its cycle; its x scale must
            // then lie between 0.2 and 0.7.
            Frames(600);
            Assert.InRange(pulse.transform.localScale.x, 0.2f, 0.7f);
        }

        [Fact]
        public void TweenLoopsMoveTheirObjectsAndComeBack()
        {
            // Each tween's settings are set right after Start, before any frame runs, so the first
            // update already uses them.
            var ping = Start<PingPongAni>(); ping.moveDir = MoveDir.X; ping.duration = 2f; ping.range = 3f;
            var stay = Start<HorizontalStayAndMove>(); stay.currentDir = MoveDir.Y;
            var platform = Start<PlatformAnimation>(); platform.animationType = AnimationType.Horizontal;
            var lift = Start<LiftAni>(); lift.yOffset = 1f;
            var rise = Start<MoveAndStay>();
            Frames(30);
            // Checkpoints are cumulative: 30 frames here, 66 after the next call, 204 at the end.
            Assert.InRange(ping.transform.position.x, 1.4f, 1.6f);
            Assert.InRange(lift.transform.localPosition.y, 0.55f, 0.7f);
            Assert.InRange(rise.transform.localPosition.y, 0.95f, 1.01f);
            Frames(36);
            Assert.InRange(stay.transform.localPosition.y, 4.8f, 5f);
            Assert.InRange(platform.transform.position.x, 4.8f, 5f);
            // Written as a difference so that the total since start is 204 frames, the point where
            // both loops are back at zero.
            Frames(204 - 66);
            Assert.InRange(stay.transform.localPosition.y, -0.05f, 0.05f);
            Assert.InRange(platform.transform.position.x, -0.05f, 0.05f);
        }

        [Fact]
        public void PingPongAniManagerEnablesItsAnimationsOneAfterAnother()
        {
            var manager = Start<PingPongAniManager>();
            // The three animations are added disabled, so any that is enabled later was switched
            // on by the manager.
            manager.aniSet = new PingPongAni[3];
            for (int i = 0; i < 3; i++)
            {
                manager.aniSet[i] = Add<PingPongAni>(Child(manager.gameObject, "ani" + i));
                manager.aniSet[i].enabled = false;
            }
            // After one frame only the first is on; by frame 21 the third has been enabled as
            // well.
            Frames(1);
            Assert.True(manager.aniSet[0].enabled);
            Assert.False(manager.aniSet[2].enabled);
            Frames(20);
            Assert.True(manager.aniSet[2].enabled);
        }

        [Fact]
        public void RotationsTurnAtTheirSteadySpeed()
        {
            var rotate = Start<DoNotEffectedRotate>(); rotate.duration = 1f;
            var timer = new GameObject("timer");
            // timeBG is created before TimerCtrl is added, so the child exists when the component
            // starts; its z angle is what the fact reads.
            var bg = Child(timer, "timeBG");
            Add<TimerCtrl>(timer);
            var icon = Start<NotificationIconMover>();
            // Cumulative frames are 15, 36 and 60, one check per component.
            Frames(15);
            Assert.InRange(bg.transform.eulerAngles.z, 150f, 165f);
            Frames(21);
            Assert.InRange(icon.transform.localScale.x, 1.38f, 1.4f);
            Frames(24);
            Assert.InRange(rotate.transform.localEulerAngles.y, 85f, 95f);
        }

        [Fact]
        public void FingerTipsSlidesTheFingerThenFlashesTheTip()
        {
            var go = new GameObject("hint");
            var tips = Child(go, "tips").AddComponent<Image>();
            var finger = Child(go, "finger").AddComponent<Image>();
            // The tip starts hidden, so its being enabled at frame 33 comes from FingerTips.
            tips.enabled = false;
            Add<FingerTips>(go);
            Frames(33);
            // After 33 frames the finger has reached (49.5, -18) and the tip shows; 30 frames
            // later it is hidden again.
            Assert.Equal(new Vector2(49.5f, -18), finger.rectTransform.anchoredPosition);
            Assert.True(tips.enabled);
            Frames(30);
            Assert.False(tips.enabled);
        }

        [Fact]
        public void TweenSamplesMoveRotateAndLeanTweenTheirObjects()
        {
            var move = Start<MoveSample>();
            var turn = Start<RotateSample>();
            // The assertions expect TestingRigidbodyCS to turn and move an object named Sphere1,
            // so that object exists before the sample starts.
            var sphere = new GameObject("Sphere1");
            Start<TestingRigidbodyCS>();
            Frames(70);
            Assert.InRange(move.transform.position.x, 0.01f, 2f);
            Assert.NotEqual(0f, turn.transform.eulerAngles.x);
            Assert.InRange(sphere.transform.eulerAngles.z, 265f, 275f);
            Frames(60);
            Assert.InRange(sphere.transform.position.z, 0.1f, 7f);
        }

        [Fact]
        public void ScreenRatioComponentsShrinkOnScreensWiderThanNineBySixteen()
        {
            // 1536 by 2048 is 3:4, wider than 9:16. The expected factor is (9/16)/(3/4) =
            // 0.5625/0.75 = 0.75, so a y of 100 becomes 75 and a y scale of 1 becomes 0.75.
            Screen.width = 1536; Screen.height = 2048;
            try
            {
                // No Frames call follows: both components apply the ratio as soon as they are
                // added.
                var pos = new GameObject("pos"); pos.transform.localPosition = new Vector3(0, 100, 0);
                Add<AutoPosYByScreenRatio>(pos);
                var scale = new GameObject("scale");
                Add<AutoScaleYByScreen>(scale);
                Assert.Equal(75f, pos.transform.localPosition.y, 3);
                Assert.Equal(new Vector3(1f, 0.75f, 1f), scale.transform.localScale);
            }
            finally { Screen.width = 1080; Screen.height = 1920; }
        }

        [Fact]
        public void ApplyMaterialAlternatesMaterialsAndDoublesTheTurn()
        {
            var go = new GameObject("deco");
            // Three children give indexes 0, 1 and 2, enough to see the materials alternate and
            // the turn grow with the index.
            for (int i = 0; i < 3; i++) Child(go, "c" + i).AddComponent<MeshRenderer>();
            var apply = go.AddComponent<ApplyMaterial>();
            apply.Mats = new[] { new Material((Shader)null) { name = "a" }, new Material((Shader)null) { name = "b" } };
            apply.Isrot = true; apply.r = new Vector3(0, 10, 0);
            Frames(1);
            // Unity appends " (Instance)" to copies of a material, so the suffix is stripped and
            // either form compares equal.
            Assert.Equal("b", go.transform.GetChild(1).GetComponent<MeshRenderer>().sharedMaterial.name.Replace(" (Instance)", ""));
            Assert.Equal("a", go.transform.GetChild(2).GetComponent<MeshRenderer>().sharedMaterial.name.Replace(" (Instance)", ""));
            // With r at 10 degrees about y, the third child ends at 40 degrees.
            Assert.Equal(40f, go.transform.GetChild(2).localEulerAngles.y, 3);
        }

        [Fact]
        public void AudioManagerKeepsBothSourcesAtTheSliderVolume()
        {
            var audio = Start<AudioManager>();
            Frames(1);
            // The slider starts at 0.1 after the first frame.
            Assert.Equal(0.1f, audio.slider.value);
            audio.slider.value = 0.5f;
            // AdjustVoice is handed the slider explicitly, just as a UI callback would be.
            audio.AdjustVoice(audio.slider);
            // A placeholder clip gives OpenAudio something to play; both sources must then report
            // the slider's 0.5.
            audio.audio.clip = (AudioClip)Resources.Placeholder(typeof(AudioClip), "bgm"); audio.audio.loop = true;
            audio.OpenAudio();
            Assert.Equal(0.5f, audio.audio.volume);
            Assert.Equal(0.5f, audio.audio1.volume);
            Assert.True(audio.audio.isPlaying);
        }

        [Fact]
        public void CheckNameLengthRejectsCharactersPastThirteenUnits()
        {
            var check = Start<CheckNameLengthScript>();
            Frames(1);
            // onValidateInput returns the added character to accept it, or '\0' to drop it.
            var validate = check.inputField.onValidateInput;
            Assert.Equal('x', validate("abc", 3, 'x'));
            // Six wide characters plus one or two letters leave the text at or past the limit, so
            // any further character is refused; the three-letter text is far below it.
            Assert.Equal('\0', validate("中文中文中文a", 13, 'x'));
            Assert.Equal('\0', validate("中文中文中文ab", 14, 'x'));
        }

        [Fact]
        public void NguiHelpersScrollTweenAndFillTheLoadingBar()
        {
            var scroll = new GameObject("scroll").AddComponent<UIScrollView>();
            var auto = Start<AutoScroll>(); auto.scrollView = scroll;
            var pump = Start<ControllPump>();
            pump.tweenPos = pump.gameObject.AddComponent<TweenPosition>();
            // The tween starts disabled and ends at y 5 after half a second, so only ShowPump can
            // set it moving.
            pump.tweenPos.to = new Vector3(0, 5, 0); pump.tweenPos.duration = 0.5f; pump.tweenPos.enabled = false;
            var bar = new GameObject("bar");
            var sprites = new List<UISprite>();
            for (int i = 0; i < 4; i++) sprites.Add(Child(bar, "s" + i).AddComponent<UISprite>());
            // listImages is set through Set, which also reaches non-public fields.
            var loading = Set(bar.AddComponent<LoadingImagesBar>(), "listImages", sprites);
            Frames(10);
            // After ten frames AutoScroll has moved the view to x 0.5.
            Assert.Equal(0.5f, scroll.transform.localPosition.x, 3);
            Assert.False(sprites[0].gameObject.activeSelf);
            // With four images, half progress shows the second and leaves the third hidden.
            loading.SetProgress(0.5f);
            Assert.True(sprites[1].gameObject.activeSelf);
            Assert.False(sprites[2].gameObject.activeSelf);
            pump.ShowPump();
            // Forty frames is well past the tween's half second, so the pump rests at its end
            // point.
            Frames(40);
            Assert.Equal(5f, pump.transform.localPosition.y, 3);
            pump.HidePump();
            Frames(40);
            Assert.Equal(0f, pump.transform.localPosition.y, 3);
        }

        [Fact]
        public void DestroySelfAndGlassPieceShrinkRemoveTheirObjectsInTime()
        {
            // lifeLine 0.5 s: at frame 25 (about 0.42 s) the object still exists; at frame 35
            // (about 0.58 s) it is gone.
            var self = Start<DestroySelf>(); self.lifeLine = 0.5f;
            var piece = Start<GlassPieceShrink>();
            Frames(25);
            // Unity's == treats a destroyed object as null, which is why the checks compare with
            // null.
            Assert.False(self == null);
            Assert.InRange(piece.transform.localScale.x, 0.3f, 0.5f);
            Frames(10);
            Assert.True(self == null);
            Frames(150);
            // By frame 185 the shrinking piece has removed itself.
            Assert.True(piece == null);
        }

        [Fact]
        public void DoNotAffectedByTimeScaleRunsParticlesDuringAPause()
        {
            var keep = Start<DoNotAffectedByTimeScale>();
            Frames(1);
            // Game time is frozen for 30 frames; the particle time still advances about 0.5 s, the
            // unscaled time of those frames.
            Time.timeScale = 0f;
            Frames(30);
            // The time scale is restored before asserting, so a failed assertion cannot leave
            // later facts paused.
            Time.timeScale = 1f;
            Assert.InRange(keep.particle1.time, 0.45f, 0.55f);
        }

        [Fact]
        public void DoOnMainThreadRunsQueuedActionsInTheNextUpdate()
        {
            var main = Start<DoOnMainThread>();
            Frames(1);
            int ranOn = -1;
            // The action is queued from a worker thread and records the thread it finally runs on.
            var worker = new Thread(() => DoOnMainThread.Instance.QueueOnMainThread(() => ranOn = Environment.CurrentManagedThreadId));
            // Join makes sure the action is queued before the checks; it has still not run,
            // because queued work waits for the next Update.
            worker.Start(); worker.Join();
            Assert.Equal(-1, ranOn);
            Frames(1);
            // After one frame it has run on the thread that drives the frames.
            Assert.Equal(Environment.CurrentManagedThreadId, ranOn);
        }

        [Fact]
        public void CameraHelpersSetDepthAndForwardRenderMessages()
        {
            var depth = Start<EnableCameraDepthInForward>();
            var go = new GameObject("light"); go.AddComponent<Camera>();
            var light = go.AddComponent<GlobalProjectorLightCamera>();
            int pre = 0, post = 0;
            // Each callback counts its calls: one per frame, so two frames give 2 each.
            light.PreCullCallback = () => pre++;
            light.PostRenderCallback = () => post++;
            Frames(2);
            Assert.Equal(DepthTextureMode.Depth, depth.GetComponent<Camera>().depthTextureMode);
            Assert.Equal(2, pre);
            Assert.Equal(2, post);
        }

        [Fact]
        public void ImmediateGuiButtonRollsCubes()
        {
            var cube = new GameObject("cube"); cube.AddComponent<BoxCollider>();
            // Gravity is off, so only RollingCubes moves the cube along x.
            var body = cube.AddComponent<Rigidbody>(); body.useGravity = false;
            cube.AddComponent<FSP_Samples.CubeMove>();
            Start<FSP_Samples.RollingCubes>();
            Frames(30);
            Assert.True(cube.transform.position.x > 1f);
            // Input counts y from the bottom and IMGUI from the top, so Screen.height - 20 presses
            // 20 pixels below the top edge. That is where the reset button is expected; the cube
            // returns near x 0.
            Input.SetMouse(50, Screen.height - 20, true);
            Frames(1);
            // The mouse is released afterwards so that no press lingers into later frames.
            Input.SetMouse(50, Screen.height - 20, false);
            Assert.InRange(cube.transform.position.x, 0f, 0.2f);
        }

        [Fact]
        public void TntBlastShattersGlassAndShrinksOtherBodies()
        {
            var crate = new GameObject("crate"); crate.AddComponent<BoxCollider>();
            crate.AddComponent<TNT>();
            var glass = new GameObject("glass"); glass.transform.position = new Vector3(3, 0, 0);
            // Kinematic bodies keep the glass and barrel in place while still taking part in the
            // blast.
            glass.AddComponent<BoxCollider>(); glass.AddComponent<Rigidbody>().isKinematic = true;
            var shards = glass.AddComponent<GlassPieces>(); shards.piece = new GameObject("piece"); shards.noOfPieces = 3;
            var barrel = new GameObject("barrel"); barrel.transform.position = new Vector3(-3, 0, 0);
            barrel.AddComponent<BoxCollider>(); barrel.AddComponent<Rigidbody>().isKinematic = true;
            // The ball is tagged Ball and starts at 0.9, already touching the crate. Default box
            // and sphere colliders reach 0.5 + 0.5 = 1 from centre to centre.
            var ball = new GameObject("ball") { tag = "Ball" }; ball.transform.position = new Vector3(0, 0.9f, 0);
            ball.AddComponent<SphereCollider>(); ball.AddComponent<Rigidbody>();
            Frames(10);
            Assert.True(crate == null);
            Assert.True(glass == null);
            // Instantiate names copies "piece(Clone)", so counting that name gives the three
            // shards.
            Assert.Equal(3, Array.FindAll(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "piece(Clone)").Length);
            Assert.NotNull(barrel.GetComponent<GlassPieceShrink>());
        }

        [Fact]
        public void TntCtrlExplodesOnAnyHitAndABallBreaksGlass()
        {
            var crate = new GameObject("crate"); crate.AddComponent<BoxCollider>();
            var tnt = crate.AddComponent<TNTctrl>();
            var box = new GameObject("box"); box.transform.position = new Vector3(0, 0.9f, 0);
            // The box carries no Ball tag and still sets off TNTctrl, so any hit counts; the blast
            // then adds GlassPieceShrink to the box.
            box.AddComponent<BoxCollider>(); var body = box.AddComponent<Rigidbody>(); body.useGravity = false;
            // The glass stands 20 units away, outside the blast, and is broken only by the ball.
            // Scaled by 2 its top is at y 1, which the ball's 0.5 radius touches from y 1.5.
            var glass = new GameObject("glass"); glass.transform.position = new Vector3(20, 0, 0); glass.transform.localScale = Vector3.one * 2;
            glass.AddComponent<BoxCollider>();
            var shards = glass.AddComponent<GlassPieces>(); shards.piece = new GameObject("piece"); shards.noOfPieces = 2;
            var ball = new GameObject("ball") { tag = "Ball" }; ball.transform.position = new Vector3(20, 1.5f, 0);
            ball.AddComponent<SphereCollider>(); ball.AddComponent<Rigidbody>().useGravity = false;
            Frames(10);
            Assert.True(tnt == null);
            Assert.NotNull(box.GetComponent<GlassPieceShrink>());
            Assert.True(glass == null);
            // Shards keep scale one instead of taking the glass's scale of 2.
            Assert.Equal(Vector3.one, GameObject.Find("piece(Clone)").transform.localScale);
        }

        [Fact]
        public void AdduseLogsEachObjectEnteringItsTriggerOnce()
        {
            var zone = Start<Adduse>(); zone.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            var ball = new GameObject("visitor"); ball.AddComponent<SphereCollider>(); ball.AddComponent<Rigidbody>().useGravity = false;
            var log = Logged(() => Frames(5));
            // Splitting on the name and subtracting one counts its occurrences; five frames of
            // overlap log it only once.
            Assert.Equal(1, log.Split("visitor").Length - 1);
        }

        [Fact]
        public void PointerPanelsFocusResizeAndSwipe()
        {
            var parent = new GameObject("parent");
            var panel = Child(parent, "panel"); Child(parent, "other");
            Add<FocusPanel>(panel);
            Play.Host.Click("parent/panel");
            // Clicking moves the panel from index 0 to the last of the two siblings.
            Assert.Equal(1, panel.transform.GetSiblingIndex());

            var window = (RectTransform)new GameObject("window").transform; window.sizeDelta = new Vector2(200, 100);
            var grip = Child(window.gameObject, "grip");
            var resize = Add<ResizePanel>(grip); resize.minSize = new Vector2(50, 50); resize.maxSize = new Vector2(400, 400);
            resize.OnPointerDown(new PointerEventData(null) { position = new Vector2(0, 0) });
            resize.OnDrag(new PointerEventData(null) { position = new Vector2(30, -20) });
            // A drag of (30, -20) from (0, 0) grows the window from 200 by 100 to 230 by 120.
            // Moving down adds height, and the result stays within the 50 to 400 bounds.
            Assert.Equal(new Vector2(230, 120), window.sizeDelta);

            var swipe = Start<SwipePanel>();
            var seen = new StringBuilder();
            swipe.BeginDragAction = () => seen.Append('b'); swipe.EndDragAction = () => seen.Append('e');
            swipe.LeftRoteAction = () => seen.Append('L'); swipe.RightRoteAction = () => seen.Append('R');
            swipe.OnPointerDown(new PointerEventData(null));
            swipe.OnDrag(new PointerEventData(null) { delta = new Vector2(-10, 2) });
            swipe.OnDrag(new PointerEventData(null) { delta = new Vector2(10, 2) });
            swipe.OnDrag(new PointerEventData(null) { delta = new Vector2(0, 10) });
            swipe.OnPointerUp(new PointerEventData(null));
            // Left and right deltas turn the view; the purely vertical drag fires nothing. The
            // sequence is one b before the turns, L, R, then e on release.
            Assert.Equal("bLRe", seen.ToString());
        }

        [Fact]
        public void PlayerItemShowsItsItemsInGameAndHidesThemInMenus()
        {
            var item = Start<PlayerItem>();
            item.hideInGameItems = new[] { Child(item.gameObject, "hat") };
            // Passing false hides the items; called with no argument they show again.
            item.InitPlayerPrefab(false);
            Assert.False(item.hideInGameItems[0].activeSelf);
            item.InitPlayerPrefab();
            Assert.True(item.hideInGameItems[0].activeSelf);
        }

        [Fact]
        public void TestChangeSceneLoadsTheNextBuildSceneEveryFiveSeconds()
        {
            // Main sits at build index 0, so the first switch goes to First.
            SceneManager.BuildScenes.AddRange(new[] { "Main", "First", "Second" });
            var test = Start<TestChangeScene>();
            Frames(2);
            Assert.Equal("First", SceneManager.GetActiveScene().name);
            Frames(310);
            // About five more seconds (310 frames) bring the next build scene, Second.
            Assert.Equal("Second", SceneManager.GetActiveScene().name);
            // The component survives the scene loads.
            Assert.False(test == null);
        }

        [Fact]
        public void MeshEffectsTintSpaceAndHideGraphics()
        {
            var go = new GameObject("grad");
            var image = go.AddComponent<Image>(); image.color = Color.black;
            ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
            // isMid is set false through Set before any mesh is filled. The gradient then runs
            // from the image's black at the bottom to white at the top.
            Set(go.AddComponent<GradientIamge>(), "isMid", false);
            var vh = new VertexHelper();
            image.FillMesh(vh);
            var stream = new List<UIVertex>(); vh.GetUIVertexStream(stream);
            Assert.Equal(new Color32(0, 0, 0, 255), stream.Find(v => v.position.y < 0).color);
            Assert.Equal(new Color32(255, 255, 255, 255), stream.Find(v => v.position.y > 0).color);

            var mid = new GameObject("mid"); var midImage = mid.AddComponent<Image>(); mid.AddComponent<GradientIamge>();
            var vh2 = new VertexHelper(); midImage.FillMesh(vh2);
            // The mid variant adds a middle row: 6 vertices in three rows of two make two quads, 4
            // triangles, hence 12 indices.
            Assert.Equal(6, vh2.currentVertCount);
            Assert.Equal(12, vh2.currentIndexCount);

            var textGo = new GameObject("text"); var text = textGo.AddComponent<Text>(); text.text = "abc";
            textGo.AddComponent<TextSpacing>();
            var vh3 = new VertexHelper();
            // Three 10-wide quads stand in for the characters of "abc".
            for (int i = 0; i < 3; i++) vh3.AddUIVertexQuad(new[] { Quad(i, 0), Quad(i, 1), Quad(i, 2), Quad(i, 3) });
            textGo.GetComponent<TextSpacing>().ModifyMesh(vh3);
            // Vertex 8 is the first corner of the third character, since each quad adds four
            // vertices; spacing moves it from x 20 to 40.
            var v = new UIVertex(); vh3.PopulateUIVertex(ref v, 8);
            Assert.Equal(40f, v.position.x);

            var empty = new GameObject("hit").AddComponent<NonDrawingGraphic>();
            var vh4 = new VertexHelper(); empty.FillMesh(vh4);
            Assert.Equal(0, vh4.currentVertCount);
        }

        /// <summary>
        /// Corner 0 is bottom-left, 1 top-left, 2 top-right and 3 bottom-right of a 10 by 10 cell.
        /// For example, ch 2 with corner 0 gives (20, 0).
        /// </summary>
        static UIVertex Quad(int ch, int corner)
        {
            var v = UIVertex.simpleVert;
            v.position = new Vector3(ch * 10 + (corner >= 2 ? 10 : 0), corner == 1 || corner == 2 ? 10 : 0);
            return v;
        }

        [Fact]
        public void TriangulatorSplitsAPolygonIntoTriangles()
        {
            var square = new[] { new Vector3(0, 0), new Vector3(0, 2), new Vector3(2, 2), new Vector3(2, 0) };
            var mesh = RoguelikeTriangulator.BuildMesh(square, 2);
            // A square becomes two triangles, 6 indices; uv[2] maps corner (2, 2) to (1, 1).
            Assert.Equal(6, mesh.triangles.Length);
            Assert.Equal(new Vector2(1, 1), mesh.uv[2]);
            var vh = new VertexHelper(); int index = 0;
            RoguelikeTriangulator.FillUGUIVertexHelper(ref index, square, 2, vh, new Color32(255, 255, 255, 255));
            // index is advanced by the 6 indices written into the helper.
            Assert.Equal(6, index);
            Assert.Equal(6, vh.currentIndexCount);
        }

        [Fact]
        public void TriangulateSplitsThePointsItIsGiven()
        {
            // No result is checked here; the call must only complete without throwing.
            RoguelikeTriangulator.CalculateTriangulate(new[] { new Vector3(0, 0), new Vector3(1, 0), new Vector3(0, 1) }, 2, out _);
            var square = new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2) };
            RoguelikeTriangulator.Triangulate(square, 4, out int count);
            Assert.Equal(6, count);
        }

        [Fact]
        public void SelectedSnapItemControllerEnlargesTheItemNearestTheViewsCentre()
        {
            var view = new GameObject("view");
            var scroll = view.AddComponent<ScrollRect>();
            scroll.content = (RectTransform)Child(view, "content").transform;
            ((RectTransform)view.transform).sizeDelta = scroll.content.sizeDelta = Vector2.zero;
            var items = new List<RectTransform>();
            for (int i = 0; i < 2; i++)
            {
                var item = Child(scroll.content.gameObject, "item" + i);
                item.transform.position = new Vector3(i * 3, 0, 0);
                var target = (RectTransform)Child(item, "target").transform;
                Set(item.AddComponent<ScrollSnapItem>(), "content", target);
                items.Add(target);
            }
            view.AddComponent<ScrollSnapBase>();
            view.AddComponent<SelectedSnapItemController>();
            Frames(1);
            scroll.horizontalNormalizedPosition = 0.5f;
            Assert.Equal(1.5f, items[0].localScale.x, 3);
            Assert.Equal(1f, items[1].localScale.x, 3);
        }

        [Fact]
        public void XmlReaderReadsTableRowsFromResources()
        {
            var file = Path.Combine(Resources.Root, "misc-test-skins.xml");
            Directory.CreateDirectory(Resources.Root);
            // Only table elements become rows, so the note element is skipped and a single skin is
            // read.
            File.WriteAllText(file, "<root><table SkinID=\"7\" UnlockType=\"coin\" Price=\"300\" UnlockConditions=\"0\" SkinName=\"Red\" Description=\"d\" SkinType=\"ball\" TaskFinish=\"0\" UnlockStatus=\"0\" NewItem=\"1\"/><note/></root>");
            try
            {
                // The resource is named without its .xml extension.
                var skins = XmlReader.ReadSkinData("misc-test-skins");
                Assert.Single(skins);
                Assert.Equal(300, skins[0].Price);
                Assert.Equal("Red", skins[0].SkinName);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void GlobalAjaxPostsTheFormAndHandsOnTheJsonReply()
        {
            var listener = Listen(out int port);
            string body = null;
            // Only one BeginGetContext is issued, so the listener answers a single request.
            listener.BeginGetContext(r =>
            {
                var ctx = listener.EndGetContext(r);
                body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                var reply = Encoding.UTF8.GetBytes("{\"ok\":1}");
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
            }, null);
            try
            {
                var ajax = Start<GlobalAjax>();
                SimpleJson.JsonObject got = null;
                // The dictionary is sent as a url-encoded form, which is why the body reads
                // "id=5".
                ajax.PostInGame(ajax, $"http://127.0.0.1:{port}/switch", new Dictionary<string, object> { { "id", 5 } }, j => got = j);
                // Polls for up to 300 frames, sleeping 5 ms each, until the callback has stored
                // the parsed reply.
                for (int i = 0; i < 300 && got == null; i++) { Frames(1); Thread.Sleep(5); }
                Assert.Equal("id=5", body);
                // The JSON number arrives as an integer type, so it is converted to long before
                // comparing.
                Assert.Equal(1L, Convert.ToInt64(got["ok"]));
            }
            finally { listener.Stop(); }
        }
    }
}
