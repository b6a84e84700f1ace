/*
 * Static wrappers that call methods on the current Android activity through Unity's JNI bridge,
 * passing requests for ads, payments, analytics, icons and level tracking to Java by method name.
 * Init must run first, as ADManager.Start does on Android: it stores the UnityPlayer class and its
 * currentActivity. Each wrapper that reaches the activity checks that reference for null, so calls
 * made before Init or on other platforms do nothing and return fixed defaults. A few methods
 * branch to IOSManager on iPhone builds, and TJCustomEvent3 turns a C# dictionary into a
 * java.util.HashMap through raw JNI calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// Android(Java)->Unity的调用接口定义
/// </summary>
public class AndroidManager : MonoBehaviour
{

    private static AndroidJavaClass m_unityPlayer;//unity本地playser类
    private static AndroidJavaObject m_curActivity;//当前Activity类


    public static void Init()
    {
        m_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // currentActivity is a static field of UnityPlayer. If it is null, later calls stay
        // no-ops.
        m_curActivity = m_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public static void IsAdReady(string nameAd)
    {
        if (m_curActivity != null)
        {
            // Call resolves the Java method by name and argument types at run time, so the
            // activity must declare a matching isAdReady(String). The same holds for each wrapper
            // below.
            m_curActivity.Call("isAdReady", nameAd);
        }
    }

    public static void OpenAd(string nameAd)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openAd", nameAd);
        }
    }

    //关闭广告
    public static void CloseAd(string nameAd)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("closeAd", nameAd);
        }
    }

    public static void UseCDKey(string dhm)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("useCDKey", dhm);
        }
    }

    /// <summary>
    /// Returns 0 when there is no activity, so 0 is also the answer off Android.
    /// </summary>
    public static int GetGiftCtrlFlagUse(int giftId)
    {
        if (m_curActivity != null)
        {
            return m_curActivity.Call<int>("getGiftCtrlFlagUse",giftId);
        }
        return 0;
    }

    public static void OpenExitGame()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openExitGame");//退出弹窗
        }
    }

    /// <summary>
    /// Returns the activity's answer only on Android with an activity. In every other case,
    /// including on iOS after IOSManager.getProjectid is called, it returns the fixed fallback
    /// text.
    /// </summary>
    public static string GetObjId()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity != null)
            {
                return m_curActivity.Call<string>("GetObjId");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("获取ios项目id");
            IOSManager.getProjectid();
        }
        return "获取为空项目id";
    }

    /// <summary>
    /// Returns the activity's string on Android, '8' on iOS, and '1' otherwise, including on
    /// Android before Init.
    /// </summary>
    public static string GetSceneIndex()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity != null)
            {
                return m_curActivity.Call<string>("SceneIndex");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "8";
        }
        return "1";
    }


    public static bool IsSupportExit()
    {
        if (m_curActivity != null)
        {
            return m_curActivity.Call<bool>("isSupportExit");//退出弹窗
        }
        return false;
    }


    public static void OpenActivityPage()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openActivity");
        }
    }

    public static void OpenActivityNotice()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openActivityNotice");
        }
    }

    public static void OpenRank()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openRank");
        }
    }

    public static void OpenUserAgreement()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openUserAgreement");
        }
    }

    /// <summary>
    /// The three OrderPay overloads map to Java orderPay overloads chosen by argument count and
    /// types: (int), (int, String) and (int, int, String).
    /// </summary>
    public static void OrderPay(int payId)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("orderPay", payId);
        }
    }

    public static void OrderPay(int payId, string userData)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("orderPay", payId, userData);
        }
    }
    public static void OrderPay(int payId, int price, string userData)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("orderPay", payId, price, userData);
        }
    }

    public static bool IsMoreGameBtn()
    {
        if (m_curActivity != null)
        {
            return m_curActivity.Call<bool>("isMoreGameBtn");
        }
        return false;
    }

    public static void OpenMoreGame()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openMoreGame");
        }
    }
    public static void TJCustomEvent(string eventId)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("TJCustomEvent", eventId);
        }
    }

    public static void TJCustomEvent(string eventId, string label)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("TJCustomEvent", eventId,label);
        }
    }

    public static void ShockPhone()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("ShockPhone");
        }
    }
    public static void OnIconClicked(int id)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("OnIconClicked",id);
        }
    }

    /// <summary>
    /// Without an activity this returns the placeholder text rather than null.
    /// </summary>
    public static string GetIconURL(int id)
    {
        string iconUrl = "the iconURL is null...";
        if (m_curActivity != null)
        {
            iconUrl = m_curActivity.Call<string>("GetIconURL",id);
        }

        return iconUrl;
    }
    /// <summary>
    /// Returns 0 without an activity, so loops over the icons run zero times.
    /// </summary>
    public static int GetIconCount()
    {
        int iconCount = 0;
        if (m_curActivity != null)
        {
            iconCount = m_curActivity.Call<int>("GetIconCount");
        }
        return iconCount;
    }
    public static void ApplicationExit()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("ApplicationExit");
        }
    }
    /// <summary>
    /// Android reports to the activity's startLevel, and iOS uses IOSManager.TJStartLevel. The log
    /// runs on every platform.
    /// </summary>
    public static void StartLevel(string level)
    {
        Debug.Log("AndroidManager++_+++开始游戏" + level);
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity != null)
            {
                m_curActivity.Call("startLevel", level);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJStartLevel(level);
        }
    }

    /// <summary>
    /// The score reaches only the Android side. IOSManager.TJFinishLevel gets just the level.
    /// </summary>
    public static void FinishLevel(string level, string score)
    {
        Debug.Log("AndroidManager++_+++结束游戏:" + level);
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity != null)
            {
                m_curActivity.Call("finishLevel", level, score);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJFinishLevel(level);
        }
    }

    public static void FailLevel(string level, string score)
    {
        // There is no platform check here; the null guard alone limits this to Android after Init.
        if (m_curActivity != null)
        {
            m_curActivity.Call("failLevel", level, score);
        }
    }

    public static void FinishName(string name) 
    {
        Debug.Log("退出到合集主页");
        // Android calls finishName, and iOS passes the name to IOSManager.SetGameName.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity != null)
            {
                m_curActivity.Call("finishName", name);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.SetGameName(name);
        }
    }

    /// <summary>
    /// 自定义统计 属性
    /// </summary>
    public void TJCustomEvent3(string eventId, Dictionary<string, string> attributes)
    {
        // Unlike most wrappers here this is an instance method, so it needs an AndroidManager
        // object. Only Android sends the attributes.
        Debug.Log("自定义统计时间");

        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity != null)
            {
                // The C# Dictionary is copied into a java.util.HashMap for the Java call.
                using (AndroidJavaObject map = ToJavaHashMap(attributes))
                {
                    m_curActivity.Call("TJCustomEvent", eventId, map);
                }
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    private static AndroidJavaObject ToJavaHashMap(Dictionary<string, string> attributes)
    {
        // The caller owns the returned map and must dispose it, as TJCustomEvent3 does with using.
        // A null dictionary yields an empty HashMap.
        AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
        if (attributes == null) return map;
        // The put method ID is looked up once per map through its JNI signature (Object, Object)
        // returning Object, then reused for each entry.
        System.IntPtr putId = AndroidJNIHelper.GetMethodID(map.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
        foreach (KeyValuePair<string, string> kv in attributes)
        {
            // Each key and value is wrapped as a java.lang.String and disposed after its put. A
            // null value becomes an empty string.
            using (AndroidJavaObject k = new AndroidJavaObject("java.lang.String", kv.Key))
            using (AndroidJavaObject v = new AndroidJavaObject("java.lang.String", kv.Value ?? ""))
            {
                // put returns the key's previous value as a JNI local reference. Deleting it keeps
                // the local reference table from growing with the entry count. Example:
                // {'level':'3'} yields a one-entry map, and put returns IntPtr.Zero.
                System.IntPtr old = AndroidJNI.CallObjectMethod(map.GetRawObject(), putId, AndroidJNIHelper.CreateJNIArgArray(new object[] { k, v }));
                if (old != System.IntPtr.Zero) AndroidJNI.DeleteLocalRef(old);
            }
        }
        return map;
    }

    /// <summary>
    /// 自定义统计
    /// </summary>
    public void TJCustomEvent2(string eventId,string label)
    {
        Debug.Log("自定义统计时间");

        // Reaches only IOSManager. On Android this method only logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJCustomEvent2(eventId, label);
        }
        Debug.Log("TJManager:" + eventId + "<-TJCustomEvent2->" + label);
    }

    public static void OpenFeedback()
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("OpenFeedback");
        }
    }



    //原生广告版
    public static void OpenAdYuanSheng(string nameAd, int width, int height, int x, int y)
    {
        if (m_curActivity != null)
        {
            m_curActivity.Call("openAdYuanSheng", nameAd, width, height, x, y);
        }
    }

    public static bool isAdBeOpenInLevel(string nameAd, int level)
    {
        // Stays false without an activity.
        bool isSecond=false;
        if (m_curActivity != null)
        {
            isSecond = m_curActivity.Call<bool>("isAdBeOpenInLevel", nameAd, level);
        }
        return isSecond;
    }
}
