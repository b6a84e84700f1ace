/*
 * Builds and runs the in-level HUD for this ball game. Once the async UI load finishes, uiComplete
 * wires the home and pause buttons, the diamond counter and the level label, then HandleShareFun
 * picks the level kind from the level number. Normal levels show a remaining-step counter fed from
 * a JSON table in StreamingAssets. Every sixth level (curLevel % 6 == 5) instead runs a repeating
 * countdown that ends by opening GetDiamondInBossUI. Static fields let other classes reach this
 * HUD, and the ad-result and BackMenu listeners added here must be removed through close or
 * BackMenu before the HUD is dropped.
 */
using FairyGUI;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameUI_QQCMG : BaseSprite
{
    public static GameUI_QQCMG _instance = null;
    private GComponent btn_Home;
    /// <summary>
    /// Static so Tran1Play can run it without an instance. It stays null until uiComplete fetches
    /// transition t1, which is why Tran1Play checks it.
    /// </summary>
    private static Transition transT1 = null;

    private GTextField Tex_levelNum;

    /// <summary>
    /// Steps left, shown in comRemainStep. InitStepDataAndShow sets it from the level table, or to
    /// 5 after a rebirth.
    /// </summary>
    public static int stepCount = 20;         //步数
           GComponent comLevelCount;
    private GComponent comRemainStep;
    private GComponent btn_Pause;
    private GTextField tex_remainStep;

           GComponent comCountDown;
    private GTextField tex_countDown;

    /// <summary>
    /// Boss-level countdown. Each CalculateTime tick lowers it by one and copies it into
    /// GameManager_QQCMG.remainTime so a continued game can resume from it.
    /// </summary>
    public static int remainTime = 21;
    private GTextField tex_diamondNum;
            public GImage img_timeOver;
    private Controller controller;

    /// <summary>
    /// The placement name is the prefix of the four ad-result event names subscribed in initEvent.
    /// </summary>
    private string[] AdNames = { "dj_mfzs" };

    public int watchAwardNum = 0;
    private Transition trans;
    private Vector3 lastMousePos;
    private Vector3 curMousePos;
    /// <summary>
    /// Counts consecutive stayTimer ticks with the mouse unmoved. Any movement resets it to 0.
    /// </summary>
    private int stayTime;
    private bool isHome_mfzs_check_success = false;

    /// <summary>
    /// Filled by GetLevelInfo and searched by GetStepCount. Each GetLevelInfo call appends the
    /// whole table again.
    /// </summary>
    List<LevelInfo_QQCMG> levelInfoList = new List<LevelInfo_QQCMG>();

    /// <summary>
    /// Static handle to the diamond counter, so GetDiamondInBossUI can use its position as the
    /// target for its flying diamonds.
    /// </summary>
    public static GComponent comDiamondn2;


//===========================================================================
    public GameUI_QQCMG()
    {
        // The view is built asynchronously, so every widget lookup waits for uiComplete. The ad
        // listeners below are attached at once, before the view exists.
        createUIAsync("MainView_QQCMG", "GameUI", new CallBack(uiComplete));
        initEvent();
        ADManager.Instance.OpenAd("banner");
    }

    public void uiComplete(object _data)
    {
        GameManager_QQCMG.GameState = 2;
        GameManager_QQCMG.isPlaying = true;
        btn_Home = mainView.GetChild("btn_Home").asCom;
        btn_Home.onClick.Add(btn_HomeOnClick);
        img_timeOver = mainView.GetChild("img_timeOver") as GImage;
        img_timeOver.visible = false;

        btn_Pause = mainView.GetChild("btn_Pause").asCom;
        btn_Pause.onClick.Add(btn_PauseOnClick);

        tex_diamondNum = mainView.GetChild("comDiamond").asCom.GetChild("tex_diamondNum").asTextField;
        showDiamondTex();

        comLevelCount = mainView.GetChild("comLevelCount").asCom;
        controller = comLevelCount.GetController("c1");
        // When resuming, the saved countdown is passed on, so a boss level continues from it
        // instead of HandleShareFun's default of 20.
        if (GameManager_QQCMG.isContinueGame)
        {
            HandleShareFun(GameManager_QQCMG.remainTime);

            // This runs only if HandleShareFun has already looked up tex_countDown, as
            // HideComCountDown does on non-boss levels.
            if (tex_countDown != null)
            {
                Debug.Log("remainTimeremainTime" + remainTime);
                remainTime = GameManager_QQCMG.remainTime;
                tex_countDown = comCountDown.GetChild("tex_countDown").asTextField;
                tex_countDown.text = GameManager_QQCMG.remainTime.ToString();
                tex_countDown.visible = false;
            }
        }
        else
        {
            HandleShareFun();
        }
        // Cleared after use, so the next HUD built starts a fresh level instead of resuming.
        GameManager_QQCMG.isContinueGame = false;



        Tex_levelNum = mainView.GetChild("LevelInfo").asCom.GetChild("Tex_levelNum").asTextField;
        // The stored level is zero-based, so a stored 0 is shown as 1.
        Tex_levelNum.text = (PlayerPrefs.GetInt("LevelQQCMG") + 1).ToString();
        trans = mainView.GetTransition("t0");
        transT1 = mainView.GetTransition("t1");
        lastMousePos = Input.mousePosition;
        // The answer arrives later as one of the _ready events hooked up in initEvent.
        ADManager.Instance.IsAdReady(AdNames[0]);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);

        comDiamondn2 = mainView.GetChild("comDiamond").asCom;
    }

    public string getTextForStreamingAssets(string path)
    {
        string _loadPath = "";

        if (Application.platform == RuntimePlatform.Android)
        {
            _loadPath = Application.streamingAssetsPath + path; //在Android平台下直接读取
        }
        else
        {
            _loadPath = "file:///" + Application.streamingAssetsPath + path;
        }

        WWW t_WWW = new WWW(_loadPath);     //返回值带www，直接用www加载流模式
        if (t_WWW.error != null)
        {
            Debug.LogError("error : " + _loadPath);
            return "";
        }
        while (!t_WWW.isDone) { }    //必须判断www.isDone才能读取
        Debug.Log("t_WWW.text=  " + t_WWW.text);
        return t_WWW.text;
    }

    /// <summary>
    /// Plays t1 of the most recently built HUD. It does nothing if no uiComplete has run yet.
    /// </summary>
    public static void Tran1Play()
    {
        if (transT1 != null)
        {
            transT1.Play();
        }
    }

    /// <summary>
    /// Expects a JSON array of objects with level and stepCount keys. Each value is turned into a
    /// string and parsed with int.Parse, so a non-numeric value throws here.
    /// </summary>
    private void GetLevelInfo()
    {
        JsonData json = JsonMapper.ToObject(this.getTextForStreamingAssets("/LevelCount.txt"));
        foreach (JsonData j in json)
        {
            LevelInfo_QQCMG info = new LevelInfo_QQCMG();
            JsonData level = j["level"];
            JsonData stepCount = j["stepCount"];

            int _level = int.Parse(level.ToString());
            int _stepCount = int.Parse(stepCount.ToString());
            info.level = _level;
            info.stepCount = _stepCount;
            levelInfoList.Add(info);
        }
    }

    /// <summary>
    /// 获取关卡的步数
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private int GetStepCount(int level)
    {
        // Returns the first matching entry, so duplicates appended by repeated GetLevelInfo calls
        // do not change the result. A level missing from the table falls back to 20 steps.
        for (int i = 0; i < levelInfoList.Count; i++)
        {
            if (levelInfoList[i].level == level)
            {
                return levelInfoList[i].stepCount;
            }
        }

        return 20;
    }
