using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using FairyGUI;
using DG.Tweening;
/// <summary>
/// 游戏UI管理
/// </summary>

public class UIManager_QQCMG : MonoBehaviour
{
    public static bool beginGame = false;
    public static List<string> adArr = new List<string>();
    public GameObject Effect;
    public Material splashmat;
    private MainUI_QQCMG mainUI;
    private FailUI_QQCMG failUI;
    private GameUI_QQCMG gameUI;
    private WinUI_QQCMG winUI;
    private PauseUI_QQCMG pauseUI;
    private LoadingUI_QQCMG loadingUI;
    private RebirthUI_QQCMG rebirthUI;
    private GiftUI_QQCMG giftUI;
    private SkinUI_QQCMG skinUI;
    private GuideUI_QQCMG guideUI;
    private bool hasDestroy;

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);//界面管理跨关卡场景保留，onBackMenu时销毁
        GRoot.inst.SetContentScaleFactor(640, 1136, UIContentScaler.ScreenMatchMode.MatchHeight);
        Debug.Log("UIManager_QQCMGAddEventListener");
        EventManager.GetInstance.AddEventListener("GameBegin_QQCMG", showFightUI);
        EventManager.GetInstance.AddEventListener("ShowReLive_QQCMG", ShowReLive);
        EventManager.GetInstance.AddEventListener("ShowFail_QQCMG", ShowFail);
        EventManager.GetInstance.AddEventListener("ShowMain_QQCMG", ShowMain);
        EventManager.GetInstance.AddEventListener("ShowSuccess_QQCMG", showSuccess);
        EventManager.GetInstance.AddEventListener("onReLive_QQCMG", onReLive);
        EventManager.GetInstance.AddEventListener("NextLevel_QQCMG", NextLevel);
        EventManager.GetInstance.AddEventListener("onReplay_QQCMG", onReplay);
        EventManager.GetInstance.AddEventListener("OnBackMenu_QQCMG", onBackMenu);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.AddEventListener("GameUI_QQCMG", showGameUI);
        EventManager.GetInstance.AddEventListener("WinUI_QQCMG", showWinUI);
        StartCoroutine(ShowLoading());
    }
    private IEnumerator ShowLoading()
    {
        loadingUI = new LoadingUI_QQCMG();

        yield return new WaitForSeconds(0.8f);
        loadingUI.dispose();

        ShowMain(null);

    }

    private void BackMenu(object _data)
    {
        ADManager.Dispose();
        AndroidManager.FinishLevel("qqcmg", "");
        ADManager.Instance.CloseAd("banner");
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);

        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
    }

    private void onBackMenu(object _data)
    {
        Debug.Log("RemoveEventListenerQQCMG");
        EventManager.GetInstance.RemoveEventListener("GameBegin_QQCMG", showFightUI);
        EventManager.GetInstance.RemoveEventListener("ShowReLive_QQCMG", ShowReLive);
        EventManager.GetInstance.RemoveEventListener("ShowFail_QQCMG", ShowFail);
        EventManager.GetInstance.RemoveEventListener("ShowMain_QQCMG", ShowMain);
        EventManager.GetInstance.RemoveEventListener("ShowSuccess_QQCMG", showSuccess);
        EventManager.GetInstance.RemoveEventListener("onReLive_QQCMG", onReLive);
        EventManager.GetInstance.RemoveEventListener("NextLevel_QQCMG", NextLevel);
        EventManager.GetInstance.RemoveEventListener("onReplay_QQCMG", onReplay);
        EventManager.GetInstance.RemoveEventListener("OnBackMenu_QQCMG", onBackMenu);
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.RemoveEventListener("GameUI_QQCMG", showGameUI);
        EventManager.GetInstance.RemoveEventListener("WinUI_QQCMG", showWinUI);
        hasDestroy = true;
        disposeAll();

        Destroy(gameObject);

    }

    private void addFHVideo(object _data)
    {
        adArr.Add("level_fail_mfzs");
    }

    private void ShowMain(object _data)
    {
        Debug.Log("ShowMainShowMain");
        disposeAll();
        mainUI = new MainUI_QQCMG();
    }

    private void showSuccess(object _data)
    {
        disposeAll();
    }

    private void ShowFail(object _data)
    {
        disposeAll();
        failUI = new FailUI_QQCMG();
    }

    private void ShowReLive(object _data)
    {
        disposeAll();
    }

    private void showFightUI(object _data)
    {
        disposeAll();

        if (hasDestroy)
        {
            return;
        }
    }

    private void onReLive(object _data)
    {
        disposeAll();
    }

    public GameUI_QQCMG GetGameUI()
    {
        return gameUI;
    }

    /// <summary>
    /// 显示主界面
    /// </summary>
    /// <param name="_data"></param>
    public void showMainUI(object _data)
    {
        Debug.Log("33333333333333333333333333333333333");
        FindObjectOfType<GameManager_QQCMG>().CancelAllInvoke();
        disposeAll();
        mainUI = new MainUI_QQCMG();
    }

    /// <summary>
    /// 显示游戏界面
    /// </summary>
    /// <param name="_data"></param>
    public void showGameUI(object _data)
    {
        disposeAll();
        gameUI = new GameUI_QQCMG();
    }

    /// <summary>
    /// 显示成功界面
    /// </summary>
    /// <param name="_data">_data表示nextLevel是否和currentLevel相同 0不同显示成功界面 1补回直接进入下一关</param>
    public void showWinUI(object _data)
    {
        disposeAll();
        winUI = new WinUI_QQCMG();
        winUI.mainView.GetController("c1").selectedIndex = (int)_data;
        if ((int)_data == 0)
        {
            GameManager_QQCMG.GameState = 0;
            ADManager.Instance.TJCustomEvent("qqcmg" + PlayerPrefs.GetInt("LevelQQCMG"), "success");
        }
        else
        {
            GameManager_QQCMG.GameState = 1;
            ADManager.Instance.TJCustomEvent("qqcmg" + PlayerPrefs.GetInt("LevelQQCMG"), "fail");
        }

    }

    public void showPauseUI(object _data)
    {
        disposeAll();
        pauseUI = new PauseUI_QQCMG();
    }

    /// <summary>
    /// 显示复活界面
    /// </summary>
    /// <param name="_data"></param>
    public void showRebirthUI(object _data)
    {
        disposeAll();
        rebirthUI = new RebirthUI_QQCMG();
    }

    public void ShowZhuanPanUI()
    {
        disposeAll();
        giftUI = new GiftUI_QQCMG();
    }

    public void ShowSkinUI()
    {
        disposeAll();
        skinUI = new SkinUI_QQCMG();
    }

    public void ShowGuideUI()
    {
        disposeAll();
        guideUI = new GuideUI_QQCMG();
    }

    public SkinUI_QQCMG GetSkinUI()
    {
        return skinUI;
    }

    private void NextLevel(object _data)
    {
        disposeAll();
        int level = PlayerPrefs.GetInt("LevelQQCMG", 1);
        beginGame = true;
        SceneManager.LoadScene("Game/SaveBall/Scenes/" + "Level" + level);
    }

    private void onReplay(object _data)
    {
        disposeAll();
        beginGame = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }

    /// <summary>
    /// 销毁所有界面
    /// </summary>
    public void disposeAll()
    {
        if (mainUI != null)
        {
            mainUI.dispose();
        }

        if (gameUI != null)
        {
            gameUI.dispose();
        }

        if (pauseUI != null)
        {
            pauseUI.dispose();
        }

        if (rebirthUI != null)
        {
            rebirthUI.dispose();
        }

        if (winUI != null)
        {
            winUI.dispose();
        }

        if (giftUI != null)
        {
            giftUI.dispose();
        }

        if (skinUI != null)
        {
            skinUI.dispose();
        }

        if (guideUI != null)
        {
            guideUI.dispose();
        }

        if (failUI != null)
        {
            failUI.dispose();
        }

        EventManager.GetInstance.RemoveAllEvent();

    }

    // Update is called once per frame
    void Update()
    {
#if !UNITY_EDITOR && UNITY_ANDROID
        judgeExit();
#endif
    }

    void judgeExit()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (AndroidManager.IsSupportExit())
            {
                Debug.Log("Android Exit...");
                AndroidManager.OpenExitGame();
            }
            else
            {
                Debug.Log("打开退出界面");

                new ExitGameUI_QQCMG();
            }
            ADManager.Instance.OpenAd("exit_game");
        }
    }
}
