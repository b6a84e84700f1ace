/*
 * Holds game-wide state in a lazily created single instance: power-up durations and flags, the
 * coin count, skin names and prices, and the skin state string. Skin states are kept as one
 * '&'-joined string of digits, one per skin, in the same order as SaveName and SaveMoney.
 * GetSaveData loads that string from PlayerPrefs. SetSaveData joins the array and writes it back
 * along with the coin count. SetSaveDataIndex and SetCancelProp rewrite single entries through
 * SetSaveData.
 */
using System.Collections.Generic;

public class SaveDataManager
{
    private static SaveDataManager _instance;
    public static SaveDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SaveDataManager();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 冲刺吸力时间
    /// </summary>
    public float TimeDiamondUIFloat = 20;
    public float TimeSprint = 6;
    /// <summary>
    /// 吸力状态
    /// </summary>
    public bool DiamondUIMagnet;
    /// <summary>
    /// 冲刺状态
    /// </summary>
    public bool DiamoondUISprint;
    /// <summary>
    /// 无敌状态
    /// </summary>
    public bool PlayerInvincible;
    /// <summary>
    /// 皮肤
    /// </summary>
    public string SkinData = "0&0&0&0&0&0&2";
    /// <summary>
    /// 金币数量
    /// </summary>
    public int DiamondNum;
    public bool SaveSkin = true;
    public bool SaveIsSkin;
    public int DialogSkin;
    public int SkinIndex;
    public int SaveSkinIndex;
    /// <summary>
    /// 皮肤名称
    /// </summary>
    public string[] SaveName1 = { "小鸡", "小鹿", "熊猫", "绵羊", "星球机器", "坦克", "默认" };
    public string[] SaveName2 = { "Chick", "Deer", "Panda", "Sheep", "Robot", "Tank", "Ball" };
    /// <summary>
    /// English names when Language is true, Chinese names otherwise.
    /// </summary>
    public string[] SaveName { get { return SetLanguage.Instance.Language ? SaveName2 : SaveName1; } }
    /// <summary>
    /// 皮肤价格
    /// </summary>
    public string[] SaveMoney = { "600", "800", "1000", "700", "1400","1200","免费" };

    /// <summary>
    /// 开关
    /// </summary>
    public int[] Prop = { 0, 3, 1, 5 };


    /// <summary>
    /// 起始关卡
    /// </summary>
    public int Startlevel = 5;
    /// <summary>
    /// 关卡间隔次数
    /// </summary>
    public int IntervalLevel = 4;

    public List<UnityEngine.GameObject> SaveModel = new List<UnityEngine.GameObject>();
    /// <summary>
    /// 获得全部皮肤状态数据
    /// </summary>
    public string[] GetSaveData()
    {
        // When nothing is stored, the field's default is kept, in which the last skin starts in
        // state 2.
        SkinData = UnityEngine.PlayerPrefs.GetString("SaveSkinData", SkinData);
        string[] S = SkinData.Split('&');
        return S;
    }
    /// <summary>
    /// 设置全部皮肤状态数据
    /// </summary>
    public void SetSaveData(string[] SetData)
    {
        string S = "";
        string Add = "&";
        // Puts '&' only between items, so {"1","0","2"} becomes "1&0&2".
        for (int i = 0; i < SetData.Length; i++)
        {
            S += SetData[i];
            if (i < SetData.Length - 1)
            {
                S += Add;
            }
        }
        UnityEngine.Debug.Log(S);
        Instance.SkinData = S;
        UnityEngine.PlayerPrefs.SetString("SaveSkinData", SkinData);
        // Coins are persisted here too, so the coin count reaches storage whenever skin states are
        // saved.
        UnityEngine.PlayerPrefs.SetInt("SaveDiamondNum", Instance.DiamondNum);
    }
    /// <summary>
    /// 设置控制状态
    /// </summary>
    /// <param name="value">选中皮肤状态</param>
    public void SetSaveDataIndex(int value)
    {
        UnityEngine.Debug.Log("当前设置选中状态:" + SaveName[value]);
        // Works on the in-memory string. The chosen skin becomes 4, a previous 4 drops to 3 and a
        // 2 drops to 1, so "1&2&0&3" with value 3 becomes "1&1&0&4".
        string[] S = SkinData.Split('&');
        for (int i = 0; i < S.Length; i++)
        {
            if (i == value)
            {
                S[i] = "4";
            }
            else if (S[i] == "4")
            {
                S[i] = "3";
            }
            else if (S[i] == "2")
            {
                S[i] = "1";
            }
        }
        SetSaveData(S);
    }
    /// <summary>
    /// 取消道具
    /// </summary>
    public void SetCancelProp(int value)
    {
        UnityEngine.Debug.Log("当前取消:" + value + "<试用");
        // Values of 100 or more leave the states unchanged.
        if (value >= 100)
        {
            return;
        }
        else
        {
            string[] S = SkinData.Split('&');
            for (int i = 0; i < S.Length; i++)
            {
                if (i == value)
                {
                    // Only a skin in state 4 goes back to 0. The last entry, the default skin, is
                    // set to 2 unless it is the one cancelled, so "0&0&0&4&0&0&1" with value 3
                    // becomes "0&0&0&0&0&0&2".
                    if(S[value] == "4")
                    {
                        S[value] = "0";
                    }
                }
                else if (i == S.Length - 1)
                {
                    S[i] = "2";
                }
            }
            SetSaveData(S);
        }
    }
}