//==================Boss关卡=========================================
    public void LoopCalculateTime()
    {
        // Runs CalculateTime repeatedly with an interval of 1 through the base class timer.
        // GetDiamondInBossUI stops it with clearTimer when it opens.
        doLoop(1, CalculateTime);
    }

    public void InitremainTime(int num = 21)
    {
        // Cancels pending diamond creation and resets the boss tally. HandleShareFun restarts
        // creation with RepeatCreateDiamond right after this call.
        GameObject.FindObjectOfType<GameManager_QQCMG>().CancelInvokeCreateDiamond();

        GameManager_QQCMG.diamondNumInBossLev = 0;
        remainTime = num;
    }

    /// <summary>
    /// One countdown tick. For example, starting from 21 the first tick shows 20 and the 21st
    /// reaches 0. The view lookups are repeated on every tick so the fields are set even if nothing
    /// else filled them.
    /// </summary>
    public void CalculateTime(object param)
    {
        remainTime--;
        GameManager_QQCMG.remainTime = remainTime;
        comCountDown = mainView.GetChild("comCountDown").asCom;
        tex_countDown = comCountDown.GetChild("tex_countDown").asTextField;
        Debug.Log("remainTimeremainTime222222222222222" + remainTime);
        tex_countDown.text = remainTime.ToString();

        // From 0 downward, play stops and the ball is flagged as moving. This also runs on any
        // tick after 0 while the loop is still going.
        if (remainTime <= 0)
        {
            tex_countDown.text = "0";
            GameManager_QQCMG.isPlaying = false;
            GameObject.FindObjectOfType<BallMove>().ismoving = true;
        }

        // Only the tick that lands exactly on 0 ends the level. The ball bounces, the game is
        // marked won, diamond spawning stops, the time-over image shows, and the reward popup
        // opens after a delay of 2.
        if (remainTime == 0)
        {
            GameObject.FindObjectOfType<BallMove>().PingPongBall();
            GameObject.FindObjectOfType<GameManager_QQCMG>().gamewin = true;
            GameObject.FindObjectOfType<GameManager_QQCMG>().CancelInvokeCreateDiamond();
            GameObject.FindObjectOfType<UIManager_QQCMG>().GetGameUI().img_timeOver.visible = true;
            GameManager_QQCMG.isPlaying = false;
            doOnce(2f, ShowGetDiamondInBossUI);
            return;
        }
    }

    private void ShowGetDiamondInBossUI(object para)
    {
        new GetDiamondInBossUI();
    }


    /// <summary>
    /// 隐藏倒计时
    /// </summary>
    public void HideComCountDown()
    {
        // Used on normal levels. It also refreshes the step text, because the step counter stays
        // visible there.
        comCountDown = mainView.GetChild("comCountDown").asCom;
        tex_countDown = comCountDown.GetChild("tex_countDown").asTextField;
        comCountDown.visible = false;
        HandleStepCountText();
    }

    /// <summary>
    /// 隐藏剩余步数
    /// </summary>
    public void HideComRemainStep()
    {
      // Boss levels count time instead of steps, so the step counter is hidden.
      comRemainStep = mainView.GetChild("comRemainStep").asCom;
        tex_remainStep = comRemainStep.GetChild("tex_remainStep").asTextField;
        comRemainStep.visible = false;
    }

    // *****************按钮事件*******************************
    public void ReLoadScene()
    {
        // Tears this HUD down first (listeners off, view disposed), then loads the level scene and
        // builds a fresh HUD through the UI manager.
        close();
        SoundManager_QQCMG._soundManager.play("Btn");
        judgeLevel();
        UIManager_QQCMG _uiManager = GameManager_QQCMG.Instance.GetUIManager();
        _uiManager.showGameUI(null);
        _uiManager.GetGameUI().HandleShareFun();
    }

    private void judgeLevel()
    {
        // Above Const.totalLevel, a random scene from 30 to totalLevel - 1 is loaded, since
        // Random.Range excludes the int upper bound. curLevel keeps the real number. For example,
        // stored 80 with totalLevel 60 loads a scene named 30 to 59 while curLevel stays 80.
        int level = PlayerPrefs.GetInt("LevelQQCMG");
        if (level > Const.totalLevel)
        {
            int index = UnityEngine.Random.Range(30, Const.totalLevel);
            string levelS = index.ToString();

            GameManager_QQCMG.curLevel = level;
            Debug.Log("kkkkkkkkkkkkkkGameManager_QQCMG.curLevel" + GameManager_QQCMG.curLevel);
            Debug.Log("kkkkkkkkkkkkkklevelS" + levelS);
            SceneManager.LoadScene(levelS);
        }

        // The test override affects only the branch below.
        if (PrefabManager_QQCMG._Instance.isTestLevel)
        {
            level = PrefabManager_QQCMG._Instance.testLevel;
        }

        if (level <= Const.totalLevel)
        {
            string levelS = level.ToString();
            GameManager_QQCMG.curLevel = level;
            SceneManager.LoadScene(levelS);
        }
    }

    public void InitStepDataAndShow(bool isRebirth = false)
    {
        // Step counts are re-read from the table each time. A rebirth sets the shown count to a
        // fixed 5, while GameManager_QQCMG.stepCount still holds the level's full count.
        GetLevelInfo();
        GameManager_QQCMG.stepCount = GetStepCount(GameManager_QQCMG.curLevel);
        if (isRebirth)
        {
            stepCount = 5;
        }
        else
        {
            stepCount = GameManager_QQCMG.stepCount;
        }

        HandleStepCountText();
    }

    public void HandleStepCountText()
    {
        Debug.Log(mainView);
        // May be called before the async view exists; in that case nothing is shown.
        if (mainView != null)
        {
            comRemainStep = mainView.GetChild("comRemainStep").asCom;
            tex_remainStep = comRemainStep.GetChild("tex_remainStep").asTextField;
            tex_remainStep.text = stepCount.ToString();
        }
    }

    public void HandleShareFun(int numm = 20)
    {
        // The level kind repeats every six levels. curLevel 11 gives 11 % 6 = 5, controller page
        // 6, and a boss level. curLevel 7 gives 1, page 2, and a step level.
        controller.selectedIndex = (GameManager_QQCMG.curLevel) % 6 + 1;
        if (GameManager_QQCMG.curLevel % 6 == 5)
        {
            GameManager_QQCMG.isBossLevel = true;
        
            // The tally and countdown are reset before diamond spawning restarts. Then the step
            // counter is hidden and the countdown loop starts.
            InitremainTime(numm);
            GameObject.FindObjectOfType<GameManager_QQCMG>().RepeatCreateDiamond();
            HideComRemainStep();
            LoopCalculateTime();
        }
        else
        {
            GameManager_QQCMG.isBossLevel = false;
            HideComCountDown();
        }
    }

    /// <summary>
    /// Exits to the shared main scene. It drops its listeners and the view, disposes the ad
    /// manager, reports the level finished, then loads the menu after a delay of 0.15.
    /// </summary>
    private void BackMenu(object _data)
    { 
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        removeEvent();
        dispose();
        ADManager.Dispose();
		AndroidManager.FinishLevel("qqcmg", "");
        doOnce(0.15f, loadMenu);
    }

    private void loadMenu(object param)
    {
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.OpenAd("game_out");
    }

    public void initEvent()
    {
        // The event names are the placement name plus a suffix. removeEvent must use the same
        // names and handlers to detach them.
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_success", dj_mfzs_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", dj_mfzs_check_fail);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_success", dj_mfzs_watch_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_fail", dj_mfzs_watch_fail);
    }

    public void removeEvent()
    {
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", dj_mfzs_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", dj_mfzs_check_fail);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_success", dj_mfzs_watch_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_fail", dj_mfzs_watch_fail);
    }

    private void dj_mfzs_check_success(object _data)
    {
        isHome_mfzs_check_success = true;
    }

    private void dj_mfzs_check_fail(object _data)
    {
        isHome_mfzs_check_success = false;
    }

    /// <summary>
    /// Grants the video reward. It closes the guide on the first level, calls BallMove's tip, and
    /// spends one stored free reward if any are left, so the count never drops below 0.
    /// </summary>
    private void dj_mfzs_watch_success(object _data)
    {
        if (PlayerPrefs.GetInt("LevelQQCMG") == 0)
        {
            GuideUI_QQCMG.Instance().Close();
        }

        BallMove.Instance.btn_Tip();
        watchAwardNum = PlayerPrefs.GetInt("watchAwardNum", 0);
        if (watchAwardNum > 0)
        {
            PlayerPrefs.SetInt("watchAwardNum", watchAwardNum - 1);
        }
        SoundManager_QQCMG._soundManager.play("Bgm");
    }

    private static void dj_mfzs_watch_fail(object _data)
    {
    }

    /// <summary>
    /// Plays transition t0 once the mouse has stayed still for four ticks in a row. Because the
    /// test is stayTime == 4, it fires only on the fourth tick, not on every tick after it.
    /// </summary>
    private void stayTimer(object param)
    {
        lastMousePos = curMousePos;
        curMousePos = Input.mousePosition;
        if (curMousePos == lastMousePos)
        {
            stayTime++;
            if (stayTime == 4)
            {
                if (trans != null)
                {
                    trans.Play();
                }
            }
        }
        else
        {
            stayTime = 0;
        }
    }

    private void judgeSkipState()
    {
        watchAwardNum = PlayerPrefs.GetInt("watchAwardNum", 0);    
    }

    public void showDiamondTex()
    {
        tex_diamondNum.text = PlayerPrefs.GetInt("DiamondNumQQCMG", 0).ToString();
    }

    public void showLevelInfo()
    {
        // Scene names are level numbers, so the name is parsed as an int. A non-numeric scene name
        // makes int.Parse throw.
        int level = int.Parse(SceneManager.GetActiveScene().name) + 1;
        Tex_levelNum.text = level.ToString();
    }

    /// <summary>
    /// Shared teardown for reload and going home. Unlike BackMenu, it leaves the ad manager alive.
    /// </summary>
    private void close()
    {
        GameManager_QQCMG.isPlaying = false;
        dispose();
        removeEvent();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }

    public void showUI(object param)
    {
        mainView.visible = true;
    }

    public void btn_PauseOnClick()
    {
        SoundManager_QQCMG.PlayBtn();
        GameObject.FindObjectOfType<BallMove>().GamePause();
    }

    public void btn_HomeOnClick()
    {
        if (PlayerPrefs.GetInt("LevelQQCMG") == 0)
        {
            GuideUI_QQCMG.Instance().Close();
        }
        SoundManager_QQCMG._soundManager.play("Btn");
        initMainUI();
    }

    private void initMainUI(object param = null)
    {
        close();
        // MainUI_QQCMG builds itself in its constructor, so only this HUD needs closing first.
        new MainUI_QQCMG();
    }

    /// <summary>
    /// Spends a saved free reward (earned in GetDiamondInBossUI) when one exists. Otherwise it
    /// opens the ad, whose success event leads to the same dj_mfzs_watch_success.
    /// </summary>
    private void btn_SkipOnClick()
    {
        SoundManager_QQCMG._soundManager.play("Btn");
        if (PlayerPrefs.GetInt("watchAwardNum", 0) > 0)
        {
            dj_mfzs_watch_success(null);
        }
        else
        {
            ADManager.Instance.OpenAd(AdNames[0]);
        }
    }
}
