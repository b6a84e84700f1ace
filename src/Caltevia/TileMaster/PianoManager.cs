/*
 * Holds shared state for the ranking screens. A lazily created single instance carries the
 * player's chosen name, and two static parallel arrays hold thirty preset players and their crown
 * counts.
 */
using UnityEngine;

namespace Caltevia.TileMaster
{
    public class PianoManager
    {
        static PianoManager _instance;

        public bool IsStartGame;
        public string Name;
        string[] Index;

        public static PianoManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PianoManager();
                }
                return _instance;
            }
        }
        /// <summary>
        /// This stays empty until a name is read from saved prefs or entered, and RankingStart
        /// treats empty as no name yet.
        /// </summary>
        public string CrownName = "";
        /// <summary>
        /// Entry i here pairs with entry i of crownList, so both arrays must keep the same length.
        /// </summary>
        public static string[] nameList = {
             "十号信封",
                    "愛野少女",
                       "长裙女子",
                        "吃可爱长大的" ,
                        "恬淡春风",
                        "旧时猫巷",
                        "糜鹿森林",
                        "桐夏花°\uE32E",
                        "一纸枯凉",
                        "千秋香骨冷",
                        "潇湘夜雨",
                        "橘色半夏",
                        "白衣染霜华",
                        "浮生未央",
                        "二货你真萌",
                        "恋梦红尘",
                        "南笙",
                        "雨末春晓",
                        "曼珠沙华",
                        "相逢在雨中",
                        "醉卧伊人膝",
                        "北悸安凉",
                        "沾染世俗气",
                        "静以修身",
                        "犀利",
                        "秋水伊人",
                        "一季烟雨凉",
                        "猫街少女梦",
                        "初夏的樱花",
                        "高山流水"
                     };





        /// <summary>
        /// The counts are strings parsed with int.Parse and kept in descending order, which
        /// LoadRanking.Init relies on to find the player's place.
        /// </summary>
        public static string[] crownList = { "201", "189", "188", "164", "155", "147", "130", "110", "96", "90", "84", "83", "77", "71", "69", "62", "60", "56", "55", "48", "43", "37", "33", "29", "26", "23", "23", "18", "15","10" };
    }
}
