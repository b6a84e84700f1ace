/*
 * Name entry panel. Typing is cut to eight characters and switches the name controller between its
 * empty and filled states. The confirm button stores the text as the crown name and opens the
 * confirmation panel.
 */
using FairyGUI;
using UnityEngine;
namespace Caltevia.TileMaster
{
   public class PianoName : BaseSprite
    {
        GTextInput inp;
        Controller name;
        public PianoName()
        {
            GRoot.inst.SetContentScaleFactor(800, 1600, UIContentScaler.ScreenMatchMode.MatchHeight);
            createUIAsync("MainTip","PianoName",uiComplete, false, "Sprite", true);

        }

        int MaxLimit = 8;

        private void uiComplete(object _data)
        {         
          GButton affirm= mainView.GetChild("n17") as GButton;

            name = mainView.GetController("name");


            inp = (mainView.GetChild("n4")as GTextInput);
            inp.onChanged.Add(InpText);
            // The panel starts in the empty state, index 1, because the field holds no text yet.
            name.selectedIndex = 1;

            affirm.onClick.Add(Affirm);


            EventManager.GetInstance.AddEventListener("PianoName",Dispose);

        }

        void Affirm()
        {
            Debug.Log("点击确认按钮");
            dispose();
            EventManager.GetInstance.RemoveEventListener("PianoName", Dispose);

            // The name is handed on through PianoManager, where PianoNameOne reads it.
            PianoManager.Instance.CrownName = inp.text;

            new PianoNameOne();
        }

        string Na;
        void InpText()
        {
            // This runs on every change, so pasted text over the limit is trimmed at once.
            inp.text = stringformat(inp.text, MaxLimit);
            if (inp.text == "")
            {
                name.selectedIndex = 1;                
                return; 
            }
            name.selectedIndex = 0;

        }


        /// <summary>
        /// 限制输入字数
        /// </summary>
        /// <param name="str"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public string stringformat(string str, int n)
        {
            // Input of up to n characters passes through unchanged. Longer input keeps only its
            // first eight, so a ten-character name loses its last two. Na keeps the last result.
            if (str.Length <= n)
            {
                Debug.Log(Na + "<<当前长度小于" + str.Length + "<<<<<<" + MaxLimit);
                Na = str;
                return Na;
            }
            else
            {
                Debug.Log(Na + "<<大于当前" + str.Length + "<<<<<<" + MaxLimit);
                Debug.Log(str.Substring(0, 8));
                Na = str.Substring(0, 8);
                return Na;
            }
        }
        void Dispose(object ss)
        {
            dispose();
            EventManager.GetInstance.RemoveEventListener("PianoName", Dispose);
        }
    }
}
