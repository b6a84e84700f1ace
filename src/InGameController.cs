using Gravity.ColorRoad;
using Gravity.DataBinding;
using MK.Glow;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

public class InGameController : BindableMonoBehaviour
{
    public const string BindName = "InGameController";

    public CameraFollower cameraFollower;
    public BallMoveController ballMoveController;

    public InGameMenuViewModel inGameMenuViewModel;//游戏内菜单ViewModel
    public SettlementViewModel settleMentViewModel;//游戏结算ViewModel
    public LevelChooseViewModel levelChooseViewModel;//关卡选择ViewModel
    public StageManager stageManager;  //时空轨道碎片系统
    public FailedDetection failedFloor;//失败眩晕碎片
    public CollectionItem tempCollection;//临时存放获取的碎片列表
    public Skybox skyBox;

    public Coroutine countDownInSettlement;

    public MKGlowFree MainCameraMK;
    public MKGlowFree UICameraMK;
    public MKGlowFree TopUICameraMK;

    private float timer = 0.0f;
    private string timeCounter;
    private Dictionary<string, MKGlowFree> mkGlowDictionary;

    public float Timer
    {
        get { return timer; }
        set { SetProperty(ref timer, value); }
    }

    public string FragmentNum
    {
        get { return fragmentNum; }
        set { SetProperty(ref fragmentNum, value); }
    }

    public string FragmentName
    {
        get { return fragmentName; }
        set { SetProperty(ref fragmentName, value); }
    }

    public string TimeCounter
    {
        get { return timeCounter; }
        set { SetProperty(ref timeCounter, value); }
    }

    public string LevelNum
    {
        get { return levelNum; }
        set { SetProperty(ref levelNum, value); }
    }

    public GameObject player;
    public GameObject signButton;
    public GameObject triumphEffect;//完成关卡的庆祝特效
    public GameObject fallingCollideEffect;//落地特效
    public GameObject collideEffect;//撞击特效

    public Transform destinationTransform;//目的地的位置
    public Transform playerSpawnTransform;
    public Transform PlayerSpawnTransform
    {
        get { return playerSpawnTransform; }
    }
    public Transform playerTransform;
    public Transform PlayerTransform
    {
        get { return playerTransform; }
    }

    public Material fogMaterial;
    public Material mirrorMaterial;
    public Material lightMaterial;

    public int goldReward;

    private ScreenState currentScreenState;

    public bool IsShowBackButton
    {
        get { return isShowBackButton; }

        set { SetProperty(ref isShowBackButton, value); }
    }

    public bool HaveGetDoubleReward
    {
        get { return haveGetDoubleReward; }
        set { SetProperty(ref haveGetDoubleReward, value); }
    }
    public bool IsShowSkipButton
    {
        get { return isShowSkipButton; }

        set { SetProperty(ref isShowSkipButton, value); }
    }

    public int maxPlayTime = 99;
    public float reviveTimerRecord;

    private string fragmentNum = "X0";
    private string fragmentName;
    private string levelNum;

    private bool isShowBackButton = true;
    private bool isShowSkipButton = true;
    public bool haveGetDoubleReward = false;

