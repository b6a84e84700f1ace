/*
 * Drives the main menu. Start creates the button commands, marks the banner slot open, registers
 * with BindingManager and subscribes to the ServiceProviderManager exit callbacks, which OnDestroy
 * removes. The commands switch screens through ScreenManagerEx, set InGameController's screen
 * state, play UI sounds and send analytics events. Update polls Escape every frame. In the menu it
 * starts the provider exit flow, guarded by pressEscapeKey. During play or settlement it opens the
 * ExitingToMainMenu box and pauses the game. The provider answers through OnShowGameExitComplete,
 * which shows a quit confirmation box, or through OnGameExitComplete, which quits when asked to.
 */
using UnityEngine;
using Application = UnityEngine.Application;
using Gravity.ColorRoad;
using Gravity.DataBinding;
using Gravity.Platform;

public class MainMenuViewModel : BindableMonoBehaviour
{
    public const string BindName = "MainMenuViewModel";

    /// <summary>
    /// Lets OpenBanner and CloseBanner act only on a real change of state.
    /// </summary>
    private bool bannerOpen;

    private bool musicToggle;

    private bool musicEffectToggle;

    private ServiceProviderManager providerManager;
    
    /// <summary>
    /// Set when a menu Escape release starts the exit flow, and blocks further starts until
    /// GameExit or a provider callback clears it.
    /// </summary>
    private bool pressEscapeKey = false;

    public bool MusicToggle
    {
        get { return musicToggle; }
        set { SetProperty(ref musicToggle, value); }
    }

    public bool MusicEffectToggle
    {
        get { return musicEffectToggle; }
        set { SetProperty(ref musicEffectToggle, value); }
    }

    /// <summary>
    /// Starts true and is flipped by SoundSwitchCommand through SwitchSoundAction.
    /// </summary>
    private bool soundSwitch = true;
    public bool SoundSwitch
    {
        get { return soundSwitch; }
        set { SetProperty(ref soundSwitch, value); }
    }

    public ICommand SignButton { get; set; }

    public ICommand LevelChooseButton { get; set; }

    public ICommand SettingButton { get; set; }

    public ICommand AvatarMenuButton { get; set; }

    public ICommand OnClickCurrentLevel { get; set; }

    public ICommand OnClickElseInMainMenu { get; set; }

    public ICommand OnClickElseInSettingBox { get; set; }

    public ICommand OnClickCancel { get; set; }

    public ICommand OnClickExitButton { get; set; }

    public ICommand OnClickCancelInGameBox { get; set; }

    public ICommand OnClickConfirmInGameBox { get; set; }

    public ICommand SoundSwitchCommand
    {
        get;
        set;
    }

    public ICommand ViewVideoAds
    {
        get;
        set;
    }

    public ICommand ABCD 
    {
        get;
        set;
    }
    
    private void Start()
    {
        SignButton = new RelayCommand(() =>
        {
            ScreenManagerEx.Instance.OpenPanel("DailyRewadsModel");
        });
        
        // Loads the player's current level and sets it on the server before pushing the
        // level-select state and marking the screen as InLevelMenu.
        LevelChooseButton = new RelayCommand(() =>
        {
            GameAudioManager.Instance.PlaySingleAudio("open");

            int currentLevel = BagManager.Instance.StateMsg.CurrentLevelID;
            InGameLevelController.Instance.LoadLevel(currentLevel);
            ClientService.Instance.ServerService.SetCurrentLevel(currentLevel);

            ScreenManagerEx.Instance.PushState("LevelChooseMenu");
            InGameController.Instance.CurrentScreenState = ScreenState.InLevelMenu;

            AnalyticsManager.Instance.SendEvent("EnterLevelChooseMenu");
        });

        SettingButton = new RelayCommand(() =>
        {
            AnalyticsManager.Instance.SendEvent("EnterSettingMenu");
            
            ScreenManagerEx.Instance.OpenPanel("SettingMessageBox");
            GameAudioManager.Instance.PlaySingleAudio("open");
        });

        // Calls EnableMk for UICamera and DisableMK for MainCamera before pushing the avatar menu.
        // On each entry the avatar model is refreshed and the filter is reset to All.
        AvatarMenuButton = new RelayCommand(() =>
        {
            InGameController.Instance.EnableMk("UICamera");
            InGameController.Instance.DisableMK("MainCamera");

            ScreenManagerEx.Instance.PushState("AvatarMenu");
            AvatarViewModel.Instance.RefreshCurrentAvatarModel();
            AvatarViewModel.Instance.CurrentFilter = AvatarLevel.All;
            GameAudioManager.Instance.PlaySingleAudio("open");
            AnalyticsManager.Instance.SendEvent("EnterAvatarMenu");
        });

        SoundSwitchCommand = new RelayCommand(SwitchSoundAction);
        OnClickElseInSettingBox = new RelayCommand(() =>
        {
            ScreenManagerEx.Instance.ClosePanel("SettingMessageBox");
            GameAudioManager.Instance.PlaySingleAudio("close");
        });

        ABCD = new RelayCommand(() =>
        {
            Debug.Log("ABCD");
        });

        OnClickCancel = new RelayCommand(() =>
        {
            ScreenManagerEx.Instance.ClosePanel("ExitingMessageBox");
        });

        // The background tap in the main menu and the current-level button both start play the
        // same way.
        OnClickElseInMainMenu = new RelayCommand(PlayGame);
        OnClickCurrentLevel = new RelayCommand(PlayGame);

        OnClickCancelInGameBox = new RelayCommand(() =>
        {
            ScreenManagerEx.Instance.ClosePanel("ExitingToMainMenu");
            GameAudioManager.Instance.PlaySingleAudio("close");
            InGameController.Instance.ResumeGame();
        });

        // Closes the box, reloads the current level and sets it on the server, then jumps back to
        // the main menu with the screen state set to InMenu.
        OnClickConfirmInGameBox = new RelayCommand(() =>
        {
            GameAudioManager.Instance.PlaySingleAudio("close");
            ScreenManagerEx.Instance.ClosePanel("ExitingToMainMenu");
            int currentLevel = BagManager.Instance.StateMsg.CurrentLevelID;
            InGameLevelController.Instance.LoadLevel(currentLevel);
            ClientService.Instance.ServerService.SetCurrentLevel(currentLevel);
            ScreenManagerEx.Instance.MiniGameJumpState(new[] {"MainMenu"});
            InGameController.Instance.CurrentScreenState = ScreenState.InMenu;
        });

        OnClickExitButton = new RelayCommand(() =>
        {
            GameAudioManager.Instance.PlaySingleAudio("close");
            Application.Quit();
        });

        // Runs before registration; the bannerOpen flag makes any repeated call do nothing.
        OpenBanner();
        BindingManager.Instance.AddSource(this,BindName);
        
        providerManager = ServiceProviderManager.Instance;

        // Exit callbacks are attached only when a provider manager exists at Start.
        if (providerManager != null)
        {
            providerManager.OnGameExitComplete += OnGameExitComplete;
            providerManager.OnShowGameExitComplete += OnShowGameExitComplete;
        }
    }

