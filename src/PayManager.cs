/*
 * Holds static game settings and the Android bridge for payments. The first Awake keeps its object
 * across scenes and calls Init, which caches the current Unity activity. getDefaultFeeInfo calls
 * the method of that name on the activity and returns false when none is cached. PayCheckCallBack
 * records a successful payment in PlayerPrefs and rebroadcasts it through EventManager.
 */
using DW;
using UnityEngine;

public class PayManager : MonoBehaviour
{
    private static bool IsExit = false;
    private static PayManager _instance;
    public static int heng = 640;
    public static int shu = 1136;
    public static AssetBundle ab;
    public static bool isQQCMGScene = false;
    /// <summary>
    /// Set by MainSetSceneID when a remote config arrives, which also lets that class stop polling.
    /// </summary>
    public static bool IsDuoMo = false;
    public static PayManager Instance
    {
        get
        {
            if (_instance == null){
                _instance = new PayManager();
            }
            return PayManager._instance;
        }

    }

    void OnDestroy()
    {
        _instance = null;
    }
    private static AndroidJavaClass m_unityPlayer;
    private static AndroidJavaObject m_curActivity;

    public static void Init(){
		m_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		m_curActivity = m_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

	public static string PlaqueAd ;
    // Use this for initialization
	void Awake () {
        Debug.Log("初始化PayManager");
        Debug.Log(System.IO.Path.Combine(Application.dataPath + "/First/Path/To", "Some/File/At/foo.txt") + "<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
        if (!IsExit)
        {
            IsExit = true;
            DontDestroyOnLoad(this.gameObject);
            Init();
        }
	}
	
	public void PayCheckCallBack(string param){
		Debug.Log("ADManager:PayCheckCallBack->" + param);
		// Only this exact string counts as success; any other value is just logged.
		if(param == "1Pay_success"){
            PlayerPrefs.SetInt("IsPay", 1);
            EventManager.GetInstance.DispatchEvent(param);
		}
    }

    public static bool getDefaultFeeInfo() {
        if (m_curActivity != null) {
            return m_curActivity.Call<bool>("getDefaultFeeInfo");
        }
        return false;
    }
}