    public ScreenState CurrentScreenState
    {
        get { return currentScreenState; }
        set
        {
            // SetProperty returns true only when the value actually changes. Setting the same
            // state again therefore skips all the side effects below.
            if (SetProperty(ref currentScreenState, value))
            {
                switch (CurrentScreenState)
                {
                    case ScreenState.None:
                        {
                            ClearAllEffects();
                            break;
                        }
                    case ScreenState.InMenu:
                        {
                            timer = 0f;
                            // A time scale of 0 freezes physics and scaled time while a menu is
                            // open. The InGame state restores it through ClearAllEffects.
                            Time.timeScale = 0f;
                            break;
                        }
                    case ScreenState.InLevelMenu:
                        {
                            timer = 0f;
                            Time.timeScale = 0f;
                            break;
                        }
                    case ScreenState.InGame:
                        {
                            IsShowBackButton = true;
                            ClearTriumphEffect();
                            ballMoveController.currentState = BallState.Initial;
                            ClearAllEffects();
                            break;
                        }
                    case ScreenState.Settlement:
                        {
                            // The elapsed time is kept in reviveTimerRecord before the timer is
                            // reset, so the run's time is not lost.
                            reviveTimerRecord = timer;
                            timer = 0f;
                            if (!settleMentViewModel.WinOrLose)
                            {
                                ScreenManagerEx.Instance.PushState("SettlementMenu");
                                SettlementShow();
                                ADInstance.Instance.IsWin = false;
                                Debug.Log("ssssssssssssssssssssbai");
                                ADManager.Instance.IsAdReady("level_fail_mfzs");
                            }
                            else
                            {
                                // On a win the results screen is delayed (see DelayToPlayEX) so
                                // the celebration can play first. On a loss the results open at
                                // once.
                                StartCoroutine("DelayToPlayEX");
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
        }
    }

    public ICommand BackButtonInGame { get; set; }
    public ICommand FragmentMessageBoxConfirm { get; set; }
    public ICommand SkipLevelButton { get; set; }

    /// <summary>
    /// InGameController的全局管理器实例,类似GameObject.Find;
    /// </summary>
    public static InGameController Instance
    {
        get
        {
            // Falls back to a scene search when the cached reference is missing or destroyed,
            // because Unity objects compare to false once destroyed.
            if (!instance)
            {
                instance = FindObjectOfType(typeof(InGameController)) as InGameController;
                if (!instance)
                    Debug.Log("Can not find InGameController instance.");
            }

            return instance;
        }
    }

    private static InGameController instance;
    private void Awake()
    {
        // Assigned in Awake so other objects can reach the instance from their Start. OnDisable
        // clears it, and a later access then searches the scene again.
        instance = this;
        tempCollection = new CollectionItem();
        mkGlowDictionary = new Dictionary<string, MKGlowFree>();
        // Initialize runs in Awake and uses mkGlowDictionary through InitializeGlowDic, so the
        // dictionary must be created first. It also needs settleMentViewModel and skyBox to be
        // assigned in the inspector.
        Initialize();
    }
    private void OnDisable()
    {
        instance = null;
    }

    private void Start()
    {
        // DisableMK only works after InitializeGlowDic has filled the dictionary in Awake, which
        // is why this runs in Start.
        DisableMK("UICamera");
        DisableMK("TopUICamera");
        BackButtonInGame = new RelayCommand(() =>
        {
            ScreenManagerEx.Instance.OpenPanel("ExitingToMainMenu");
            GameAudioManager.Instance.StopSingleAudio("rolling");
            GameAudioManager.Instance.PlaySingleAudio("open");
            OpenReturnMainMenuAd();
            PauseGame();
        });

        FragmentMessageBoxConfirm = new RelayCommand(FragmentSettlement);
        SkipLevelButton = new RelayCommand(PlaySkipLevelVideoAds);
        // The bindable commands are created before this object is registered as a binding source.
        BindingManager.Instance.AddSource(this, BindName);

        // 注册玩家视频观看成功消息
        EventManager.GetInstance.AddEventListener("pass_mfzs_video_success", watchFun1);
    }

    private void Update()
    {
        if (currentScreenState != ScreenState.InGame)
            return;
        UpdateTimeConsume();
    }

    private void OnDestroy()
    {
        BindingManager.Instance.RemoveSource(this);
        EventManager.GetInstance.RemoveEventListener("pass_mfzs_video_success", watchFun1);
    }

    /// <summary>
    /// Builds the "MM:SS:CC" display from the running timer. The last field holds hundredths, not
    /// milliseconds. For example, timer 75.37 gives minute 1, second 75-60=15 and hundredths 37, so
    /// the text is "01:15:37".
    /// </summary>
    private void UpdateTimeConsume()
    {
        timer += Time.deltaTime;
        int minute = (int)(timer / 60);
        int second = (int)timer;
        int millisecond = (int)((timer - (int)timer) * 100);

        // Once minutes reach maxPlayTime (99 by default), each field is clamped to 99. When all
        // three have hit the cap, the method returns before writing the text, so the display
        // freezes at its last value. The timer itself keeps counting.
        if (minute >= maxPlayTime)
        {
            minute = maxPlayTime;
            if (second >= maxPlayTime)
            {
                second = maxPlayTime;
                if (millisecond >= maxPlayTime)
                {
                    millisecond = maxPlayTime;
                    return;
                }
            }
        }

        // Under 60 seconds, (int)timer already is the second field. Past that, whole minutes are
        // taken off so seconds wrap back to 0-59.
        if (timer > 59)
            second = (int)(timer - (60 * minute));
        TimeCounter = string.Format("{0:00}:{1:00}:{2:00}", minute, second, millisecond);
    }
    private void Initialize()
    {
        int currentLevel = BagManager.Instance.StateMsg.CurrentLevelID;
        ClientService.Instance.ServerService.SetCurrentLevel(currentLevel);
        if (PlayerCharacter.Instance.PlayerMsg.SignDays == 7)
        {
            signButton.SetActive(false);
        }
        SetLevelSkyBox(currentLevel);
        InitializeGlowDic();
        LevelNum = "" + currentLevel;

        Debug.Log("currentLevel is " + currentLevel);
        LevelData levelData;
        // An unknown ID is only logged. levelData stays null, and reading LevelPath below then
        // throws.
        if (!GameDataSet.Instance.levelDataDictionary.TryGetValue(currentLevel, out levelData))
            Debug.Log("invalid ID,initializing.");

        LevelItem levelItem;
        if (!BagManager.Instance.StateMsg.LevelItems.TryGetValue(currentLevel, out levelItem))
        {
            Instance.settleMentViewModel.IsShowHistoryTime = false;
        }
        else
        {
            Instance.settleMentViewModel.IsShowHistoryTime = true;
            Instance.settleMentViewModel.LimitTime = levelItem.TimeConsume;
        }

        string path = levelData.LevelPath;

        Debug.Log("Resources.Load3" + path);
        // LevelPath is expected to contain a '/'. The asset name is taken from the segment after
        // the first slash.
        string[] strings = path.Split('/');
        var level = PayManager.ab.LoadAsset(strings[1]);

        // The level is instantiated first so the "PlayerHolder" and "Player" tagged objects exist
        // for the lookups that follow.
        Instantiate(level, InGameLevelController.Instance.levelHolder);
        stageManager = FindObjectOfType<StageManager>();
        playerSpawnTransform = GameObject.FindGameObjectWithTag("PlayerHolder").GetComponent<Transform>();
        if (!playerSpawnTransform)
            Debug.Log("Can't find PlayerHolder!");
        LoadPlayerData();
        ballMoveController = GameObject.FindGameObjectWithTag("Player").GetComponent<BallMoveController>();
        // Ends in the InMenu state, which resets the timer and pauses time until play starts.
        CurrentScreenState = ScreenState.InMenu;
    }
    private void InitializeGlowDic()
    {
        // Dictionary.Add throws on a duplicate key, so this may run only once per instance.
        mkGlowDictionary.Add("MainCamera", MainCameraMK);
        mkGlowDictionary.Add("UICamera", UICameraMK);
        mkGlowDictionary.Add("TopUICamera", TopUICameraMK);
    }
    private void FragmentSettlement()
    {
        ScreenManagerEx.Instance.ClosePanel("GetFragmentMessageBox");
        GameAudioManager.Instance.PlaySingleAudio("close");
        List<string> tempFragments = tempCollection.FragmentNames;
        int tempFragNum = tempFragments.Count;
        FragmentNum = "X" + tempFragNum;
        settleMentViewModel.FragmentNum = "" + tempFragNum;
        foreach (var name in tempFragments)
        {
            ClientService.Instance.ServerService.SetUserCollectionsItem("Fragment", name);
        }
        List<string> tempGolds = tempCollection.GoldNames;
        foreach (var name in tempGolds)
        {
            ClientService.Instance.ServerService.SetUserCollectionsItem("Gold", name);
        }
        if (tempGolds.Count > 0)
        {
            // This path pays 50 per gold item, unlike the 40 per item paid in SettlementShow.
            int tempGoldNum = tempGolds.Count * 50;
            ClientService.Instance.ServerService.SetUserGold(tempGoldNum);
        }

        SetRandomFragment();
    }
    private void SetRandomFragment()
    {
        List<AvatarData> tempAvatars = new List<AvatarData>();
        foreach (var data in GameDataSet.Instance.avatarDataDictionary)
        {
            if (data.Value.UnlockType == UnlockType.Fragment)
            {
                tempAvatars.Add(data.Value);
            }
        }

        // Random.Range with int bounds excludes the upper bound, so the index stays within the
        // list. If no avatar unlocks by fragments, the list is empty and indexing throws.
        int randomPos = UnityEngine.Random.Range(0, tempAvatars.Count);
        AvatarData randomAvatarData = tempAvatars[randomPos];
        FragmentName = randomAvatarData.ItemBgName;
        ClientService.Instance.ServerService.SetUserFragments(randomAvatarData.ItemID, Instance.tempCollection.FragmentNames.Count);

    }

    private void AnalyticsForLevelPass(int levelID)
    {
        if (levelID == 40)
        {
            AnalyticsManager.Instance.SendEvent("FortienthLevelPass");
        }
        else if (levelID == 60)
        {
            AnalyticsManager.Instance.SendEvent("SixtienthLevelPass");
        }
        else if (levelID == 80)
        {
            AnalyticsManager.Instance.SendEvent("EightienthLevelPass");
        }
    }

    /// <summary>
    /// Waits 1.4 seconds of scaled time, so a time scale of 0 would stall it. Then it opens the
    /// results screen, flags the win for ads and fills in the results.
    /// </summary>
    private IEnumerator DelayToPlayEX()
    {
        yield return new WaitForSeconds(1.4f);
        ScreenManagerEx.Instance.PushState("SettlementMenu");
        ADInstance.Instance.IsWin = true;
        Debug.Log("ssssssssssssssssssssli");
        ADManager.Instance.OpenAd("level_win");
        SettlementShow();
    }

    private void watchFun1(object ob)
    {
        Debug.Log("关卡跳过视频播放成功");
        AdvertisementItem item = GameDataSet.Instance.GetAdvertisementItemData(AdCategory.SkippedLevel);
        if (!AdvertisementManager.Instance.IsRewardVideoAvailable(item.AdSceneID))
        {
            return;
        }
        // The level is skipped only when the rewarded video reports Finished. If the chosen level
        // has no saved entry, it is first unlocked with the placeholder time "__:__:__", then the
        // next level is loaded and stored as current.
        AdvertisementManager.Instance.Show(item.AdSceneID, item.ItemAdsType, (result) =>
        {
            if (result == AdsResult.Finished)
            {
                int choosedID = BagManager.Instance.StateMsg.ChooseLevelID;
                if (!BagManager.Instance.StateMsg.LevelItems.ContainsKey(choosedID))
                {
                    ClientService.Instance.ServerService.UnlockLevel(choosedID, "__:__:__");
                    InGameLevelController.Instance.LoadLevel(choosedID + 1);
                    ClientService.Instance.ServerService.SetCurrentLevel(choosedID + 1);
                }
                else
                {
                    InGameLevelController.Instance.LoadLevel(choosedID + 1);
                    ClientService.Instance.ServerService.SetCurrentLevel(choosedID + 1);
                }
            }
        });
    }


    private void PlaySkipLevelVideoAds()
    {
        Debug.Log("播放关卡跳过视频");
        ADManager.Instance.OpenAd("pass_mfzs");
    }


    private void OpenLevelSuccessAd()
    {
    }

    public void OpenReturnMainMenuAd()
    {
    }

    public void ClearAllEffects()
    {
        Time.timeScale = 1f;
    }

    public void ClearTempCollections()
    {
        // Clears the per-run collected gold and fragment names so that nothing is counted again in
        // the next run.
        tempCollection.GoldNames.Clear();
        tempCollection.FragmentNames.Clear();
    }

    public void SettlementShow()
    {
        Debug.Log("进入胜利方法");
        int choosedLevelID = BagManager.Instance.StateMsg.ChooseLevelID;
        settleMentViewModel.TimeConsume = TimeCounter;
        // The fragment box opens whenever any fragment was collected, on a win or a loss.
        if (tempCollection.FragmentNames.Count > 0)
        {
            ScreenManagerEx.Instance.OpenPanel("GetFragmentMessageBox");
        }

        LevelData levelData;
        if (!GameDataSet.Instance.levelDataDictionary.TryGetValue(choosedLevelID, out levelData))
        {
            Debug.Log("SettlementShow: Invalid levelID.(GameDataSet)");
            return;
        }
        settleMentViewModel.LimitTime = levelData.PerfectTime;
        LevelItem levelItem;
        if (BagManager.Instance.StateMsg.LevelItems.TryGetValue(choosedLevelID, out levelItem))
        {
            settleMentViewModel.HistoryPerfectTime = levelItem.TimeConsume;
        }
        else
        {
            Debug.Log("SettlementShow: Invalid levelID.(BagManager)");
            if (settleMentViewModel.WinOrLose)
            {
                settleMentViewModel.HistoryPerfectTime = TimeCounter;
            }
            else
            {
                settleMentViewModel.HistoryPerfectTime = "__:__:__";
            }
        }

        List<string> tempFragments = tempCollection.FragmentNames;
        FragmentNum = "X" + tempFragments.Count;

        if (BagManager.Instance.StateMsg.LevelItems.ContainsKey(choosedLevelID))
        {
            settleMentViewModel.HasPassLevel = true;
        }
        else
        {
            settleMentViewModel.HasPassLevel = false;
        }

        bool hasAccomplishedCurrentLevel = settleMentViewModel.WinOrLose;
        // On a loss only the summary fields above are filled. No gold is paid and no time is
        // saved.
        if (!hasAccomplishedCurrentLevel)
        {
            return;
        }

        Debug.Log("@888888888888888888888888888888888");

        // The double-reward offer is shown only when the network is reachable and a rewarded video
        // for that placement is ready.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            settleMentViewModel.IsShowDoubleReward = false;
        }
        else
        {
            AdvertisementItem item = GameDataSet.Instance.GetAdvertisementItemData(AdCategory.DoubleReward);
            if (!AdvertisementManager.Instance.IsRewardVideoAvailable(item.AdSceneID))
            {
                settleMentViewModel.IsShowDoubleReward = false;
            }
            else
            {
                settleMentViewModel.IsShowDoubleReward = true;
            }
        }
        AnalyticsForLevelPass(choosedLevelID);
        levelChooseViewModel.UpdateProperty("CurrentLevelIndex");
        goldReward = 0;
        // The level's configured gold is paid only on the first clear. Each collected gold item
        // adds 40 here. For example, 3 golds on a first clear with GoldReward 100 pays 220.
        if (!BagManager.Instance.StateMsg.LevelItems.ContainsKey(choosedLevelID))
        {
            goldReward += levelData.GoldReward;
        }

        int tempGoldNum = tempCollection.GoldNames.Count;
        if (tempGoldNum > 0)
        {
            goldReward += tempGoldNum * 40;
        }

        settleMentViewModel.GoldNum = "" + (goldReward);
        if (goldReward > 0)
        {
            ClientService.Instance.ServerService.SetUserGold(goldReward);
        }
        // A level whose ID equals the number of configured levels is treated as the last one. It
        // has no next level to hand over, so its time is saved unconditionally and HasPassLevel is
        // set false.
        if (choosedLevelID == GameDataSet.Instance.levelDataDictionary.Count)
        {
            if (hasAccomplishedCurrentLevel)//最后一关特殊处理计算
            {
                settleMentViewModel.HasPassLevel = false;
                ClientService.Instance.ServerService.UnlockLevel(choosedLevelID, TimeCounter);
            }
        }
        else
        {
            settleMentViewModel.HasPassLevel = true;
            // Two SetCurrentLevel calls run back to back when the next level has no saved entry
            // yet. The second call leaves the chosen level as the current one.
            if (!BagManager.Instance.StateMsg.LevelItems.ContainsKey(choosedLevelID + 1))
            {
                ClientService.Instance.ServerService.SetCurrentLevel(choosedLevelID + 1);
                ClientService.Instance.ServerService.SetCurrentLevel(choosedLevelID);
            }

            // With no saved entry for this level, the first win always saves the time.
            if (levelItem == null)
            {
                Debug.Log("levelItem is null.");
                SettleRewardAndSaveData();
            }
            else//存在历史纪录
            {
                // Both strings are "MM:SS:CC". The parts are compared as numbers, minutes first,
                // then seconds, then hundredths. Only a strictly faster run reaches
                // SettleRewardAndSaveData; an equal time keeps the stored record.
                string[] timeRecord = timeCounter.Split(':');
                string[] timeHistory = levelItem.TimeConsume.Split(':');
                int minuteRecord = int.Parse(timeRecord[0]), secondRecord = int.Parse(timeRecord[1]), millisecondRecord = int.Parse(timeRecord[2]);
                int minuteHistory = int.Parse(timeHistory[0]), secondHistory = int.Parse(timeHistory[1]), millisecondHistory = int.Parse(timeHistory[2]);

                if (minuteRecord < minuteHistory)
                {
                    SettleRewardAndSaveData();
                }
                else if (minuteRecord == minuteHistory)
                {
                    if (secondRecord < secondHistory)
                    {
                        SettleRewardAndSaveData();
                    }
                    else if (secondRecord == secondHistory)
                    {
                        if (millisecondRecord < millisecondHistory)
                        {
                            SettleRewardAndSaveData();
                        }
                    }
                }
            }
        }

    }
    public void SettleRewardAndSaveData()
    {
        int choosedLevelID = BagManager.Instance.StateMsg.ChooseLevelID;
        settleMentViewModel.HistoryPerfectTime = TimeCounter;
        ClientService.Instance.ServerService.UnlockLevel(choosedLevelID, TimeCounter);
    }
    public void ResetWhenLoadLevel()
    {
        goldReward = 0;
        // After a level reload, the spawn point and ball are found again because the old
        // references point to objects from the previous level.
        playerSpawnTransform = GameObject.FindGameObjectWithTag("PlayerHolder").GetComponent<Transform>();
        if (!playerSpawnTransform)
            Debug.Log("Can't find PlayerHolder!");
        LoadPlayerData();
        // Re-parents the newly loaded player under the spawn holder.
        player.transform.parent = PlayerSpawnTransform;
        Instance.haveGetDoubleReward = false;
        settleMentViewModel.UpdateProperty("HaveGetDoubleReward");
        cameraFollower.ResetCamera();
        ballMoveController = GameObject.FindGameObjectWithTag("Player").GetComponent<BallMoveController>();
    }
    public void SetLevelSkyBox(int levelID)
    {
        LevelData levelData;
        // The lookup results are not checked. An unknown level or level type leaves a null entry,
        // and reading from it throws.
        GameDataSet.Instance.levelDataDictionary.TryGetValue(levelID, out levelData);
        LevelColorData levelColorData;
        GameDataSet.Instance.levelColorDictionary.TryGetValue(levelData.LevelType, out levelColorData);

        Material mt = Resources.Load(levelColorData.SkyBoxPath) as Material;
        skyBox.material = mt;
        ChangeFogMaterial(levelColorData.FogColor, levelColorData.Fog_Color);
        ChangeLightMaterial(levelColorData.LightMainColor, levelColorData.LightGlowColor);
    }
    public void ChangeFogMaterial(string hexFogColor, string hexFog_Color)
    {
        Color fogColor;
        Color _fogColor;
        // TryParseHtmlString needs a leading '#' for hex codes, so it is added to the raw hex
        // text. If parsing fails, the out color is left at default.
        ColorUtility.TryParseHtmlString("#" + hexFogColor, out fogColor);
        ColorUtility.TryParseHtmlString("#" + hexFog_Color, out _fogColor);
        fogMaterial.SetColor("_Color", _fogColor);
        fogMaterial.SetColor("_FogColor", fogColor);
    }
    public void ChangeMirrorMaterial()
    {

    }
    public void ChangeLightMaterial(string main, string glow)
    {
        Color lightMain;
        Color lightGlow;
        ColorUtility.TryParseHtmlString("#" + main, out lightMain);
        ColorUtility.TryParseHtmlString("#" + glow, out lightGlow);
        lightMaterial.SetColor("_Color", lightMain);
        lightMaterial.SetColor("_MKGlowColor", lightGlow);
    }

    public void LoadPlayerData()
    {
        // Every call creates a new ball instance under the spawn point.
        UnityEngine.Object playerResource = Resources.Load("Player/Player1", typeof(GameObject));
        player = Instantiate(playerResource, PlayerSpawnTransform) as GameObject;
        player.transform.localPosition = Vector3.zero;
        playerTransform = player.transform;
        MeshRenderer playerMesh = playerTransform.GetComponent<MeshRenderer>();
        SetAvatar(playerMesh);
    }
    public void SetAvatar(MeshRenderer playerMesh)
    {
        // A missing renderer or an unknown avatar ID leaves the prefab's own material on the ball.
        if (playerMesh == null)
        {
            Debug.Log("Have no searching the playerMesh.");
            return;
        }
        string currentAvatarID = PlayerCharacter.Instance.CurrentAvatar;
        AvatarData avatarData;
        if (!GameDataSet.Instance.avatarDataDictionary.TryGetValue(currentAvatarID, out avatarData))
        {
            Debug.Log("Invalid avatarID.LoadPlayerData");
            return;
        }
        playerMesh.material = Resources.Load(avatarData.MaterialPath) as Material;
    }
    public void PlayTriumphEffect()
    {
        triumphEffect.gameObject.SetActive(true);
        Vector3 tempPos = ballMoveController.transform.position;
        triumphEffect.gameObject.transform.position = tempPos;
        triumphEffect.gameObject.GetComponent<ParticleSystem>().Play();
    }
    public void ClearTriumphEffect()
    {
        triumphEffect.gameObject.SetActive(false);
    }
    public void PlayCollideFloorEffect()
    {
        Vector3 tempPos = ballMoveController.transform.position;
        fallingCollideEffect.gameObject.transform.position = tempPos;
        fallingCollideEffect.gameObject.GetComponent<ParticleSystem>().Play();
    }
    public void ClearCollideFloorEffect()
    {
        fallingCollideEffect.gameObject.GetComponent<ParticleSystem>().Clear();
    }

    public void PlayCollideWallEffect(Vector3 pos)
    {
        collideEffect.gameObject.transform.position = pos;
        collideEffect.gameObject.GetComponent<ParticleSystem>().Play();
    }

    public void PauseGame()
    {
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
    }

    public void EnableMk(string itemName)
    {
        MKGlowFree item;
        // Valid names are only "MainCamera", "UICamera" and "TopUICamera".
        if (!mkGlowDictionary.TryGetValue(itemName, out item))
        {
            Debug.Log("Incorrect itemName!");
            return;
        }
        item.enabled = true;
    }

    public void DisableMK(string itemName)
    {
        MKGlowFree item;
        if (!mkGlowDictionary.TryGetValue(itemName, out item))
        {
            Debug.Log("Incorrect itemName!");
            return;
        }
        item.enabled = false;
    }

}
