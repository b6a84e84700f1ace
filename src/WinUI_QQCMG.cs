/*
 * Builds the level-complete screen, wires its home, next-level, replay and rotary buttons, and
 * opens the win interstitial and a native ad placed over a placeholder image. The constructor
 * registers ad-event listeners, asks whether two rewarded ads are ready and starts the
 * asynchronous UI build, so widgets exist only once uiComplete has run. Leaving the screen goes
 * through close, which disposes the view and drops the listeners, then either shows the main UI or
 * loads the next level's scene. The LevelQQCMG preference is the level counter read and written
 * here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using FairyGUI;
using DG.Tweening;
using UniRx;

public class WinUI_QQCMG : BaseSprite
{
    /// <summary>
    /// Design resolution that OpenYuanSheng scales from; it matches the 640x1136 content scale that
    /// UIManager_QQCMG sets.
    /// </summary>
    public class WINSIZE
    {
        public static int width = 640;
        public static int height = 1136;
    }

    public class YuanShengPic
    {
        public static int width = 512;
        public static int height = 288;
    }
    private UIManager_QQCMG uiManager;
    private GComponent btn_home;
    private GButton btn_FreeTip;
    private GComponent btn_nextLevel;
    private GTextField Tex_levelNum;
    private GImage img_nativePic;
    private GComponent btn_rotaPanel;
    private GComponent btn_again;

    /// <summary>
    /// Index 0 is the rewarded ad whose events feed the home_mfzs handlers, index 1 the win
    /// interstitial, and index 2 the rewarded ad that decides whether the rotary button is visible.
    /// </summary>
    private string[] AdNames = new string[] { "dj_mfzs", "level_win", "rotary_mfzs" };

    private void ADOpenYuanSheng()
    {
        GObject pic = img_nativePic;
        float xPos = pic.x;
        float yPos = pic.y;
        float mid_ratio = 0.563f;
        // Rescales the placeholder's y by the ratio of the current aspect to 0.563. At 640x1136
        // the aspect is about 0.5634, so a stays almost equal to yPos, while a narrower aspect
        // moves it up. The x coordinate is shifted left by one unit.
        float a = GRoot.inst.width / GRoot.inst.height / mid_ratio * yPos;
        OpenYuanSheng("yuans", WinUI_QQCMG.YuanShengPic.width, WinUI_QQCMG.YuanShengPic.height, (int)(xPos - 1), (int)a);
    }

    private void OpenYuanSheng(string name, int width, int height, int x, int y)
    {
        // Multiplies before dividing so the integer division loses only the remainder. A 512-wide
        // ad on a 1080-pixel screen becomes 512*1080/640 = 864, and 288 high on a 1920-pixel
        // screen becomes 486.
        int widthSceen = width * Screen.width / WinUI_QQCMG.WINSIZE.width; // 按照设计尺寸换屏幕分辨率的尺寸
        int heightSceen = height * Screen.height / WinUI_QQCMG.WINSIZE.height;
        int xSceen = x * Screen.width / WinUI_QQCMG.WINSIZE.width;
        int ySceen = (int)(y * Screen.height / WinUI_QQCMG.WINSIZE.height);

        ADManager.Instance.OpenAdYuanSheng(name, widthSceen, heightSceen, xSceen, ySceen);
    }

    public bool CanOpenPlaque(int level, int pos)
    {
        if (pos != 0)
        {

        }

        return false;
    }


    public WinUI_QQCMG() : base()
    {
        this.createUIAsync("MainView_QQCMG", "WinUI", uiComplete, false, "Sprite", false);
        initEvent();
        ADManager.Instance.IsAdReady(AdNames[0]);
        ADManager.Instance.IsAdReady(AdNames[2]);

        // The win interstitial opens only when AndroidManager reports it enabled for the stored
        // level.
        if (AndroidManager.isAdBeOpenInLevel(AdNames[1], PlayerPrefs.GetInt("LevelQQCMG")))
        {
            ADManager.Instance.OpenAd(AdNames[1]);
        }

        ADOpenYuanSheng();

    }

    public void uiComplete(object _data)
    {
        // Runs once the FairyGUI view exists. It stops play, sets the BallMove flag, binds the
        // buttons and fills in the level text.
        Debug.Log("WinuiComplete");
        GameManager_QQCMG.isPlaying = false;
        GameObject.FindObjectOfType<BallMove>().ismoving = true;

        btn_home = mainView.GetChild("btn_home").asCom;
        btn_home.onClick.Add(btn_HomeOnClick);

        btn_nextLevel = mainView.GetChild("btn_nextLevel").asCom;
        btn_nextLevel.onClick.Add(btn_nextLevelOnClick);

        btn_rotaPanel = mainView.GetChild("btn_rotaPanel").asCom;
        btn_rotaPanel.onClick.Add(btn_rotaPanelLevelOnClick);

        // Hides the rotary button until a ready_success event for AdNames[2] makes it visible
        // again.
        zhuanpan_check_fail(null);

        btn_again = mainView.GetChild("btn_again").asCom;
        btn_again.onClick.Add(btn_againOnClick);

        Tex_levelNum = mainView.GetChild("LevelInfo").asCom.GetChild("Tex_levelNum").asTextField;

        img_nativePic = mainView.GetChild("img_nativePic").asImage;
        // The image only marks where the native ad goes, so it stays hidden.
        img_nativePic.visible = false;

        showLevelInfo();

        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    #region 转盘按钮

    private void btn_rotaPanelLevelOnClick()
    {
        // The native ad is closed before UIManager_QQCMG swaps in the gift screen, whose
        // disposeAll also disposes this screen.
        ADManager.Instance.CloseAd("yuans");
        GameObject.FindObjectOfType<UIManager_QQCMG>().ShowZhuanPanUI();
    }

    #endregion

    private void BackMenu(object _data)
    {
        // UIManager_QQCMG.showWinUI sets GameState 0 for a real win, so only then does the stored
        // level advance, for example from 4 to 5.
        if (GameManager_QQCMG.GameState == 0)
        {
            PlayerPrefs.SetInt("LevelQQCMG", PlayerPrefs.GetInt("LevelQQCMG") + 1);
        }


        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        removeEvent();
        dispose();
        ADManager.Dispose();
        AndroidManager.FinishLevel("qqcmg", "");
        // The scene load is deferred by 0.15 seconds, after the view and ad state are disposed.
        doOnce(0.15f, loadMenu, null);


    }

    private void loadMenu(object param)
    {
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.OpenAd("game_out");
    }

    # region 初始化事件
    /// <summary>
    /// Listens for readiness and video results of the two rewarded ads. removeEvent unregisters
    /// exactly these pairs, so any new listener needs a matching removal there.
    /// </summary>
    public void initEvent()
    {
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_success", home_mfzs_watch_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_fail", home_mfzs_watch_fail);

        EventManager.GetInstance.AddEventListener(AdNames[2] + "_ready_success", zhuanpan_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[2] + "_ready_fail", zhuanpan_check_fail);
    }

    public void removeEvent()
    {
        ADManager.Instance.CloseAd("yuans");
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_success", home_mfzs_watch_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_fail", home_mfzs_watch_fail);

        EventManager.GetInstance.RemoveEventListener(AdNames[2] + "_ready_success", zhuanpan_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[2] + "_ready_fail", zhuanpan_check_fail);
    }
    # endregion

    /// <summary>
    /// This is the shared exit path: it stops play, disposes the view and drops the ad listeners,
    /// and callers then open the next screen.
    /// </summary>
    private void close()
    {
        GameManager_QQCMG.isPlaying = false;
        dispose();
        removeEvent();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }

    #region 复活视频回调
    private bool isHome_mfzs_check_success;
    private void home_mfzs_check_success(object _data)
    {
        isHome_mfzs_check_success = true;
    }

    private void home_mfzs_check_fail(object _data)
    {
        isHome_mfzs_check_success = false;
    }

    private void home_mfzs_watch_success(object _data)
    {
        // Counts completed rewarded views in preferences, starting from 0 when the key is absent.
        PlayerPrefs.SetInt("watchAwardNum", PlayerPrefs.GetInt("watchAwardNum", 0) + 1);
    }

    private void home_mfzs_watch_fail(object _data)
    {
        Debug.Log("watchFun4");
    }
    #endregion

    #region 转盘视频回调
    private void zhuanpan_check_success(object _data)
    {
        btn_rotaPanel.visible = true;

    }

    private void zhuanpan_check_fail(object _data)
    {
        btn_rotaPanel.visible = false;
    }
    #endregion

    public void showLevelInfo()
    {
        // Requires the active scene's name to be a plain integer, as judgeLevel loads; scene "5"
        // shows 6.
        int levelNum = int.Parse(SceneManager.GetActiveScene().name) + 1;

        Tex_levelNum.text = levelNum.ToString();
    }

    void show_FreeTipBtn(GButton btn_FreeTip, bool state)
    {
        btn_FreeTip.visible = state;
    }

    public void showUI(object param)
    {
        mainView.visible = true;
    }

    #region 主页
    public void btn_HomeOnClick()
    {
        // Uses the same win check as BackMenu, so going home after a win still advances the stored
        // level.
        if (GameManager_QQCMG.GameState == 0)
        {
            PlayerPrefs.SetInt("LevelQQCMG", PlayerPrefs.GetInt("LevelQQCMG") + 1);
        }

        SoundManager_QQCMG._soundManager.play("Btn");
        initMainUI(null);
    }
    #endregion



    #region 初始化菜单界面
    private void initMainUI(object param)
    {
        // close runs first, so the old view and its listeners are gone before the main UI is
        // built.
        close();
        new MainUI_QQCMG();
    }
    #endregion



    /* 看视频继续游戏 */
    private void btn_FreeTipOnClick()
    {
        SoundManager_QQCMG._soundManager.play("Btn");
        ADManager.Instance.OpenAd(AdNames[0]);
    }



    #region 下一关
    private void ShowGameUI()
    {
        uiManager = GameManager_QQCMG.Instance.GetUIManager();
        uiManager.showGameUI(null);
        uiManager.GetGameUI().HandleShareFun(20);
        uiManager.GetGameUI().InitStepDataAndShow(false);
        GameUI_QQCMG.remainTime = 21;
    }

    //重玩
    private void btn_againOnClick()
    {
        GameObject.FindObjectOfType<BallMove>().ShowGameUI();
    }



    //下一关
    private void btn_nextLevelOnClick()
    {
        // Advances the counter on every press, unlike the home paths, and judgeLevel then loads
        // the matching scene.
        PlayerPrefs.SetInt("LevelQQCMG", PlayerPrefs.GetInt("LevelQQCMG") + 1);
        close();
        SoundManager_QQCMG._soundManager.play("Btn");
        judgeLevel();
        uiManager = GameManager_QQCMG.Instance.GetUIManager();
        uiManager.showGameUI(null);
        uiManager.GetGameUI().HandleShareFun(20);
        uiManager.GetGameUI().InitStepDataAndShow(false);
        GameUI_QQCMG.remainTime = 21;
    }

    private void judgeLevel()
    {
        int val = PlayerPrefs.GetInt("LevelQQCMG");

        // Past the last level a random scene is played. Random.Range with ints excludes the upper
        // bound, so with totalLevel 50 it picks 30 to 49, while curLevel keeps the real count, for
        // example 51.
        if (val > Const.totalLevel)
        {
            int rand = UnityEngine.Random.Range(30, Const.totalLevel);
            string levelS = rand.ToString();
            GameManager_QQCMG.curLevel = val;
            UnityEngine.Debug.Log("kkkkkkkkkkkkkkGameManager_QQCMG.curLevel" + GameManager_QQCMG.curLevel);
            UnityEngine.Debug.Log("kkkkkkkkkkkkkklevelS" + levelS);

            SceneManager.LoadScene(levelS);
        }

        // Within range the scene named after the level number is loaded, so level 7 loads scene
        // "7".
        if (val <= Const.totalLevel)
        {
            string levelS = val.ToString();
            GameManager_QQCMG.curLevel = val;
            SceneManager.LoadScene(levelS);
        }
    }
    #endregion
}
