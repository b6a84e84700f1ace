using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The launcher: MainSceneUI makes the menu of games (MainSceneSp) and loads the chosen game's scene.
    public class LauncherTests : Scene
    {
        public LauncherTests()
        {
            // The event table and the loading flag are plain statics that outlive a scene.
            EventManager.GetInstance.RemoveAllEvent();
            ADInstance.Instance.IsScene = false;
            Time.timeScale = 1;
        }

        static GComponent Menu() => (GComponent)GRoot.FindByPath("Sprite/MainUI");

        // The menu lays out its list a second after it opens.
        static GComponent OpenMenu()
        {
            Start<MainSceneUI>();
            Frames(65);
            return Menu();
        }

        static bool Click(string path) => Play.Host.Click(path);

        [Fact]
        public void MenuShowsOneItemPerGameOnItsPage()
        {
            PlayerPrefs.SetString("config", "1,2,3,4,9");
            var menu = OpenMenu();
            var list = menu.GetChild("list").asList;
            Assert.Equal(5, list.numChildren);
            Assert.Equal(new[] { 0, 1, 2, 3, 8 }, new[] { 0, 1, 2, 3, 4 }.Select(i => list.GetChildAt(i).asCom.GetController("c1").selectedIndex));
            Assert.Equal(0, PlayerPrefs.GetInt("SceneIndex", -1));
            Assert.Equal("game_fail", PayManager.PlaqueAd);
            // No icons to push here: the push bar is hidden, and the list takes its room.
            Assert.False(menu.GetChild("pushUI").visible);
            Assert.Equal(100 + 43, list.height);
            Assert.NotNull(UIPackage.stringsSource);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void OneGameConfigStartsThatGameAtOnce()
        {
            // First run: the config is the device's scene index ("1" without a device), one game.
            var menu = OpenMenu();
            Assert.Equal(0, menu.GetChild("list").asCom.numChildren);
            Assert.Equal(1, PlayerPrefs.GetInt("SceneIndex"));
            Assert.Equal("level_fail", PayManager.PlaqueAd);
            Frames(20);
            Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
            Assert.True(menu.isDisposed);
        }

        [Fact]
        public void ClickingAGameLoadsItsSceneAndDisposesTheMenu()
        {
            PlayerPrefs.SetString("config", "5,3");
            var menu = OpenMenu();
            var bar = menu.GetChild("bar").asProgress;
            string sent = null;
            EventManager.GetInstance.AddEventListener("LoadScene", d => sent = (string)d);
            Assert.True(Click("Sprite/MainUI/list/1"));
            // JumpBall's scene is in the build: no bundle path before the '%'.
            Assert.Equal("%Game/JumpBall/Scenes/MainScene", sent);
            Assert.Equal(1, menu.GetController("c1").selectedIndex);
            Assert.True(ADInstance.Instance.IsScene);
            Frames(20);
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            Assert.True(bar.value >= 100);
            Assert.False(ADInstance.Instance.IsScene);
            Assert.True(menu.isDisposed);
            // The load listener went with the menu's: a second pick cannot start another load.
            EventManager.GetInstance.DispatchEvent("LoadScene", "%Other");
            Frames(10);
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void UnlockStaysUnpaidUntilThePaySideReportsSuccess()
        {
            PlayerPrefs.SetString("config", "1,2");
            var menu = OpenMenu();
            var unlock = menu.GetChild("n21");
            // No fee info without a device: the button is hidden, but still opens the panel.
            Assert.False(unlock.visible);
            unlock.onClick.Call();
            Assert.True(menu.GetChild("n34").visible && menu.GetChild("n22").visible);
            Assert.Contains("点击购买按钮", MiscTests.Logged(() => Click("Sprite/MainUI/n30")));
            Assert.Equal(0, PlayerPrefs.GetInt("IsPay"));
            Click("Sprite/MainUI/n33");
            Assert.False(menu.GetChild("n34").visible || menu.GetChild("n22").visible);

            unlock.visible = true;
            unlock.onClick.Call();
            new GameObject("PayManager").AddComponent<PayManager>().PayCheckCallBack("1Pay_success");
            Assert.Equal(1, PlayerPrefs.GetInt("IsPay"));
            Assert.False(unlock.visible || menu.GetChild("n34").visible || menu.GetChild("n22").visible);
        }

        [Fact]
        public void ConfigServerReplyIsKeptForTheNextMenu()
        {
            var listener = Listen(out int port);
            string asked = null;
            listener.BeginGetContext(ar =>
            {
                var ctx = listener.EndGetContext(ar);
                asked = ctx.Request.Url.PathAndQuery;
                var body = Encoding.UTF8.GetBytes("{\"gameConfig\":{\"config\":\"2,8\"}}");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }, null);
            Environment.SetEnvironmentVariable("GAME_WEB_SERVER", "http://127.0.0.1:" + port);
            try
            {
                var setter = Start<MainSetSceneID>();
                Frames(1);
                // The native side names the project id by message.
                setter.gameObject.SendMessage("SetProjectID", "42");
                for (int i = 0; i < 300 && PlayerPrefs.GetString("config") != "2,8"; i++) { Frames(1); Thread.Sleep(10); }
                Assert.Equal("/wxIconPush?appid=42", asked);
                Assert.Equal("2,8", PlayerPrefs.GetString("config"));
                Assert.True(PayManager.IsDuoMo);
            }
            finally { Environment.SetEnvironmentVariable("GAME_WEB_SERVER", null); listener.Close(); }
        }

        [Fact]
        public void QqcmgBackDuringItsLoadingScreenReportsQqcmgsEnd()
        {
            Start<UIManager_QQCMG>();
            Frames(1);
            Assert.Contains("结束游戏:qqcmg", MiscTests.Logged(() => EventManager.GetInstance.DispatchEvent("BackMenu")));
        }

        [Fact]
        public void BackKeyOpensTheExitDialogThatFitsTheScene()
        {
            // The scenes in the build.
            SceneManager.BuildScenes.AddRange(new[] { "Game/MainScene/AllGaneMainScene", "Game" });
            var exit = Start<ExitScript>();
            Frames(1);
            string panel = null;
            EventManager.GetInstance.AddEventListener("setPanel", d => panel = (string)d);
            Play.Host.Command("key Escape");
            // In the launcher's scene (build index 0): the plain dialog, which pauses the game.
            Assert.Equal("2", panel);
            Assert.Equal(0f, Time.timeScale);
            var dialog = (GComponent)GRoot.FindByPath("Guide/ExitUI");
            Assert.True(Click("Guide/ExitUI/cancelBtn"));
            Assert.Equal("1", panel);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(dialog.isDisposed);

            // In a game's scene of a menu of several games: the dialog that goes back to the menu.
            SceneManager.LoadScene("Game");
            Frames(2);
            Assert.True(exit != null);
            PlayerPrefs.SetInt("SceneIndex", 0);
            bool back = false;
            EventManager.GetInstance.AddEventListener("BackMenu", d => back = true);
            Play.Host.Command("key Escape");
            Assert.True(Click("ExitUI2/exitBtn"));
            Assert.True(back);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void IconBarStaysHiddenWithoutIconsToPush()
        {
            var go = new GameObject("IconManager");
            go.SetActive(false);
            foreach (var (root, icons) in new[] { ("bottomIcons", new[] { "Icon01", "Icon02", "Icon03", "Icon04" }), ("topIcons", new[] { "Icon05", "Icon06" }) })
            {
                var r = new GameObject(root, typeof(RectTransform));
                r.transform.SetParent(go.transform, false);
                foreach (var n in icons) { var b = new GameObject(n, typeof(RectTransform), typeof(Image), typeof(Button)); b.transform.SetParent(r.transform, false); }
            }
            go.AddComponent<IconManager>();
            go.SetActive(true);
            Frames(1);
            Assert.False(go.transform.Find("bottomIcons").gameObject.activeSelf);
            Assert.False(go.transform.Find("topIcons").gameObject.activeSelf);
            // A second bar (the launcher's scene entered again) gives way to the first.
            var second = new GameObject("IconManager2").AddComponent<IconManager>();
            Frames(1);
            Assert.True(second == null);
            IconManager.Dispose();
        }
    }
}
