/*
 * Sets FairyGUI to a 640x1136 design size, loads the saved level scene and connects named
 * EventManager events to handlers for screen changes and ad readiness. Each screen change first
 * calls disposeAll on every screen still referenced, then builds only the screen it needs. Ad
 * readiness answers arrive as events and set static flags that other code can read without an
 * instance. The back-to-menu path unsubscribes the screen events, sets hasDestroy and destroys
 * this object.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// UI管理
/// </summary>
public class UIManager : MonoBehaviour
{
    MainUI mainUI;
    FightUI fightUI;
    SuccessUI successUI;
    FailUI failUI;
    ReliveUI reliveUI;
    /// <summary>
    /// Set true only by NextLevel and onReplay before their scene loads; nothing in this class ever
    /// sets it back to false.
    /// </summary>
    public static bool beginGame = false;

    ExitUI exitUI;
    public static bool adArr = false;
    private void Start()
    {
        // MatchHeight scales content by screen height over 1136, so a 1920-pixel-tall screen
        // scales by about 1.69 whatever its width.
        GRoot.inst.SetContentScaleFactor(640, 1136, UIContentScaler.ScreenMatchMode.MatchHeight);
        mainUI = new MainUI();

        // With no saved value this loads "Level1"; a saved 3 loads "Level3", which must be a scene
        // in the build settings.
        var level = PlayerPrefs.GetInt("Level", 1);
        SceneManager.LoadScene("Level" + level);
        // The readiness listeners are added before the IsAdReady queries below, so an answer
        // raised during a query still reaches a handler.
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_success", addFHVideo);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_fail", level_fail_mfzs_ready_fail);
        EventManager.GetInstance.AddEventListener("skin_ready_success", skin_ready_success);
        EventManager.GetInstance.AddEventListener("skin_ready_fail", skin_ready_fail);
        EventManager.GetInstance.AddEventListener("dj_mfzs_ready_success", dj_mfzs_ready_success);
        EventManager.GetInstance.AddEventListener("dj_mfzs_ready_fail", dj_mfzs_ready_fail);
        
        ADManager.Instance.IsAdReady("level_fail_mfzs");
        ADManager.Instance.IsAdReady("skin");
        ADManager.Instance.IsAdReady("dj_mfzs");
        ADManager.Instance.OpenAd("banner");
        
        exitUI = new ExitUI();
        exitUI.SetActive(false);
        EventManager.GetInstance.AddEventListener("GameBegin", showFightUI);
        EventManager.GetInstance.AddEventListener("ShowReLive", ShowReLive);
        EventManager.GetInstance.AddEventListener("ShowFail", ShowFail);
        EventManager.GetInstance.AddEventListener("ShowMain", ShowMain);
        EventManager.GetInstance.AddEventListener("ShowSuccess", showSuccess);
        EventManager.GetInstance.AddEventListener("onReLive", onReLive);
        EventManager.GetInstance.AddEventListener("NextLevel", NextLevel);
        EventManager.GetInstance.AddEventListener("onReplay", onReplay);
        EventManager.GetInstance.AddEventListener("OnBackMenu", onBackMenu);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    /// <summary>
    /// Set only by onBackMenu; it stops showFightUI from building a new fight screen after the
    /// manager has been torn down.
    /// </summary>
    bool hasDestroy;

    void onBackMenu(object _data)
    {
        EventManager.GetInstance.RemoveEventListener("GameBegin", showFightUI);
        EventManager.GetInstance.RemoveEventListener("ShowReLive", ShowReLive);
        EventManager.GetInstance.RemoveEventListener("ShowFail", ShowFail);
        EventManager.GetInstance.RemoveEventListener("ShowMain", ShowMain);
        EventManager.GetInstance.RemoveEventListener("ShowSuccess", showSuccess);
        EventManager.GetInstance.RemoveEventListener("onReLive", onReLive);
        EventManager.GetInstance.RemoveEventListener("NextLevel", NextLevel);
        EventManager.GetInstance.RemoveEventListener("onReplay", onReplay);
        EventManager.GetInstance.RemoveEventListener("OnBackMenu", onBackMenu);
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_ready_success", addFHVideo);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_ready_fail", level_fail_mfzs_ready_fail);
        EventManager.GetInstance.RemoveEventListener("skin_ready_success", skin_ready_success);
        EventManager.GetInstance.RemoveEventListener("skin_ready_fail", skin_ready_fail);
        EventManager.GetInstance.RemoveEventListener("dj_mfzs_ready_success", dj_mfzs_ready_success);
        EventManager.GetInstance.RemoveEventListener("dj_mfzs_ready_fail", dj_mfzs_ready_fail);
        hasDestroy = true;
        disposeAll();
        Destroy(this.gameObject);
    }


    /// <summary>
    /// OnBackMenu is dispatched first, so onBackMenu unsubscribes the screen events and destroys
    /// this object before ads are closed and the menu scene loads.
    /// </summary>
    void BackMenu(object _data)
    {
        EventManager.GetInstance.DispatchEvent("OnBackMenu", null);
        ADManager.Dispose();
        AndroidManager.FinishLevel("shqq", "");
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.OpenAd("game_out");
    }
    /// <summary>
    /// Sets adArr, the static flag for revive-video readiness; the matching failure handler clears
    /// it.
    /// </summary>
    void addFHVideo(object _data)
    {
        adArr = true;
        Debug.Log("守护球球复活视频成功+++++++++++");
    }
    void level_fail_mfzs_ready_fail(object data)
    {
        adArr = false;
        Debug.Log("守护球球复活视频失败+++++++++++");
    }

    /// <summary>
    /// The skin and prop flags below follow the same rule: a success event sets the flag and a
    /// failure event clears it.
    /// </summary>
    public static bool Save_skin=false;
    void skin_ready_success(object _data)
    {
        Save_skin = true;
        Debug.Log("守护球球皮肤视频成功+++++++++++");
    }
    void skin_ready_fail(object data)
    {
        Save_skin = false;
        Debug.Log("守护球球皮肤视频失败+++++++++++");
    }

    public static bool Save_dj_mfzs=false;
    void dj_mfzs_ready_success(object _data)
    {
        Save_dj_mfzs = true;
        Debug.Log("守护球球道具视频成功+++++++++++");
    }
    void dj_mfzs_ready_fail(object data)
    {
        Save_dj_mfzs = false;
        Debug.Log("守护球球道具视频失败+++++++++++");
    }
    /// <summary>
    /// _data must be a boxed bool, because null or any other type makes the cast throw: false
    /// reloads the current scene and true loads the saved level.
    /// </summary>
    private void ShowMain(object _data)
    {
        disposeAll();
        if (!(bool)_data)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            var level = PlayerPrefs.GetInt("Level", 1);
            SceneManager.LoadScene("Level" + level);
        }
        // The main screen is built right after LoadScene is called; Unity finishes the scene load
        // on a later frame, while the FairyGUI root stays in place.
        mainUI = new MainUI();
    }

    private void showSuccess(object _data)
    {
        disposeAll();
        successUI = new SuccessUI();
    }

    private void ShowFail(object _data)
    {
        disposeAll();
        failUI = new FailUI();
    }

    private void ShowReLive(object _data)
    {
        disposeAll();
        // _data must be a boxed int, which is passed on to the revive screen.
        reliveUI = new ReliveUI((int)_data);
    }

    private void showFightUI(object _data)
    {
        disposeAll();
        // Old screens are still disposed, but once back-to-menu has run no new fight screen is
        // built.
        if (hasDestroy)
            return;
        fightUI = new FightUI();
    }

    private void onReLive(object _data)
    {
        disposeAll();
        fightUI = new FightUI();
    }

    private void NextLevel(object _data)
    {
        disposeAll();
        var level = PlayerPrefs.GetInt("Level", 1);
        // The saved level is read again here, so anything that changed "Level" before this event
        // decides which scene loads.
        beginGame = true;
        SceneManager.LoadScene("Level" + level);
        fightUI = new FightUI();
    }

    private void onReplay(object _data)
    {
        disposeAll();
        beginGame = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        fightUI = new FightUI();
    }

    /// <summary>
    /// Disposes every screen field that is not null, so one call clears whatever screen was
    /// showing.
    /// </summary>
    void disposeAll()
    {
       
        if (successUI != null)
            successUI.dispose();
        if (failUI != null)
            failUI.dispose();
        if (fightUI != null)
            fightUI.dispose();
        if (reliveUI != null)
            reliveUI.dispose();
        if (mainUI != null)
            mainUI.dispose();
    }

    private void Update()
    {
    }
}
