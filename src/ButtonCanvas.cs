/*
 * Runs a level's flow. Start restores the saved level and calls Initialize, which spawns a stage
 * prefab and sets the cannon's ball count; after that, Update runs the win, lose and HUD checks
 * each frame while the cannon has started and isn't paused. CheckWin moves through five sub-levels
 * and opens the win panel after the fifth, and NextLevel then resets and spawns the next level.
 * CheckLose waits after the balls run out, then either runs a revive countdown or calls PostLose.
 * The static flags canRevive, hasVideo and isChecked survive scene reloads, so every restart path
 * resets them.
 */
using EZCameraShake;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonCanvas : MonoBehaviour
{
    /// <summary>
    /// OpenYuanSheng scales its arguments by the current screen's ratio to this size.
    /// </summary>
    public class WINSIZEHitBall
    {
        public static int width = 750; //以750x1334为例
        public static int height = 1334;
    }

    public class YuanShengPic
    {
        public static int width = 616; //以616x388为例 图文混排
        public static int height = 388;
    }

    [SerializeField]
    public Color yellow;
    [SerializeField]
    public Color red;
    [SerializeField]
    public Color grey;

    public Text levelTo;
    public Text levelFrom;
    public Text scoreText;
    public Text levelNoText;
    public Text loseTimerText;

    /// <summary>
    /// Length of the revive countdown in seconds; loseTimerHolder is refilled from it whenever the
    /// lose condition isn't met, and on revive.
    /// </summary>
    public float loseTimer = 15f;
    /// <summary>
    /// Seconds between the ball count reaching zero and canStartCountDown turning true.
    /// </summary>
    public float countdownWait = 3f;
    public float winWait;

    public int score;

    float loseTimerHolder;
    /// <summary>
    /// Level number starting at 1, saved under "LevelSet".
    /// </summary>
    public int currentLevel = 1;
    /// <summary>
    /// Runs from 1 to 5, where 5 is the boss stage; it indexes subLevelsImages as currentsubLevel -
    /// 1, so that array needs at least five entries.
    /// </summary>
    public int currentsubLevel = 1;

    public Image bossLevelImage;
    public Image[] subLevelsImages;

    public int totalObstacles;
    public int currentObstaclesNo;

    GameObject currentPrefab;
    public GameObject winPanel;
    public GameObject menuPanel;
    public GameObject hudPanel;
    public GameObject losePanel;
    public GameObject timerPanel;
    public GameObject exitPanel;
    public GameObject skinPanel;
    public GameObject propPanel;

    public GameObject[] levelPrefabs;
    public GameObject[] bossPrefabs;
    public Sprite[] bgs;
    public Material obstacleMaterials;
    public Material glassMaterial;
    public Material ballMaterial;
    public Color[] obstacleColors;
    public Color[] glassColors;

    CannonController player;

    /// <summary>
    /// Balls left over from a cleared sub-level; the next Initialize adds them and then sets this
    /// to zero.
    /// </summary>
    int extraBallsToAdd;
    /// <summary>
    /// False from a clear until the next Initialize, which keeps Update from running CheckWin on
    /// the empty board again.
    /// </summary>
    bool initialized;
    bool canStartCountDown;
    /// <summary>
    /// ReviveGame sets this to false, so each attempt gets one revive until Retry, NextLevel or
    /// HomeBtnClicK sets it back to true.
    /// </summary>
    public static bool canRevive = true;//激励视频失败结束了游戏
    public static bool hasVideo = false; //立马弹掐视频了
    /// <summary>
    /// Makes CheckLose call IsAdReady only once per loss.
    /// </summary>
    public static bool isChecked = true;//是否进游戏验证过了是否有激励视频

    public Texture[] skinImages;

    /// <summary>
    /// Flips on each NextLevel, so IsAdReady("dj_mfzs") runs on every second call.
    /// </summary>
    bool isOpenPropPanel = false;//是否打开补给界面

    public Camera mycamera;
    public Image kongjian;
    public Image winNativeImg;


    private static ButtonCanvas _instance;

    /// <summary>
    /// Returns the object that Awake stored.
    /// </summary>
    public static ButtonCanvas Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ButtonCanvas();
            }
            return _instance;
        }
    }

    GameObject game;

    private void Awake()
    {
        _instance = this;
        game = GameObject.Find("ButtonCanvas/Panel");
    }

    void OnEnable()
    {
        Debug.Log("注册事件");
        EventManager.GetInstance.AddEventListener("setPanel", setPanel);
        // Sends "1" on the key just registered; in setPanel, "1" hides the panel.
        EventManager.GetInstance.DispatchEvent("setPanel", "1");
    }

    void OnDisable()
    {
        Debug.Log("移除事件");
        EventManager.GetInstance.RemoveEventListener("setPanel", setPanel);
    }

    void OnDestroy()
    {
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }
    /// <summary>
    /// Compares through ToString, so an int 1 and a string "1" both hide the panel; any other value
    /// shows it.
    /// </summary>
    void setPanel(object Is)
    {
        Debug.Log(Is + ">>>>>>>>>>>>SettleLayer");
        if (game)
        {
            if (Is.ToString() == "1")
            {
                Debug.Log("setPanel+1111111111111111111111");
                game.SetActive(false);
            }
            else
            {
                Debug.Log("setPanel+22222222222222222222222");
                game.SetActive(true);

            }
        }
    }

    void Start()
    {

        // BackMenu(object) removes this listener itself, so it runs only once.
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);

        if (PlayerPrefs.GetInt("SceneIndex") == 1)
        {
            GameObject.Find("ButtonCanvas/MenuPanel/backBtn").gameObject.SetActive(false);
        }

        Physics.gravity = new Vector3(0, -9.8f, 0);
        isChecked = true;
        // 加载时设置默认皮肤
        SkinManager_HitBall.Instance.SetDefaultSkin();
        BGColorChange();
        menuPanel.SetActive(true);
        hudPanel.SetActive(false);
        winPanel.SetActive(false);
        losePanel.SetActive(false);

        ADCloseYuanSheng();

        player = GameObject.FindGameObjectWithTag("Player").GetComponent<CannonController>();
        player.pause = false;

        ADManager.Instance.OpenAd("banner");
        // A missing or zero "LevelSet" is written as 1, which leaves currentLevel at its default
        // of 1.
        if (PlayerPrefs.GetInt("LevelSet") > 0)
        {
            currentLevel = PlayerPrefs.GetInt("LevelSet");
        }
        else
        {
            PlayerPrefs.SetInt("LevelSet", 1);
        }


       

        Invoke("closeIcon", 0.5f);

        // Runs after player is found, because Initialize writes player.noOfBalls.
        Initialize();
    }

    void closeIcon()
    {
        IconManager.Instance.CloseIcons();
    }

    void Update()
    {
        if (initialized && player.start && !player.pause)
        {
            CheckWin();
            CheckLose();
            TextUpdate();
        }

        getKeyboardEcs();

        // The D key wipes every saved key, including "LevelSet" and "BestScore".
        if (Input.GetKeyDown(KeyCode.D))
        {
            PlayerPrefs.DeleteAll();
        }
        // Reads the saved value, which OpenWinPanel raises before NextLevel runs, so the label
        // moves ahead while the win panel is showing.
        levelNoText.text = "第 " + PlayerPrefs.GetInt("LevelSet") + " 关";
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so obstacles removed here still count in this
    /// frame's total and only drop out on the next one.
    /// </summary>
    void CheckWin()
    {
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacles");

        // destroy anything outside boundaries 销毁障碍物
        foreach (GameObject item in obstacles)
        {
            if (item.transform.position.y < -20.5f)
            {
                Debug.Log("障碍物超出边界：" + item.name);
                Destroy(item.gameObject);
                AddScore();
            }
        }

        currentObstaclesNo = obstacles.Length;

        // 2.没有障碍物说明过关
        if (currentObstaclesNo <= 0)
        {
            // Leftover balls carry forward only from sub-levels 1 to 4. For example, clearing
            // sub-level 2 with 3 balls left passes 3 to AddExtraBalls when sub-level 3 starts.
            if (player.noOfBalls > 0 && currentsubLevel < 5)
            {
                extraBallsToAdd = player.noOfBalls;
            }

            // 点亮当前小关图标
            subLevelsImages[currentsubLevel - 1].enabled = true;

            currentsubLevel++;
            initialized = false;

            // After the boss stage nothing is scheduled; NextLevel starts the next level.
            if (currentsubLevel > 5)
            {

                OpenWinPanel();

            }
            else
            {
                ADManager.Instance.OpenAd("game_win");
                Invoke("Initialize", winWait);
            }

        }

    }

    /// <summary>
    /// While the ball count is zero, this schedules a CanStartCountdown call every frame, and the
    /// first one fires countdownWait seconds after the balls ran out.
    /// </summary>
    void CheckLose()
    {
        // 1.无球了则失败
        if (player.noOfBalls <= 0)
        {
            Invoke("CanStartCountdown", countdownWait);
        }
        else
        {
            canStartCountDown = false;
        }

        // 能充钻石且正在等待那么观看视频了再游戏，否则只宣布失败结算界面
        if (currentObstaclesNo > 0 && canStartCountDown && !losePanel.activeSelf)
        {
            if (canRevive)
            {
                if (isChecked)
                {
                    isChecked = false;
                    // 检查有无视频失败弹掐界面
                    ADManager.Instance.IsAdReady("level_fail_mfzs");
                }
            }
            else
            {
                PostLose();
            }

            if (hasVideo)
            {
                timerPanel.SetActive(true);

                // Counts down by frame time; with loseTimer 15, a holder of 14.6 shows "15", and
                // PostLose fires once the holder reaches 0 or below.
                loseTimerHolder -= Time.deltaTime;

                loseTimerText.text = Mathf.RoundToInt(loseTimerHolder).ToString();

                if (loseTimerHolder <= 0)
                {
                    PostLose();
                    return;
                }
            }
        }
        else
        {
            // Any break in the condition, such as balls coming back, refills the timer, so the
            // next countdown starts again from the full loseTimer.
            loseTimerHolder = loseTimer;
            timerPanel.SetActive(false);
        }
    }

    /// <summary>
    /// The static flags are reset before the reload because statics keep their values through
    /// LoadScene.
    /// </summary>
    public void HomeBtnClicK()
    {
        ADCloseYuanSheng();
        // 六个广告界面跳场景需要关闭banner
        ADManager.Instance.CloseAd("banner");
        ADManager.Instance.TJCustomEvent("tap_lose","restart");
        canRevive = true;
        isChecked = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Clearing player.start stops Update's checks. The level is raised and saved here, so progress
    /// is kept even if the player leaves from the win panel.
    /// </summary>
    public void OpenWinPanel()
    {
        player.start = false;
        levelTo.GetComponentInParent<Image>().color = red;

        winPanel.SetActive(true);

        ADOpenWinYuanSheng();

        currentLevel++;
        PlayerPrefs.SetInt("LevelSet", currentLevel);



        ADManager.Instance.OpenAd("level_win");
        ADManager.Instance.TJCustomEvent("win", currentLevel+"");
    }

    public void ADOpenWinYuanSheng()
    {
        //广告原生显示
        // 按钮坐标x，y
        float x = mycamera.WorldToScreenPoint(winNativeImg.transform.position).x;
        // 到顶部x，到正常长底部轴y = 总长度 - y
        float y = mycamera.WorldToScreenPoint(winNativeImg.transform.position).y;

        // Turns a screen y measured from the bottom into a distance from the top; for example, y
        // 300 on a 1334-high screen gives 1034.
        float real_y = Screen.height - y;

        Debug.Log("kkkk" + Screen.width + "kk" + Screen.height);
        Debug.Log("kkkk" + (int)winPanel.GetComponent<RectTransform>().rect.width * Screen.width / WINSIZEHitBall.width
            + "kk" + (int)winPanel.GetComponent<RectTransform>().rect.height * Screen.height / WINSIZEHitBall.height);
        Debug.Log("kkkkkkkkkkkkkkk" + x + "---" + y + "----" + real_y);

        ADManager.Instance.NativeADAdapter("yuans", 584, 333, 30, 296, 640, 1136);
    }

    public void ADOpenYuanSheng()
    {
        float x = mycamera.WorldToScreenPoint(kongjian.transform.position).x;
        float y = mycamera.WorldToScreenPoint(kongjian.transform.position).y;
        float real_y = Screen.height - y;

        Debug.Log("kkkk" + Screen.width + "kk" + Screen.height);
        Debug.Log("kkkk" + (int)losePanel.GetComponent<RectTransform>().rect.width * Screen.width / WINSIZEHitBall.width 
            + "kk" + (int)losePanel.GetComponent<RectTransform>().rect.height * Screen.height / WINSIZEHitBall.height);
        Debug.Log("kkkkkkkkkkkkkkk" + x + "---" + y + "----" + real_y);

        ADManager.Instance.NativeADAdapter("yuans", 584, 333, 30, 296, 640, 1136);
    }

    /// <summary>
    /// Scales from the 750x1334 reference with integer maths, multiplying before dividing; for
    /// example, width 616 on a 1080-wide screen gives 616*1080/750 = 887.
    /// </summary>
    void OpenYuanSheng(string name, int width, int height, int x, int y)
    {
        int mwidth = width * Screen.width / WINSIZEHitBall.width;
        int mheight = height * Screen.height / WINSIZEHitBall.height;
        int mx = x * Screen.width / WINSIZEHitBall.width;
        int my = (int)(y * Screen.height / WINSIZEHitBall.height);

        ADManager.Instance.OpenAdYuanSheng(name, mwidth, mheight, mx, my);
    }

    public void ADCloseYuanSheng()
    {
        ADManager.Instance.CloseAd("yuans");
    }

    /// <summary>
    /// Clearing hasVideo ends the countdown branch, and the lose panel being active keeps CheckLose
    /// from entering it again.
    /// </summary>
    public void PostLose()
    {
        hasVideo = false;
        hudPanel.SetActive(false);
        losePanel.SetActive(true);
        ADOpenYuanSheng();
        ADManager.Instance.OpenAd("banner");
        ADManager.Instance.OpenAd("level_fail");
        ADManager.Instance.TJCustomEvent("lose", currentLevel + "");
    }

    /// <summary>
    /// Spawns the stage for currentLevel and currentsubLevel, replacing the previous prefab.
    /// </summary>
    void Initialize()
    {
        // 关卡没过成功则又销毁继续产生下一关物品
        if (currentPrefab != null)
        {
            Destroy(currentPrefab.gameObject);
        }

        // 正在闯关中
        subLevelsImages[currentsubLevel - 1].color = yellow;
        bossLevelImage.gameObject.SetActive(false);

        // 1-1
        if (currentLevel == 1 && currentsubLevel < 5)
        {
            currentPrefab = Instantiate(levelPrefabs[currentsubLevel - 1]);
        }

        if (currentsubLevel == 5)
        {
            currentPrefab = Instantiate(bossPrefabs[Random.Range(0, bossPrefabs.Length)]);
            bossLevelImage.gameObject.SetActive(true);

            CameraShaker.Instance.ShakeOnce(3f, 5f, .5f, 0.8f);
        }

        // Levels 2 to 15 pick an index from 0 to 16, which needs at least 17 prefabs; from level
        // 16 on, any prefab can be picked.
        if (currentLevel > 1 && currentsubLevel < 5)
        {
            if (currentLevel < 16)
            {
                currentPrefab = Instantiate(levelPrefabs[Random.Range(0, 17)]);
            }
            else
            {
                currentPrefab = Instantiate(levelPrefabs[Random.Range(0, levelPrefabs.Length)]);
            }

        }

        // 根据随机到的关卡改变发射子弹数
        player.noOfBalls = currentPrefab.GetComponent<NoOfBalls>().noOfBalls;
        player.AddExtraBalls(extraBallsToAdd);

        extraBallsToAdd = 0;

        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacles");
        // Instantiate is immediate, so the new stage's obstacles are found here.
        totalObstacles = obstacles.Length;

        initialized = true;
    }

    public void AddScore()
    {
        score++;

        // BestScore is rewritten on every point that beats it.
        if (score > PlayerPrefs.GetInt("BestScore"))
        {
            PlayerPrefs.SetInt("BestScore", score);
        }
    }

    void CanStartCountdown()
    {
        canStartCountDown = true;
    }

    void TextUpdate()
    {
        scoreText.text = score.ToString();

        levelFrom.text = currentLevel.ToString();
        // Shows the level to be reached next, for example 3 while on level 2.
        levelTo.text = (currentLevel + 1).ToString();
    }

    public void SkinBtnClick()
    {
        skinPanel.SetActive(true);
        IconManager.Instance.CloseIcons();
        ADManager.Instance.IsAdReady("skin");
    }

    void BackMenu(object data)
    {
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        BackMenu();
    }

    /// <summary>
    /// Disposes and destroys the persistent ad, music and icon objects before leaving. LoadScene
    /// completes on the next frame, so the calls after it still run in this one.
    /// </summary>
    public void BackMenu()
    {
        ADManager.Dispose();
        Destroy(GameObject.Find("ADManager"));
        Destroy(GameObject.Find("BGMusic"));
        IconManager.Dispose();
        Destroy(GameObject.Find("IconManager"));

        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.CloseAd("banner");
        AndroidManager.FinishLevel("ppdfk", "");
        ADManager.Instance.OpenAd("game_out");
    }
  

    /// <summary>
    /// OpenWinPanel has already raised currentLevel. LevelUp must run before Initialize so that
    /// sub-level 1 of the new level is spawned, and BGColorChange then picks a new background.
    /// </summary>
    public void NextLevel()
    {
        ADManager.Instance.OpenAd("banner");
        ADManager.Instance.TJCustomEvent("tap_win", "next");
        canRevive = true;
        isChecked = true;

        player.start = true;
        winPanel.SetActive(false);

        ADCloseYuanSheng();

        LevelUp();
        Initialize();
        BGColorChange();

        if (isOpenPropPanel)
        {
            isOpenPropPanel = false;
            ADManager.Instance.IsAdReady("dj_mfzs");
        }
        else
        {
            isOpenPropPanel = true;
        }
    }

    /// <summary>
    /// Sets every sub-level icon back to white and hidden, and resets extra balls for the new
    /// level.
    /// </summary>
    void LevelUp()
    {
        currentsubLevel = 1;
        player.noOfExtraballs = 0;

        levelFrom.GetComponentInParent<Image>().color = red;
        levelTo.GetComponentInParent<Image>().color = grey;

        for (int i = 0; i < subLevelsImages.Length; i++)
        {
            subLevelsImages[i].color = Color.white;
            subLevelsImages[i].enabled = false;
        }
    }

    public void Play()
    {
        ADManager.Instance.OpenAd("banner");
        IconManager.Instance.CloseIcons();
        ADManager.Instance.TJCustomEvent("tap_home", "start");
        hudPanel.SetActive(true);
        menuPanel.SetActive(false);
        winPanel.SetActive(false);
        losePanel.SetActive(false);
        ADCloseYuanSheng();

        levelFrom.GetComponentInParent<Image>().color = red;
        player.start = true;
        isChecked = true;

        ADManager.Instance.IsAdReady("dj_mfzs");

    }

    /// <summary>
    /// The pending load is handed to BGMusic, which survives the reload; when the load is done it
    /// calls Play on the new ButtonCanvas, which skips the menu.
    /// </summary>
    public void Retry()
    {
        ADManager.Instance.TJCustomEvent("tap_lose", "restart");
        canRevive = true;
        isChecked = true;

        BGMusic.async = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Pauses the music, which ReviveGame resumes, and stops the countdown by clearing hasVideo.
    /// </summary>
    public void Revive()
    {
        //暂停背景音乐
        BGMusic.PauseMusic();

        ADManager.Instance.CloseAd("banner");
        ADManager.Instance.TJCustomEvent("tap_revive", "revive");
        ADManager.Instance.OpenAd("level_fail_mfzs");
        hasVideo = false;
    }

    /// <summary>
    /// Setting canRevive to false allows one revive per attempt; the countdown state is cleared and
    /// 10 balls are added.
    /// </summary>
    public void ReviveGame()
    {
        //恢复
        BGMusic.ResumeMusic();

        ADManager.Instance.OpenAd("banner");

        canRevive = false;

        loseTimerHolder = loseTimer;

        canStartCountDown = false;
        hasVideo = false;

        timerPanel.SetActive(false);

        player.AddBalls(10);

        player.start = true;
    }

    public void Pass()
    {
        ADManager.Instance.TJCustomEvent("tap_revive", "skip");
        timerPanel.SetActive(false);

        PostLose();
    }

    public void Confirm()
    {
        BackMenu();
    }

    public void Cancel()
    {
        player.pause = false;
        exitPanel.SetActive(false);
    }

    /// <summary>
    /// Changes the shared ball material, so every object using it shows the new texture.
    /// </summary>
    public void setBallSkin(int skinIndex)
    {
        ballMaterial.mainTexture = skinImages[skinIndex];

    }

    /// <summary>
    /// Also reapplies the saved skin, with index 0 when none is saved.
    /// </summary>
    void BGColorChange()
    {
        setBallSkin(PlayerPrefs.GetInt("CurUseSkinIndex", 0));

        int idx = Random.Range(0, bgs.Length);

        // The background sprite sits on the first child of the main camera.
        Camera.main.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = bgs[idx];

        // Indexes 0 to 4 also set obstacle and glass colours from the same index; if bgs holds
        // more sprites than that, a higher index keeps the previous colours.
        if (idx == 0)
        {
            obstacleMaterials.color = obstacleColors[0];
            glassMaterial.color = glassColors[0];
        }

        else if (idx == 1)
        {
            obstacleMaterials.color = obstacleColors[1];
            glassMaterial.color = glassColors[1];
        }

        else if (idx == 2)
        {
            obstacleMaterials.color = obstacleColors[2];
            glassMaterial.color = glassColors[2];
        }
        else if (idx == 3)
        {
            obstacleMaterials.color = obstacleColors[3];
            glassMaterial.color = glassColors[3];
        }

        else if (idx == 4)
        {
            obstacleMaterials.color = obstacleColors[4];
            glassMaterial.color = glassColors[4];
        }
    }

    /// <summary>
    /// On Escape, the Windows editor shows the exit panel and pauses. On Android, the native exit
    /// is used when supported; otherwise SceneIndex 1 opens an ExitUI, and any other value shows
    /// the exit panel, pauses and opens an ad.
    /// </summary>
    void getKeyboardEcs()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                exitPanel.SetActive(true);

                player.pause = true;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                // 安卓支持竖屏退出
                if (AndroidManager.IsSupportExit())
                {
                    AndroidManager.OpenExitGame();
                }
                else
                {
                    Debug.Log("砰砰打方块" + PlayerPrefs.GetInt("SceneIndex"));
                    if (PlayerPrefs.GetInt("SceneIndex") == 1)
                    {
                        exitUI = new ExitUI();
                        exitUI.SetActive(true);
                    }
                    else
                    {
                        exitPanel.SetActive(true);

                        player.pause = true;

                        ADManager.Instance.OpenAd("exit_game");
                    }
                }

            }
        }
    }

    private ExitUI exitUI;
}
