/*
 * Main menu that, once built, resets temporary skins on a new day, marks the game as not playing,
 * loads the scene for the saved level and wires the play, skin, wheel and back buttons. The wheel
 * button follows the rewarded ad: uiComplete hides it, and the _ready_success or _ready_fail
 * events that IsAdready triggers show or hide it. Every button leaves through close, which
 * disposes the menu and drops the ad listeners before the next screen opens.
 */
using System;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using DW;

public class MainUI_QQCMG:BaseSprite
{
    FairyGUI.GComponent btn_play;
    FairyGUI.GComponent backBtn;
    UIManager_QQCMG uiManager;
    FairyGUI.GComponent btn_skinInMain;
    FairyGUI.GComponent btn_zhuanPanInMain;
    public int testLevel = 1;
    string[] AdNames = new string[] { "rotary_mfzs" };
    private void IsAdready(object para)
    {
        ADManager.Instance.IsAdReady(AdNames[0]);
    }
    public void initEvent()
    {
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
    }
    public void removeEvent()
    {
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }
    private void home_mfzs_check_success(object _data)
    {
      
        Debug.Log("home_mfzs_check_success");

        btn_zhuanPanInMain.visible = true;
    }
    private void home_mfzs_check_fail(object _data)
    {
        Debug.Log("home_mfzs_check_fail");

        btn_zhuanPanInMain.visible = false;
    }

    public MainUI_QQCMG()
    {
        createUIAsync("MainView_QQCMG", "MainUI", uiComplete);
        initEvent();
        SoundManager_QQCMG._soundManager.play("Bgm");
        IsAdready(null);
    }

    /// <summary>
    /// Same exit path as the wheel's BackMenu: tear down, report the finished level, then load the
    /// main scene 0.15 seconds later.
    /// </summary>
    void onBackMenu()
    {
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
    //判断是不是同一天
    bool IsSameDay()
    {
        // Reads the last-spin day that the wheel writes; with nothing saved, the empty default
        // never equals a day number, so InitRewardSkin runs.
        string dateLastday = PlayerPrefs.GetString("dateLastdayQQCMG");
        DateTime dateTime = System.DateTime.Now;
        string dateToday = dateTime.Day.ToString();
        if (dateLastday == dateToday)
        {
            return true;
        }
        return false;
    }

    void InitRewardSkin()  //检测玩家限免状态
    {
        Debug.Log("InitRewardSkinInitRewardSkin");

        // Skins 0 to 15 in state 2 go back to 0, so temporary grants end on a new day.
        for (int i = 0; i < 16; i++)
        {
            if (PlayerPrefs.GetInt("itemIndexQQCMG" + i) == 2)
            {
                PlayerPrefs.SetInt("itemIndexQQCMG" + i, 0);
            }
        }
        //初始化itemindex皮肤状态
        if (!GameManager_QQCMG.isInitSkin)
        {
            // Once the GameManager flag is set, later new-day checks skip the reset of the
            // selected skin to index 0.
            GameManager_QQCMG.isInitSkin = true;
            PlayerPrefs.SetInt("SkinItemClickQQCMG", 0);
            GameManager_QQCMG.itemClick = PlayerPrefs.GetInt("SkinItemClickQQCMG", 0);
        }
    }
    void uiComplete(System.Object _data)
    {
        if (!IsSameDay()) { InitRewardSkin(); }
        GameManager_QQCMG.GameState = 2;
        ADManager.Instance.CloseAd("banner");
        GameManager_QQCMG.isPlaying = false;
        judgeLevel();
        btn_play = mainView.GetChild("btn_play").asCom;
        btn_play.onClick.Add(btn_playOnClick);
        backBtn = mainView.GetChild("backBtn").asCom;
        btn_skinInMain = mainView.GetChild("btn_skinInMain").asCom;
        btn_skinInMain.onClick.Add(btn_skinInMainOnClick);
        btn_zhuanPanInMain = mainView.GetChild("btn_zhuanPanInMain").asCom;
        btn_zhuanPanInMain.onClick.Add(btn_zhuanPanInMainOnClick);
        // Hides the wheel button until an ad readiness answer arrives.
        home_mfzs_check_fail(null);
        IsAdready(null);
        // When the stored SceneIndex is 1, the back button is hidden, although its click handler
        // is still attached.
        if (PlayerPrefs.GetInt("SceneIndex") == 1)
        {
            backBtn.visible = false;
        }
        backBtn.onClick.Add(onBackMenu);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    void BackMenu(object _data)
    {
        SoundManager_QQCMG.PlayBtn();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        onBackMenu();
    }
    void judgeLevel()
    {
        int level = PlayerPrefs.GetInt("LevelQQCMG");
        if (PrefabManager_QQCMG._Instance.isTestLevel)//测试关卡代码
        {
            level = PrefabManager_QQCMG._Instance.testLevel;
        }
        Debug.Log("kkkkkkkkkkkkkklevel"+level);
        // Same level rule as the loading screen, except that the random branch starts once the
        // level exceeds Const.totalLevel; the random scene is again 30 to Const.totalLevel - 1.
        if (level > Const.totalLevel)//随机加载
        {
            int randomNum = UnityEngine.Random.Range(30, Const.totalLevel);
            string levelS = randomNum.ToString();
            GameManager_QQCMG.curLevel = level;
            SceneManager.LoadScene(levelS);
        }
        if(level <= Const.totalLevel)//顺序加载  
        {
            string levelS = level.ToString();
            GameManager_QQCMG.curLevel = level;
            SceneManager.LoadScene(levelS);
        }
    }

    void showUI(System.Object param)
    {
        mainView.visible = true;
        IsAdready(null);
    }
    void close()
    { 
        GameManager_QQCMG.isPlaying = false;
        dispose();
        removeEvent();
    }
    public void btn_playOnClick()
    {
        // A stored level of 0, which is also the value when nothing is saved, creates the guide
        // singleton before the menu closes.
        if (PlayerPrefs.GetInt("LevelQQCMG") == 0)//如果是第一关，则开启提示层
        {
            GuideUI_QQCMG.Instance();
        }
        close();
        SoundManager_QQCMG._soundManager.play("Btn");
        // The game UI is reached through GameManager's UIManager, and InitStepDataAndShow receives
        // false.
        uiManager = GameManager_QQCMG.Instance.GetUIManager();
        uiManager.showGameUI(null);
        uiManager.GetGameUI().InitStepDataAndShow(false);
    }
    public void btn_skinInMainOnClick()
    {
        SoundManager_QQCMG.PlayBtn();
        close();
        GameObject.FindObjectOfType<UIManager_QQCMG>().ShowSkinUI();
    }
    public void btn_zhuanPanInMainOnClick()
    {
        SoundManager_QQCMG.PlayBtn();
        close();
        GameObject.Find("GameManager").SetActive(false);//主页的转盘领取按钮进入转盘页面时，出现两个转盘页面的问题现在解决  两个转盘页面一起显示
        GameObject.Find("Ball").transform.position = new Vector3(0, -20, 0);

        GameObject.FindObjectOfType<UIManager_QQCMG>().ShowZhuanPanUI();
    }
}
