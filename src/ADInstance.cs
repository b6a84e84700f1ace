/*
 * Holds one shared set of flags, a level number and strings that last across scene loads, because
 * the object lives in a static field rather than on a scene object. The getter creates it on first
 * use, and nothing in this class resets the values.
 */
using UnityEngine;

// 跨场景数据   
public class ADInstance
{
    private static ADInstance _instance=null;

    public bool IsPass_mfzs = false;//免费皮肤

    public bool IsSkin = false;//是否表示皮肤补足量
    public bool IsDouble_fail = false;//二倍领取鸟失败

    //游戏是否胜利
    public bool IsWin = false;  
    public bool IsExit = false;
    public bool IsServ = false;
    public bool Isaccomplish= false;//是否完成 完成签到
    public int Level = 0;//关卡
    public string Customs;//敌人类型
    public bool Piano = false;//是否有引导
    public bool IsScene = false;


    public string HoleTime = ""; //挖洞时间
    public string TimeNum = ""; //时速
    //实例
    public static ADInstance Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ADInstance();
            }
            return _instance;
        }
    }
}
