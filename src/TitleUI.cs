/*
 * Runs the title screen: Start loads the saved player name into the input field and subscribes to
 * StateManager transitions, so the title objects show when Title starts and hide when Matching or
 * CountDown starts. Start also wires the settings and reward-ad buttons. The reward button is
 * hidden on every enable and is shown only by isAdReady. OpenVideo then grants one extra life, and
 * only when the player has none. The buttons move the game between StateManager states. backHome
 * disposes ADManager, IconManager and StateManager before loading the hub scene.
 */
using UnityEngine;
using HyperCasual;
using HyperCasual.Storages;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class TitleUI : SingletonMonoBehaviour<TitleUI>
{
    [SerializeField] private BallHolderController Player;
    [SerializeField] private InputField PlayerNameField;
    [SerializeField] private Image Blind;
    [SerializeField] GameObject TitleScene;
    [SerializeField] GameObject hasNewSkinIcon;
    [SerializeField] Button OpenSettingButton;
    [SerializeField] Button PreviousRewardButton;
    [SerializeField] GameObject ExtendLifeViewer;
    private KeyValueStore dataStore;
    private void OnEnable()
    {
        Physics.gravity = new Vector3(0, -59.8f, 0); 
        
        // Invoke looks the method up by its string name, so renaming IsDjmfzs silently stops this
        // delayed call.
        Invoke("IsDjmfzs", 0.5f);
        PreviousRewardButton.gameObject.SetActive(false);
    }
    
    void IsDjmfzs()
    {
        Debug.Log("准备视频广告");
        ADManager.Instance.IsAdReady("dj_mfzs");
        ADManager.Instance.CloseAd("banner");
        IconManager.Instance.CloseIcons();
    }
    public void isAdReady()
    {
        PreviousRewardButton.gameObject.SetActive(true);
    }
    private void Start()
    {
        Debug.Log(Application.persistentDataPath);
        // GetInt returns 0 when the key is missing, so the back button is hidden only when
        // SceneIndex was stored as 1. The Find path must match the hierarchy exactly, or Find
        // returns null and the call throws.
        if (PlayerPrefs.GetInt("SceneIndex") == 1)
        {
            GameObject.Find("UI/TitleUI/BackBtn").gameObject.SetActive(false);
        }

        Blind.gameObject.SetActive(true);
        TitleScene.SetActive(true);
        // dataStore must be assigned here before OnChangedName runs, because that method writes
        // through it.
        dataStore = KeyValueStore.Get("DefaultKVS");
        Player.PlayerName = dataStore.Get<string>("PlayerName");
        PlayerNameField.text = Player.PlayerName;

        StateManager.Title.OnStart.Subscribe(_ =>
        {
            TitleScene.SetActive(true);
            Blind.gameObject.SetActive(false);
            gameObject.SetActive(true);
            hasNewSkinIcon.SetActive(SkinUI.Instance.HasUnusedSkin);
            // The life marker is shown only while the player holds a life, and it replays its drop
            // animation every time Title starts.
            var hasExtendLife = Player.LifeCount > 0;
            ExtendLifeViewer.SetActive(hasExtendLife);

            if(hasExtendLife)
            {
                // The marker jumps one unit up and bounces back to where it was over 1.2 seconds;
                // a marker at y=2 jumps to 3 and settles at 2.
                var pos = ExtendLifeViewer.transform.position;
                ExtendLifeViewer.transform.position = pos+Vector3.up*1.0f;
                ExtendLifeViewer.transform.DOMoveY(pos.y, 1.2f).SetEase(Ease.OutElastic);

            }
        });
        //注册监听退出游戏
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        StateManager.Matching.OnStart.Subscribe(_ =>
        {
           gameObject.SetActive(false);
        });
        StateManager.CountDown.OnStart.Subscribe(_ =>
        {
            TitleScene.SetActive(false);
        });

        OpenSettingButton.onClick.AddListener(() =>
        {
            StateManager.Instance.ShiftTo(StateManager.SettingUI);
        });

        PreviousRewardButton.onClick.AddListener(() =>
        {
            Debug.Log("播放免死一次视频");
            ADManager.Instance.OpenAd("dj_mfzs");
        });
    }
    public void OpenVideo()//失败免死一次
    {
        Debug.Log("视频播放成功获得免死一次");
        // Returning when a life is already held keeps the count from going above one and leaves
        // the button visible.
        if (Player.LifeCount != 0)
        {
            return;
        }
        var pos = ExtendLifeViewer.transform.position;
        ExtendLifeViewer.transform.position = pos + Vector3.up * 1.0f;
        ExtendLifeViewer.SetActive(true);
        ExtendLifeViewer.transform.DOMoveY(pos.y, 1.2f).SetEase(Ease.OutElastic);
        Player.LifeCount = 1;
        PreviousRewardButton.gameObject.SetActive(false);
        Debug.Log("gggggggg" + Player.LifeCount);
    }
    //监听BackMenu
    void BackMenu(System.Object data)
    {
        // The listener removes itself once the back action can run, so BackMenu acts at most once per registration.
        if (Time.timeSinceLevelLoad <= 1)
        {
            return;
        }
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        backHome();
    }

    //安卓回退点击主菜单
    public void backHome()
    {
        //这一步是为了兼容Android返回
        if (Time.timeSinceLevelLoad > 1)
        {
            EventManager.GetInstance.DispatchEvent("RemoveRollBallEvent", null);
            ADManager.Dispose();
            Destroy(GameObject.Find("ADManager"));
            IconManager.Dispose();
            Destroy(GameObject.Find("IconManager"));
            StateManager.Instance.Dispose();
            SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
            ADManager.Instance.CloseAd("banner");
            AndroidManager.FinishLevel("gxqdzz", "");
            ADManager.Instance.OpenAd("game_out");
        }
    }

    public void openGift()
    {
        // This call needs a GameObject named ADManager with a UIManager_RollBall component, or it
        // throws.
        GameObject.Find("ADManager").GetComponent<UIManager_RollBall>().InitGiftUI();
    }

    public void OnClickStartButton()
    {
        SkinDaManager.getInst.IsLeftCount = false;
        IconManager.Instance.CloseIcons();
        ADManager.Instance.OpenAd("banner");
        PlayerStateController.Instance.setController();
        StateManager.Instance.ShiftTo(StateManager.Matching);
    }

    public void OnChangedName()
    {
        Player.PlayerName = PlayerNameField.text;
        // The name is stored on every field change, so the next Start reloads it.
        dataStore.Set("PlayerName", Player.PlayerName);
    }

    public void OnClickSkinButton()
    {
        StateManager.Instance.ShiftTo(StateManager.SkinUI);
    }
}