    void Update()
    {
        bool isInMenu = InGameController.Instance.CurrentScreenState == ScreenState.InMenu;
        // True during InGame or Settlement.
        bool isInLevelMenu = InGameController.Instance.CurrentScreenState == ScreenState.Settlement ||
                             InGameController.Instance.CurrentScreenState == ScreenState.InGame;
        // The in-game branch reacts when the key goes down, while the menu branch reacts when it
        // is released.
        bool escapeDown = Input.GetKeyDown(KeyCode.Escape);
        // In the main menu a released back key starts the exit flow; the exit prompt is driven by
        // the provider callbacks below.
        if (isInMenu && !pressEscapeKey && Input.GetKeyUp(KeyCode.Escape))
        {
            Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<1");
            pressEscapeKey = true;
            GameExit();
        }

        // Fires on every Escape press while in play or settlement. The game stays paused until the
        // cancel command calls ResumeGame.
        if (isInLevelMenu && escapeDown)
        {
            Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<2");
            ScreenManagerEx.Instance.OpenPanel("ExitingToMainMenu");
            InGameController.Instance.OpenReturnMainMenuAd();
            InGameController.Instance.PauseGame();
        }
    }
    
    void OnDestroy()
    {
        if (providerManager != null)
        {
            providerManager.OnGameExitComplete -= OnGameExitComplete;
            providerManager.OnShowGameExitComplete -= OnShowGameExitComplete;
        }

        BindingManager.Instance.RemoveSource(this);
    }

    private void PlayGame()
    {
        ScreenManagerEx.Instance.PushState("InGameMenu");
        InGameController.Instance.CurrentScreenState = ScreenState.InGame;
    }

    private void SwitchSoundAction()
    {
        SoundSwitch = !SoundSwitch;
    }

    /// <summary>
    /// pressEscapeKey is cleared as soon as ExitGame returns, and cleared again by either provider
    /// callback.
    /// </summary>
    private void GameExit()
    {
        OpenExitGameAd();
        ServiceProviderManager.Instance.ExitGame();
        pressEscapeKey = false;
    }

    /// <summary>
    /// Quits only when isExit is true; in both cases the Escape guard is cleared.
    /// </summary>
    private void OnGameExitComplete(bool isExit)
    {
        if (isExit)
        {
            Application.Quit();
        }

        pressEscapeKey = false;
    }

    /// <summary>
    /// Answers the provider's show-exit callback with the game's own confirmation box; only a Yes
    /// result quits.
    /// </summary>
    private void OnShowGameExitComplete()
    {
        pressEscapeKey = false;
        MessageBoxManager.MessageBoxArgs args = new MessageBoxManager.MessageBoxArgs();
        args.resultCallback = (result) =>
        {
            if (result == MessageBoxResult.Yes)
            {
                Application.Quit();
            }
        };
        MessageBoxManager.Instance.Open("ExitingMessageBox", args);
    }

    private void OpenBackGameAd()
    {
    }

    private void OpenExitGameAd()
    {
    }

    /// <summary>
    /// Shows the reward video for the GetAvatar ad item, but only when the ad manager reports one
    /// available for that item's scene ID.
    /// </summary>
    private void PlayVideoAds()
    {
        Debug.Log("@3333333333333333333333");
        var item = GameDataSet.Instance.GetAdvertisementItemData(AdCategory.GetAvatar);
        if(!AdvertisementManager.Instance.IsRewardVideoAvailable(item.AdSceneID))
            return;
        
        AdvertisementManager.Instance.Show(item.AdSceneID, item.ItemAdsType, (result) =>
        {
        });
    }



    /// <summary>
    /// 长时间停留广告位打开
    /// </summary>
    private void OpenBanner()
    {
        // Calling this again while the slot is already open returns at once.
        if (bannerOpen)
        {
            return;
        }
        bannerOpen = true;
    }

    /// <summary>
    /// 长时间停留广告位关闭
    /// </summary>
    private void CloseBanner()
    {
        if (!bannerOpen)
        {
            return;
        }
        bannerOpen = false;
    }
}
