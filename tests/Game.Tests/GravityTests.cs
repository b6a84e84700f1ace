/*
 * These tests cover touch input, data binding and screen management in the same Scene harness.
 * Objects are built inactive, configured and then activated. Touches set with Input.SetTouches
 * take effect as Frames advances. GameInput serves as the view model: TouchInput feeds it swipes
 * and taps, and ButtonBinder and BoolSelector reach its commands and properties through a
 * DataContext registered with BindingManager. ScreenManager shows one panel set per menu state,
 * and MessageBoxManager opens boxes, queues them and sends each answer to its callback.
 */
using System.Collections.Generic;
using Gravity.DataBinding;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GravityTests : Scene
    {
        // GameInput with its TouchInput as the scene wires them: a swipe up and the Attack command both press Attack.
        static GameInput StartGameInput()
        {
            var go = new GameObject("Input");
            go.SetActive(false);
            var touch = Add<TouchInput>(go);
            touch.swipeInfo = new TouchInput.InputInfo();
            var input = Add<GameInput>(go);
            input.touchInput = touch;
            input.inputConfigs = new[] { new GameInput.InputConfig { input = GameInput.VirtualButton.Attack, swipeInput = GameInput.SwipeInput.SwipeUp } };
            // Input is enabled before activation, so GameInput accepts the first touches.
            input.EnableInput = true;
            go.SetActive(true);
            return input;
        }

        /// <summary>
        /// Builds a fake touch at a screen point in the given phase.
        /// </summary>
        static Touch At(float x, float y, TouchPhase phase) => new Touch { position = new Vector2(x, y), phase = phase };

        [Fact]
        public void SwipeAndTapsReachGameInputAndTheDebugText()
        {
            var input = StartGameInput();
            var debug = Add<TouchInputDebug>(input.gameObject);
            Frames(1);

            // The touch moves from y 100 to y 400, 300 units up in one frame, and is read as a
            // swipe up.
            Input.SetTouches(At(100, 100, TouchPhase.Began)); Frames(1);
            Input.SetTouches(At(100, 400, TouchPhase.Moved)); Frames(1);
            Assert.True(input.IsButtonUp(GameInput.VirtualButton.Attack));   // pressed in the swipe frame, released after it
            Input.SetTouches(); Frames(30);
            Assert.Equal("Up", debug.Instructions);

            // Each round is a tap at the same point lasting one frame. Both taps are reported as
            // SingleTap, and the second also adds a DoubleTap.
            for (int i = 0; i < 2; i++)
            {
                Input.SetTouches(At(50, 50, TouchPhase.Began)); Frames(1);
                Input.SetTouches(At(50, 50, TouchPhase.Ended)); Frames(1);
            }
            Assert.Equal("Up, SingleTap, SingleTap, DoubleTap", debug.Instructions);
        }

        [Fact]
        public void BoundViewModelDrivesSelectorAndButtonUntilItsSourceGoes()
        {
            var input = StartGameInput();
            var panel = new GameObject("Panel");
            var context = Add<DataContext>(panel);
            // The panel's context is registered under "GameInput"; the binders below on the panel
            // and its child bind their paths against it.
            BindingManager.Instance.AddDataContext(context, "GameInput");

            var buttonGo = new GameObject("Attack");
            buttonGo.transform.SetParent(panel.transform, false);
            buttonGo.AddComponent<Button>();
            var binder = Add<ButtonBinder>(buttonGo);
            binder.path = "AttackCommand";

            var on = new GameObject("On"); var off = new GameObject("Off");
            var selector = Add<BoolSelector>(panel);
            selector.path = "SwitchFireButton";
            selector.targets = new[] { on };
            selector.inverseTargets = new[] { off };
            // One frame lets the binders bind. SwitchFireButton starts false, so the plain targets
            // are hidden and the inverse ones shown.
            Frames(1);
            Assert.False(on.activeSelf);
            Assert.True(off.activeSelf);

            // The targets switch as soon as the property is set, without waiting for a frame.
            input.SwitchFireButton = true;
            Assert.True(on.activeSelf);
            Assert.False(off.activeSelf);

            Assert.True(Host.Click("Panel/Attack"));     // runs Attack, then the next frame sees it released
            Assert.True(input.IsButtonDown(GameInput.VirtualButton.Attack));
            Frames(1);
            Assert.True(input.IsButtonUp(GameInput.VirtualButton.Attack));

            input.EnableInput = false;                    // CanExecute turns false: the button follows
            Frames(1);
            Assert.False(buttonGo.GetComponent<Button>().interactable);

            input.EnableInput = true;
            Frames(1);
            BindingManager.Instance.RemoveSource(input);  // the command is reset on unbind, so a click does nothing
            Host.Click("Panel/Attack");
            Frames(1);
            Assert.False(input.IsButtonUp(GameInput.VirtualButton.Attack));
            // Binding, unbinding and clicking after the unbind must log no engine errors.
            Assert.Empty(EngineLoop.Errors);
        }
        [Fact]
        public void ScreenManagerStacksMenusGoesBackAndAMessageBoxReturnsItsAnswer()
        {
            var canvas = new GameObject("UI");
            canvas.SetActive(false);
            // Creates a named panel under the canvas, so that a Host.Click path such as
            // "UI/Confirm/Yes" reaches it.
            GameObject Panel(string name) { var g = new GameObject(name); g.transform.SetParent(canvas.transform, false); return g; }
            var title = Panel("Title"); var options = Panel("Options"); var box = Panel("Confirm");
            Add<DataContext>(box);
            var yes = new GameObject("Yes");
            yes.transform.SetParent(box.transform, false);
            yes.AddComponent<Button>();
            Add<ButtonBinder>(yes).path = "YesCommand";
            var screens = Add<ScreenManager>(canvas);
            screens.panels = new[] { title, options, box };
            // Each screen state lists the panels it shows. The confirm box belongs to no state;
            // MessageBoxManager shows and hides it.
            screens.screenStates = new[]
            {
                new ScreenManager.ScreenState { name = "Title", panels = new List<GameObject> { title } },
                new ScreenManager.ScreenState { name = "Options", panels = new List<GameObject> { options } },
            };
            screens.startState = "Title";
            var boxes = Add<MessageBoxManager>(canvas);
            boxes.messageBoxList = new[] { box };
            canvas.SetActive(true);
            Frames(1);
            Assert.True(title.activeSelf);

            // Entering a menu hides the panels of the current state and shows the new one's, which
            // then becomes the current menu name.
            screens.EnterMenu("Options");
            Assert.True(options.activeSelf);
            Assert.False(title.activeSelf);
            Assert.Equal("Options", screens.GetCurrentMenuName());

            var answers = new List<MessageBoxResult>();
            boxes.Open("Confirm", new MessageBoxManager.MessageBoxArgs { titleText = "Reset?", resultCallback = answers.Add });
            // The box appears after a frame, and its view model holds the title passed in the
            // arguments.
            Frames(1);
            Assert.True(box.activeSelf);
            Assert.Equal("Reset?", boxes.GetMessageBoxItem("Confirm").viewModel.TitleText);
            Host.Click("UI/Confirm/Yes");
            // Clicking Yes sends Yes to the callback, closes the box and empties the name stack.
            Assert.Equal(new[] { MessageBoxResult.Yes }, answers);
            Assert.False(box.activeSelf);
            Assert.Empty(boxes.MsgboxNameStack);

            // A queued box answered with Yes lets the next one in the queue open.
            boxes.PendingOpen("Confirm", new MessageBoxManager.MessageBoxArgs { titleText = "First?", resultCallback = answers.Add });
            boxes.PendingOpen("Confirm", new MessageBoxManager.MessageBoxArgs { titleText = "Second?", resultCallback = answers.Add });
            Frames(1);
            Host.Click("UI/Confirm/Yes");
            Frames(1);
            Assert.True(box.activeSelf);
            Assert.Equal("Second?", boxes.GetMessageBoxItem("Confirm").viewModel.TitleText);
            Host.Click("UI/Confirm/Yes");
            // Three answers in all: one from the first box and one from each queued box.
            Assert.Equal(3, answers.Count);
            Assert.Empty(boxes.MsgboxNameStack);

            // Leaving Options returns to Title and shows its panel again.
            screens.ExitCurrentMenu();
            Assert.True(title.activeSelf);
            Assert.False(options.activeSelf);
            Assert.Equal("Title", screens.GetCurrentMenuName());

            screens.ExitCurrentMenu();   // back on the first screen stays there
            Assert.True(title.activeSelf);
            Assert.Equal("Title", screens.GetCurrentMenuName());
        }
    }
}
