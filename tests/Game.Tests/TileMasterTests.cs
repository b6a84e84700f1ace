/*
 * Drives the piano game's FairyGUI views: name entry and confirm, the leaderboard against its
 * preset players, scene changes from ad and replay callbacks, home buttons and the tip popup. View
 * finds an open view on the Sprite layer, Text and State read a component by path, and Crowns sets
 * the profile's crown total by reflection. The constructor clears listeners and the crown name, so
 * each test starts with no name held.
 */
using System.Linq;
using Caltevia.TileMaster;
using FairyGUI;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TileMasterTests : Scene
    {
        public TileMasterTests()
        {
            EventManager.GetInstance.RemoveAllEvent();
            PianoManager.Instance.CrownName = "";
        }

        // The view of that name on the FairyGUI layer, or null once it is disposed.
        static GComponent View(string name) =>
            LayerManager.getInst().getLayer("Sprite").GetChildren().LastOrDefault(c => c.name == name && !c.isDisposed) as GComponent;

        static string Text(string path) => HostAccess.FindByPath(path).text;
        /// <summary>
        /// The selected index of the named controller on the component at path.
        /// </summary>
        static int State(string path, string controller) => HostAccess.FindByPath(path).asCom.GetController(controller).selectedIndex;

        // The crowns won in songs, as the profile would hold them.
        static void Crowns(int n) => typeof(ProfileHelper).GetProperty("TotalCrowns").SetValue(ProfileHelper.Instance, n);

        static void EnterName(string typed)
        {
            // Opens name entry, types into n4 and confirms with n17, which opens the PianoName1
            // check view.
            new PianoName();
            (HostAccess.FindByPath("Sprite/PianoName/n4") as GTextInput).Input(typed);
            Host.Click("Sprite/PianoName/n17");
        }

        [Fact]
        public void WithoutANameTheLeaderboardAsksForOneCutsItAndSavesItThenRanksThePlayer()
        {
            Crowns(100);
            // With no saved name, the leaderboard is not opened; name entry comes up with its name
            // controller at 1.
            Start<RankingStart>();
            Assert.Null(View("Rank"));
            Assert.Equal(1, State("Sprite/PianoName", "name"));
            var input = HostAccess.FindByPath("Sprite/PianoName/n4") as GTextInput;
            input.Input("ABCDEFGHIJ");
            // Ten typed letters are cut to eight, and the controller moves to 0 once a name is
            // there.
            Assert.Equal("ABCDEFGH", input.text);
            Assert.Equal(0, State("Sprite/PianoName", "name"));
            Host.Click("Sprite/PianoName/n17");
            Assert.Null(View("PianoName"));
            Assert.Equal("ABCDEFGH", Text("Sprite/PianoName1/n13"));

            Host.Click("Sprite/PianoName1/n19");
            Assert.Null(View("PianoName1"));
            // n19 in the check view saves the name under TestString and opens the leaderboard.
            Assert.Equal("ABCDEFGH", PlayerPrefs.GetString("TestString"));
            // 100 crowns come after 110 and before 96: the player is ninth, shown in the own row.
            Assert.Equal(3, State("Sprite/Rank/n37", "c1"));
            Assert.Equal("第9名", Text("Sprite/Rank/n37/n12"));
            Assert.Equal("ABCDEFGH", Text("Sprite/Rank/n37/n1"));
            Assert.Equal("100", Text("Sprite/Rank/n37/n3"));
            Assert.Equal("十号信封", Text("Sprite/Rank/n31/n1"));
            // The top row holds the first preset player in state 0.
            Assert.Equal(0, State("Sprite/Rank/n31", "c1"));
        }

        [Fact]
        public void CancellingTheNameGoesBackToNameEntry()
        {
            EnterName("Mia");
            // n18 cancels back to name entry and saves nothing, so GetString gives its empty
            // default.
            Host.Click("Sprite/PianoName1/n18");
            Assert.Null(View("PianoName1"));
            Assert.NotNull(View("PianoName"));
            Assert.Equal("", PlayerPrefs.GetString("TestString"));
        }

        [Fact]
        public void LeaderboardPagesSixRanksAtATimeAndMovesTheOthersDownPastThePlayer()
        {
            Crowns(100);
            EnterName("Mia");
            Host.Click("Sprite/PianoName1/n19");
            // n38 on the first page leaves it in place.
            Host.Click("Sprite/Rank/n38");
            Assert.Equal("十号信封", Text("Sprite/Rank/n31/n1"));
            Host.Click("Sprite/Rank/n39");
            // The second page starts at rank 7, so the ninth-placed player is its third row, n33,
            // and n34 holds the preset player with 96 crowns.
            Assert.Equal("第7名", Text("Sprite/Rank/n31/n12"));
            Assert.Equal("Mia", Text("Sprite/Rank/n33/n1"));
            Assert.Equal("一纸枯凉", Text("Sprite/Rank/n34/n1"));
            Assert.Equal("96", Text("Sprite/Rank/n34/n3"));
            // Five more next clicks go past the fifth page of six ranks, and the view stays on the
            // last.
            for (int i = 0; i < 5; i++) Host.Click("Sprite/Rank/n39");
            // The last page ends at rank 30: the player's entry pushed the last preset player off.
            Assert.Equal("第30名", Text("Sprite/Rank/n36/n12"));
            Assert.Equal("初夏的樱花", Text("Sprite/Rank/n36/n1"));

            // The LoadRanking event closes the leaderboard.
            EventManager.GetInstance.DispatchEvent("LoadRanking", null);
            Assert.Null(View("Rank"));
        }

        [Fact]
        public void APlayerBelowEveryPresetOneIsShownWithoutRankAndATieGoesFirst()
        {
            PianoManager.Instance.CrownName = "Low";
            new LoadRanking();
            // With no crowns set, the player is below every preset one: state 4 and a count of 0.
            Assert.Equal(4, State("Sprite/Rank/n37", "c1"));
            Assert.Equal("Low", Text("Sprite/Rank/n37/n1"));
            Assert.Equal("0", Text("Sprite/Rank/n37/n3"));
            EventManager.GetInstance.DispatchEvent("LoadRanking", null);

            Crowns(201);
            PianoManager.Instance.CrownName = "Top";
            new LoadRanking();
            // With 201 crowns the player takes the first row and the former leader moves to the
            // second.
            Assert.Equal(0, State("Sprite/Rank/n37", "c1"));
            Assert.Equal("Top", Text("Sprite/Rank/n31/n1"));
            Assert.Equal("十号信封", Text("Sprite/Rank/n32/n1"));
        }

        [Fact]
        public void LevelFailWithoutAVideoClosesTheGameAndOpensTheResult()
        {
            var manager = MonoSingleton<Caltevia.TileMaster.SceneManager>.Instance;
            manager.OpenScene(ProjectConstants.Scenes.MainGame);
            var panel = Start<ExitContinue>();
            Frames(1);
            // While the panel is disabled, the ready-fail callback leaves the game open.
            panel.enabled = false;
            ADManager.Instance.AdCheckCallBack("level_fail_mfzs_ready_fail");
            Assert.Equal("MainGame", manager.transform.GetChild(0).name);

            panel.enabled = true;
            ADManager.Instance.AdCheckCallBack("level_fail_mfzs_ready_fail");
            Frames(1);
            // Enabled, the same callback replaces the game with the result screen within a frame.
            Assert.Equal(1, manager.transform.childCount);
            Assert.Equal("ResultUI", manager.transform.GetChild(0).name);
        }

        [Fact]
        public void ReplayClosesTheGameViewAndOpensSettingsThenTheGameOverThem()
        {
            new DemoText();
            Assert.Equal(1268f, HostAccess.FindByPath("Sprite/Main/n2").y);
            Host.Click("Sprite/Main/n2");
            Assert.Null(View("Main"));
            var screens = MonoSingleton<Caltevia.TileMaster.SceneManager>.Instance.transform;
            // Replay closes the main view and leaves SettingUI inactive under MainGame active.
            Assert.Equal(new[] { "SettingUI", "MainGame" }, Enumerable.Range(0, screens.childCount).Select(i => screens.GetChild(i).name));
            Assert.False(screens.GetChild(0).gameObject.activeSelf);
            Assert.True(screens.GetChild(1).gameObject.activeSelf);

            new DemoText();
            // The TuiChu event closes a second main view.
            EventManager.GetInstance.DispatchEvent("TuiChu", null);
            Assert.Null(View("Main"));
        }

        [Fact]
        public void ASavedNameOpensTheLeaderboardStraightAwayAndLeavingClosesIt()
        {
            PlayerPrefs.SetString("TestString", "Mia");
            var start = Start<RankingStart>();
            Assert.Null(View("PianoName"));
            Assert.Equal("Mia", Text("Sprite/Rank/n37/n1"));
            // Deactivating the start object closes the leaderboard.
            start.gameObject.SetActive(false);
            Assert.Null(View("Rank"));
        }

        [Fact]
        public void HomeButtonLeavesThePianoGameForTheLauncher()
        {
            // These persistent objects, and ProfileHelper, must be gone after the home button.
            foreach (var name in new[] { "ScenesManager", "HighScoreManager", "ADManager" }) Object.DontDestroyOnLoad(new GameObject(name));
            Crowns(5);
            bool left = false;
            EventManager.GetInstance.AddEventListener("OnBackMenu", o => left = true);
            new ReturnHome();
            Host.Click("Sprite/ReturnHome/n0");
            Frames(2);
            Assert.True(left);
            Assert.Null(View("ReturnHome"));
            Assert.Null(GameObject.Find("ScenesManager"));
            Assert.Null(GameObject.Find("ProfileHelper"));
            Assert.Null(GameObject.Find("ADManager"));
            // The home button raises OnBackMenu, closes its view and loads AllGaneMainScene.
            Assert.Equal("AllGaneMainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void InTheHoleBallSceneTheHomeButtonOnlyAsksItsGameToGoBack()
        {
            // In scene index 4 the button is drawn at 0.7 scale and only raises BackMenu once,
            // keeping its view and ScenesManager.
            UnityEngine.SceneManagement.SceneManager.LoadScene(4);
            Frames(1);
            new GameObject("ScenesManager");
            int asked = 0;
            EventManager.GetInstance.AddEventListener("BackMenu", o => asked++);
            new ReturnHome();
            Assert.Equal(0.7f, HostAccess.FindByPath("Sprite/ReturnHome/n0").scaleX);
            Host.Click("Sprite/ReturnHome/n0");
            Frames(2);
            Assert.Equal(1, asked);
            Assert.NotNull(View("ReturnHome"));
            Assert.NotNull(GameObject.Find("ScenesManager"));
        }

        [Fact]
        public void TipPopupClosesItselfAfterASecond()
        {
            var stage = new GameObject("Stage Camera").AddComponent<Camera>();
            new TipMusic();
            // Opening the tip sets the stage camera's depth to 10.
            Assert.Equal(10f, stage.depth);
            Assert.NotNull(View("Tip"));
            Frames(30);
            Assert.NotNull(View("Tip"));
            Frames(40);
            // The tip is still open after 30 frames and gone after 70, and no CountDown is left on
            // the camera.
            Assert.Null(View("Tip"));
            Assert.Null(stage.GetComponent<CountDown>());
        }
    }
}
