/*
 * Builds the crown leaderboard. The constructor reads the player's crowns and name and loads the
 * Rank view. When loading finishes, Init merges the player into the thirty preset players. Six
 * slots then show one page, and a seventh slot shows the player's own row. The up and down buttons
 * move ItemValue between pages 1 and 5, and GetPass turns the page into the ranks to show. A
 * LoadRanking event disposes the view.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
namespace Caltevia.TileMaster
{
    public class LoadRanking : BaseSprite
    {
        int Crown;
        string CrownName;
        /// <summary>
        /// Init sets this once the player is placed in the list, and CrownIndex then holds the
        /// player's 1-based rank.
        /// </summary>
        bool Ranking;
        int CrownIndex;
        /// <summary>
        /// Holds one dictionary per rank, each with a single pair of name and crown count; index 0
        /// is rank 1.
        /// </summary>
        List<Dictionary<string, string>> Cr = new List<Dictionary<string, string>>();
        List<GComponent> GComp = new List<GComponent>();

        GComponent MyCrownUi;
        /// <summary>
        /// These are the ranks shown on pages 1 to 5, six per page to match the six slots.
        /// </summary>
        int[] One = new int[] { 1, 2, 3, 4, 5, 6 };
        int[] Two = new int[] { 7, 8, 9, 10, 11, 12 };
        int[] Three = new int[] { 13, 14, 15, 16, 17, 18 };
        int[] Four = new int[] { 19, 20, 21, 22, 23, 24 };
        int[] Five = new int[] { 25, 26, 27, 28, 29, 30 };
        int ItemValue = 1;
        public LoadRanking()
        {
            Crown = ProfileHelper.Instance.TotalCrowns;
            CrownName = PianoManager.Instance.CrownName;
            GRoot.inst.SetContentScaleFactor(800, 1600, UIContentScaler.ScreenMatchMode.MatchHeight);
            createUIAsync("MainTip", "Rank", uiComplete, false, "Sprite", true);
        }

        /// <summary>
        /// 上一页
        /// </summary>
        void UpClick()
        {
            Debug.Log("点击到了按钮");
            if (ItemValue <= 1) { return; }
            ItemValue--;
            InitItem(GComp, GetPass(ItemValue));
        }

        /// <summary>
        /// 下一页
        /// </summary>
        void DownClick()
        {
            Debug.Log("点击到了按钮");
            // Page 5 covers ranks 25 to 30, the last ranks Cr holds, so paging stops there.
            if (ItemValue >= 5) { return; }
            ItemValue++;
            InitItem(GComp, GetPass(ItemValue));
        }

        private void uiComplete(object _data)
        {
            Debug.Log("当前界面加载完成");
            EventManager.GetInstance.AddEventListener("LoadRanking",Dispose);
            // Init has to fill Cr before InitItem and InitMyCrown read from it.
            Init();

            GComponent one = mainView.GetChild("n31") as GComponent;
            GComponent two = mainView.GetChild("n32") as GComponent;
            GComponent three = mainView.GetChild("n33") as GComponent;
            GComponent four = mainView.GetChild("n34") as GComponent;
            GComponent five = mainView.GetChild("n35") as GComponent;
            GComponent six = mainView.GetChild("n36") as GComponent;
            MyCrownUi = mainView.GetChild("n37") as GComponent;
            // Slots n31 to n36 are matched to the rank arrays by index, so the first slot shows
            // the page's first rank.
            GComp.Add(one);
            GComp.Add(two);
            GComp.Add(three);
            GComp.Add(four);
            GComp.Add(five);
            GComp.Add(six);
            GButton UP = mainView.GetChild("n38") as GButton;
            GButton Down = mainView.GetChild("n39") as GButton;

            UP.onClick.Add(UpClick);
            Down.onClick.Add(DownClick);

            InitItem(GComp, One);
            InitMyCrown();
        }

        void Dispose(object ss)
        {
            Debug.Log("隐藏排行榜");
            dispose();
            EventManager.GetInstance.RemoveEventListener("LoadRanking", Dispose);

        }

        /// <summary>
        /// 初始化自己的皇冠
        /// </summary>
        void InitMyCrown()
        {
            Controller con1 = MyCrownUi.GetController("c1");
            GTextField RankingValue = MyCrownUi.GetChild("n12") as GTextField;
            GTextField CrownNameValue = MyCrownUi.GetChild("n1") as GTextField;
            GTextField CrownValueNum = MyCrownUi.GetChild("n3") as GTextField;

            if (Ranking)
            {
                //大于排行榜标记
                int CrownNum = ((CrownIndex - 1) < 4) ? (CrownIndex - 1) : 3;
                con1.selectedIndex = CrownNum;
                if (CrownNum == 3)
                {
                    RankingValue.text = "第" + CrownIndex + "名";
                }
                List<string> CrownData = GetValue(CrownIndex - 1);
                CrownNameValue.text = CrownData[0];
                CrownValueNum.text = CrownData[1];
                return;
            }
            // A player below every preset entry gets style 4 with their own name and crowns, and
            // no rank.
            con1.selectedIndex = 4;
            CrownNameValue.text = CrownName;
            CrownValueNum.text = Crown.ToString();
        }

        /// <summary>
        /// 初始化显示的皇冠
        /// </summary>
        /// <param name="GComp"></param>
        /// <param name="Ranking"></param>
        void InitItem(List<GComponent> GComp, int[] Ranking)
        {
            for (int i = 0; i < GComp.Count; i++)
            {
                Controller controller = GComp[i].GetController("c1");

                //显示皇冠样式
                int CrownNum = ((Ranking[i] - 1) < 4) ? (Ranking[i] - 1) : 3;
                controller.selectedIndex = CrownNum;

                if (CrownNum == 3)
                {
                    //显示名次
                    (GComp[i].GetChild("n12") as GTextField).text = "第"+ Ranking[i]+"名";
                }

                //显示名字和数量
                GTextField CrownName = GComp[i].GetChild("n1") as GTextField;
                // Ranks are 1-based and Cr is 0-based, hence the minus one.
                List<string> CrownData = GetValue(Ranking[i] - 1);
                CrownName.text = CrownData[0];
                (GComp[i].GetChild("n3") as GTextField).text = CrownData[1];
            }
        }


        /// <summary>
        /// 初始化排行榜数据
        /// </summary>
        private void Init()
        {
            // This becomes 1 once the player is inserted, so each later rank takes the preset
            // entry one place up and the last preset player drops off.
            int CrownRank = 0;                    
            for (int i = 0; i < PianoManager.nameList.Length; i++)
            {

                Dictionary<string, string> Keyvaluepairs = new Dictionary<string, string>();

                // The counts run from high to low, so the first preset count at or below the
                // player's marks the player's place, and a tie puts the player first. With 100
                // crowns, the first match is 96 at index 8, so the player becomes rank 9 and that
                // preset player moves to rank 10.
                if (int.Parse(PianoManager.crownList[i]) <= Crown && !Ranking)
                {
                    Debug.Log(int.Parse(PianoManager.crownList[i]) + "TIHUAN" + i);

                    Keyvaluepairs.Add(CrownName, Crown.ToString());
                    CrownIndex = i+1;
                    Debug.Log(CrownIndex + "+++++++++++++++++++++++++++++");
                    Ranking = true;
                    CrownRank = 1;
                    
                }
                else
                {
                    Keyvaluepairs.Add(PianoManager.nameList[i- CrownRank], PianoManager.crownList[i- CrownRank]);
                }
                // This keeps the list at thirty ranks, the most the five pages show.
                if (Cr.Count < 30)
                {
                    Cr.Add(Keyvaluepairs);
                }
              
            }
           
        }

        /// <summary>
        /// 遍历出数据
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        List<string> GetValue(int num)
        {
            // Each Cr entry holds one pair, so the result is always the name followed by the crown
            // count.
            List<string> StringList = new List<string>();          
            Debug.Log(Cr.Count+"<<<<<"+num);
            foreach(KeyValuePair<string, string>keyValuePairs in Cr[num])
            {
                StringList.Add(keyValuePairs.Key);
                StringList.Add(keyValuePairs.Value);
            }
            
            return StringList;
        }

       int[] GetPass(int num)
        {
            // This stays null for pages outside 1 to 5, which the page buttons never request.
            int[] Passvalue = null;
            if (num == 1)
            {
                Passvalue = One;
            } else if(num == 2)
            {
                Passvalue = Two;
            }
            else if (num == 3)
            {
                Passvalue = Three;
            }
            else if (num == 4)
            {
                Passvalue = Four;
            }
            else if (num == 5)
            {
                Passvalue = Five;
            }
            return Passvalue;
        }

        /// <summary>
        /// Closes the view directly, without the event.
        /// </summary>
        public void destroy()
        {
            dispose();
            EventManager.GetInstance.RemoveEventListener("LoadRanking", Dispose);
            
        }
    }
}
