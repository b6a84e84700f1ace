/*
 * Confirms the entered name. It shows PianoManager's crown name; confirm saves it to PlayerPrefs
 * and opens the leaderboard, while cancel reopens the name entry panel.
 */
using FairyGUI;
using UnityEngine;
namespace Caltevia.TileMaster
{
   public class PianoNameOne : BaseSprite
    {
        GTextInput inp;
        Controller name;
        public PianoNameOne()
        {
            GRoot.inst.SetContentScaleFactor(800, 1600, UIContentScaler.ScreenMatchMode.MatchHeight);
            createUIAsync("MainTip","PianoName1",uiComplete, false, "Sprite", true);

        }

        private void uiComplete(object _data)
        {
            GButton affirm = mainView.GetChild("n19") as GButton;
            GButton cancel = mainView.GetChild("n18") as GButton;

            (mainView.GetChild("n13") as GTextField).text = PianoManager.Instance.CrownName;

            affirm.onClick.Add(Affirm);
            cancel.onClick.Add(Cancel);
            EventManager.GetInstance.AddEventListener("PianoNameOne",Dispose);
        }

        void Affirm()
        {
            // The name is saved under the key RankingStart reads on its next enable, so the player
            // is not asked again.
            PlayerPrefs.SetString("TestString", PianoManager.Instance.CrownName);
            dispose();
            EventManager.GetInstance.RemoveEventListener("PianoNameOne", Dispose);
            new LoadRanking();
        }
        void Cancel()
        {

            Debug.Log("关闭名字确认界面");
            dispose();
            EventManager.GetInstance.RemoveEventListener("PianoNameOne", Dispose);
            new PianoName();
        }


        /// <summary>
        /// RankingStart dispatches PianoNameOne to call this, so the panel closes with its host.
        /// </summary>
        void Dispose(object ss)
        {
            dispose();
            EventManager.GetInstance.RemoveEventListener("PianoNameOne", Dispose);
        }
    }
}
