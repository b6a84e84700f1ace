/*
 * Bridges Unity game code and the native ad, analytics and feedback SDKs. AdButtonManager passes
 * ad results on to the ResultUI and TitleUI singletons. ADManager is a persistent scene object
 * that sends requests to AndroidManager or IOSManager depending on the running platform, and its
 * public callback methods take event names as strings. Those names are dispatched again through
 * EventManager, where AddEventListener has registered handlers under names like
 * '<ad>_video_success' or '<ad>_ready_fail'. Sound is muted or unmuted around these requests and
 * callbacks by toggling the AudioSources found in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 与广告系统交互的组件
/// </summary>
public class AdButtonManager : MonoBehaviour
{
    static AdButtonManager _instance;
    public static AdButtonManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdButtonManager();
            }
            return _instance;
        }
    }

    public bool level_fail;

    public void level_failOw()
    {
    }

    /// <summary>
    /// The methods from here down only pass calls on to the ResultUI or TitleUI instance reached
    /// through HyperCasual.SingletonMonoBehaviour, so those UI objects must exist when the methods
    /// are called. This class keeps no state for them.
    /// </summary>
    public void Doublegoldcoins()
    {
     HyperCasual.SingletonMonoBehaviour<ResultUI>.Instance.Doublegoldcoins();
    }
    public void Fivegoldcoins()
    {
        HyperCasual.SingletonMonoBehaviour<ResultUI>.Instance.Fivegoldcoins();
    }

    public void IsDoublegoldcoins()
    {
        HyperCasual.SingletonMonoBehaviour<ResultUI>.Instance.SetGold();
    }

    public void IsFuHuo()
    {
        HyperCasual.SingletonMonoBehaviour<TitleUI>.Instance.isAdReady();
    }

    public void FuHuoChenggong() 
    {
        HyperCasual.SingletonMonoBehaviour<TitleUI>.Instance.OpenVideo();
    }

    public void setGiftButton(bool value) 
    {
        HyperCasual.SingletonMonoBehaviour<ResultUI>.Instance.SetGiftButton(value);
    }
}


public class ADManager : MonoBehaviour
{

    //是否重复
    static bool isExist;

    /// <summary>
    /// Awake sets this to the surviving object. The isExist flag above decides which object
    /// survives, and it stays true after that object is destroyed, so only Dispose lets a later
    /// ADManager take over.
    /// </summary>
    static ADManager _instance;
    public static ADManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ADManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Clears the static reference only when the registered instance itself is destroyed.
    /// Destroying a rejected duplicate leaves the live instance in place.
    /// </summary>
    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
    /// <summary>
    /// The first ADManager to wake keeps its GameObject across scene loads and becomes the
    /// instance. Any later one, such as a copy placed in a reloaded scene, destroys its own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (!isExist)
        {
            DontDestroyOnLoad(this.gameObject);
            isExist = true;
            _instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    /// <summary>
    /// Resets the static state so the next ADManager to run Awake becomes the instance. It does not
    /// destroy the current object.
    /// </summary>
    public static void Dispose()
    {
        isExist = false;
        _instance = null;
    }
    // Use this for initialization
    void Start()
    {
        // AndroidManager calls do nothing until Init has stored the current activity, so Android
        // requests made before this Start runs are dropped.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.Init();
        }
    }
    public void SoundMute()
    {
        // FindObjectsOfType returns only active AudioSources in loaded scenes, so sources enabled
        // or created later are not muted.
        AudioSource[] auArr = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource au in auArr)
        {
            au.mute = true;
        }
        Debug.Log("ADManager:sound->mute"+ auArr.Length);
    }

    public void SoundOpen()
    {
        AudioSource[] auArr = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        // Unlike SoundMute, an empty result skips the log line.
        if (auArr.Length > 0)
        {
            foreach (AudioSource au in auArr)
            {
                au.mute = false;
            }
            Debug.Log("ADManager:sound->open" + auArr.Length);
        }
    }

    public void AdCheckCallBack(string param)
    {
        // The string is dispatched unchanged, so only listeners registered under exactly that
        // name, as built by AddEventListener with EventType.Ready, are called.
        EventManager.GetInstance.DispatchEvent(param,null);
        Debug.Log("ADManager:AdCheckCallBack->" + param);
    }

    public void VideoCallBack(string param)
    {
        // Listeners run before the sound state changes.
        EventManager.GetInstance.DispatchEvent(param, null);
        Debug.Log("ADManager:VideoCallBack->" + param);

        // Only the seven '<ad>_video_success' names for game_fail, exit_game, level_fail,
        // game_win, level_win, game_in and game_out mute the audio. Any other string, including
        // each '_video_fail' name, unmutes it.
        if (param == "game_fail_video_success")
        {
            SoundMute();
        }
        else if (param == "exit_game_video_success")
        {
            SoundMute();
        }
        else if (param == "level_fail_video_success")
        {
            SoundMute();
        }
        else if (param == "game_win_video_success")
        {
            SoundMute();
        }
        else if (param == "level_win_video_success")
        {
            SoundMute();
        }
        else if (param == "game_in_video_success")
        {
            SoundMute();
        }
        else if (param == "game_out_video_success")
        {
            SoundMute();
        }
        else
        {
            SoundOpen();
        }
    }

    static bool IsTimeVideo;
    void SetTimeVideo()
    {
        //计时完成
        IsTimeVideo = false;
        Debug.Log("广告限制倒计时完毕" + IsTimeVideo.ToString());
    }

    /// <summary>
    /// Reloaded from the PlayerPrefs key 'IsPay' on each OpenAd call. A value of 1 suppresses the
    /// placements in strList, while any other value, or a missing key (default 0), lets them open.
    /// </summary>
    int IsPay;
    public void OpenAd(string adName)
    {
        Debug.Log("打开广告unity入口" + adName);
        // The same eight placements are the ones skipped for paying players and the ones that open
        // without muting sound.
        List<string> strList = new List<string>();
        strList.Add("banner");
        strList.Add("game_fail");
        strList.Add("exit_game");
        strList.Add("level_fail");
        strList.Add("game_win");
        strList.Add("level_win");
        strList.Add("game_in");
        strList.Add("game_out");

        IsPay = PlayerPrefs.GetInt("IsPay", 0);
        if (IsPay == 1)
        {
       
            // Example: with IsPay 1, 'banner' matches the first entry and returns before any
            // native call. A name not in the list still goes to the platform SDK.
            for (int i = 0; i < strList.Count; i++)
            {
                if (strList[i] == adName)
                {
                    
                    Debug.Log("已付费，不谈广告");
                    return;
                }
            }
        }

        // Only Android and iOS builds reach an SDK. In the editor or on other platforms the
        // request is only logged.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenAd(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.OpenAd(adName);
        }

        Debug.Log("ADManager:OpenAd->adName is " + adName);

       
        // Sound is muted only for names outside the list. 'game_fail' returns at the second entry,
        // while a name such as 'reward' reaches the last index without a match and triggers
        // SoundMute. Muting happens after the SDK call.
        for (int i = 0; i < strList.Count; i++)
        {
            if (strList[i] == adName)
            {
                return;
            }
            if (i == strList.Count - 1)
            {

                SoundMute();
                Debug.Log("关闭声音" + adName);
            }
        }

  
    }
    //由C#原生接口调用,游戏中关闭广告(当游戏中的特殊需求关闭某个广告才需要此接口,比如:“不玩了”,当游戏结束时关闭)
    public void CloseAd(string adName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.CloseAd(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.CloseAd(adName);
        }

        Debug.Log("ADManager:CloseAd->adName is " + adName);
    }

    //由C#原生接口调用,获取视频是否可观看准备(由于激励视频更新机制,游戏中特殊需求保证观看视频不会失败时需要提前主动检验)
    public void IsAdReady(string adName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.IsAdReady(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.IsAdReady(adName);
        }

        Debug.Log("ADManager:IsAdReady->adName is " + adName);
    }


    public bool Language = true;//true中文,false英文

    public void ShockPhone()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.ShockPhone();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.ShockPhone();
        }
    }

    public void TJCustomEvent(string eventId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.TJCustomEvent(eventId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJCustomEvent(eventId);
        }
    }

    public void TJCustomEvent(string eventId, string label)
    {
        Debug.Log("打点" + eventId + "<<<<<<<<" + label);
        // Android uses an overload of the same name for the labelled form, while iOS has a
        // separate TJCustomEvent2.
        if (Application.platform == RuntimePlatform.Android)
        {
           
            AndroidManager.TJCustomEvent(eventId, label);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJCustomEvent2(eventId, label);
        }
    }

    //打开反馈
    public void OpenFeedback()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenFeedback();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.OpenFeedback();
        }
    }

    //监听ready/video
    public void AddEventListener(EventArg.EventType eventType, string videoName, Event_CallBack successCallBack, Event_CallBack failCallBack)
    {
        string eventSuccessName, eventFailName;

        // Example: Video with 'game_fail' gives 'game_fail_video_success' and
        // 'game_fail_video_fail', the same strings VideoCallBack receives and dispatches.
        if (eventType == EventArg.EventType.Video)
        {
            eventSuccessName = string.Format("{0}_video_success", videoName);//这里加视频后缀
            eventFailName = string.Format("{0}_video_fail", videoName);//失败后缀
        }
        else if (eventType == EventArg.EventType.Ready)
        {
            eventSuccessName = string.Format("{0}_ready_success", videoName);//这里加视频后缀
            eventFailName = string.Format("{0}_ready_fail", videoName);//失败后缀
        }
        else
        {

            // EventType.None builds no names, so nothing is registered.
            eventSuccessName = null;
            eventFailName = null;
            Debug.Log("ADManager:AddEventListener->eventName is null.");
        }
        if (eventSuccessName != null && eventFailName != null)
        {
            // EventManager stores both delegates and keeps a repeated registration of the same
            // delegate under the same name from being added twice.
            EventManager.GetInstance.AddEventListener(eventFailName, failCallBack);
            EventManager.GetInstance.AddEventListener(eventSuccessName, successCallBack);
        }
    }

    //注销ready/video
    public void RemoveEventListener(EventArg.EventType eventType, string videoName, Event_CallBack successCallBack, Event_CallBack failCallBack)
    {
        string eventSuccessName, eventFailName;

        // Must build the same names as AddEventListener so the delegates come off the entries they
        // were added to.
        if (eventType == EventArg.EventType.Video)
        {
            eventSuccessName = string.Format("{0}_video_success", videoName);//这里加视频后缀
            eventFailName = string.Format("{0}_video_fail", videoName);//失败后缀
        }
        else if (eventType == EventArg.EventType.Ready)
        {
            eventSuccessName = string.Format("{0}_ready_success", videoName);//这里加视频后缀
            eventFailName = string.Format("{0}_ready_fail", videoName);//失败后缀
        }
        else//如果程序员没有加，就打印点东西
        {
            eventSuccessName = null;
            eventFailName = null;
            Debug.Log("ADManager:RemoveEventListener->eventName is null.");
        }
        if (eventSuccessName != null && eventFailName != null)
        {
            EventManager.GetInstance.RemoveEventListener(eventFailName, failCallBack);
            EventManager.GetInstance.RemoveEventListener(eventSuccessName, successCallBack);
        }
    }

    /**
    * @param {string} name 唯一标示，用来确定区分不同的原生广告
    * @param {number} width 原生广告的宽
    * @param {number} height 原生广告的高
    * @param {number} x 原生广告的在整个手机屏幕的x坐标
    * @param {number} y 原生广告的在整个手机屏幕的Y坐标
    */
    public void NativeADAdapter(string name, int width, int height, int x, int y, int WINSIZE_Width, int WINSIZE_Height)
    {
        // Scales a rectangle given in a design resolution of WINSIZE_Width by WINSIZE_Height to
        // screen pixels, multiplying before dividing to keep integer precision. Example: width 300
        // with WINSIZE_Width 720 on a 1080-pixel-wide screen gives 300*1080/720 = 450. Results
        // truncate toward zero, and a zero design size throws DivideByZeroException.
        int SIZE_WIDTH = (width * Screen.width) / WINSIZE_Width;
        int SIZE_HEIGHT = (height * Screen.height) / WINSIZE_Height;

        int FIXED_X = (x * Screen.width) / WINSIZE_Width;
        int FIXED_Y = (int)(((y * Screen.height) / WINSIZE_Height));

        Instance.OpenAdYuanSheng(name, SIZE_WIDTH, SIZE_HEIGHT, FIXED_X, FIXED_Y);
    }
    //原生广告版
    public void OpenAdYuanSheng(string adName, int width, int height, int x, int y)
    {
        // Only the Android SDK receives native ad rectangles. On other platforms only the log line
        // runs.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenAdYuanSheng(adName, width, height, x, y);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }

        Debug.Log("ADManager:OpenAd->adName is " + adName);
    }
}
