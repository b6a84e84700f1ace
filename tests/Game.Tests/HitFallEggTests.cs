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
        static GameObject Child(GameObject parent, string name, float y = 0f)
        {
            var g = new GameObject(name);
            g.transform.SetParent(parent.transform, false);
            g.transform.localPosition = new Vector3(0, y, 0);
            return g;
        }

        [Fact]
        public void FallBallMenuLoadsTheChosenLevel()
        {
            var menu = new GameObject("MainMenu");
            var levels = new GameObject("Levels");
            for (int i = 0; i < 2; i++)
            {
                var b = Child(levels, "b" + i);
                b.AddComponent<Button>();
                Child(b, "num").AddComponent<Text>(); Child(b, "lock");
            }
            var m = menu.AddComponent<MainMenu>();
            Play.Host.FillPlaceholders(m);
            m.LevelParent = levels;
            Frames(1);
            Assert.Equal("Level2", levels.transform.GetChild(1).name);
            Assert.False(levels.transform.GetChild(1).GetChild(1).gameObject.activeSelf);
            m.PlayButton();
            Assert.True(m.LevelSelection.gameObject.activeSelf);
            new GameObject("EventSystem").AddComponent<EventSystem>().SetSelectedGameObject(levels.transform.GetChild(1).gameObject);
            m.LevelPlay();
            Frames(1);
            Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        }
    }
}
