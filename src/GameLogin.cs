/*
 * Drives the online login sequence and switches to offline play whenever a step fails. StartTask
 * runs Login, which initialises NetworkCore, requests inventory, player and state data through
 * ClientService one frame apart, and then connects. The Connected event asks for the server
 * version and starts a single timeout, which stays armed through the version check, login and any
 * account creation. Reply events advance CurrentState, which also sets Progress, and each path
 * ends either with done set or with ChangeToOffline. Handlers are hooked in Start and unhooked in
 * OnDestroy, and the object is published for binding as "GameLogin".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gravity;
using Gravity.ColorRoad;
using Gravity.DataBinding;
using UnityEngine;

public class GameLogin : BindableMonoBehaviour, ITask
{
    public List<string> serverList;
    public int clientVersion = 1;
    public float chooseServerTime = 2.0f;
    public string messageBoxName = "MessageBoxYesNoPanel";

    public GameObject store;

    public SceneLoadingTask loadingTask;

    /// <summary>
    /// Handle of the armed timeout from TimeService, or null when none is armed. StopTimeout clears
    /// it.
    /// </summary>
    private IEnumerator timeoutTask = null;
    private int serverIndex;

    private bool enableServerList;

    private State currentState;
    /// <summary>
    /// Number of State values, used as the progress divisor. EnterGame (ordinal 5) gives 5/6 ≈
    /// 0.83, and completion is signalled through done rather than progress 1.
    /// </summary>
    private const int StateCount = 6;
    /// <summary>
    /// Seconds the server has, after connecting, to finish the version check and login before the
    /// game goes offline.
    /// </summary>
    private const float NetworkTimeout = 10;

    private float progress;
    private bool done;
    /// <summary>
    /// Setting the state also sets progress to its ordinal over StateCount, e.g. CheckVersion (2)
    /// gives 2/6 ≈ 0.33.
    /// </summary>
    private State CurrentState
    {
        get { return currentState; }
        set
        {
            this.currentState = value;
            this.progress = (float)this.currentState / (float)(StateCount);
        }
    }

    /// <summary>
    /// Bindable, and every set also writes the value to PlayerPrefs under a fixed key, even when it
    /// is unchanged.
    /// </summary>
    public int ServerIndex
    {
        get { return serverIndex; }
        set
        {
            this.SetProperty(ref this.serverIndex, value);
            PlayerPrefs.SetInt("DravoRo.ServerIndex", this.serverIndex);
        }
    }

    public List<string> ServerList
    {
        get { return serverList; }
        set { this.SetProperty(ref this.serverList, value); }
    }

    public bool EnableServerList
    {
        get { return enableServerList; }
        set { this.SetProperty(ref this.enableServerList, value); }
    }

    #region MonoBehaviour functions
    protected void Start()
    {
        // Get response
        ClientNetworkService.Instance.ReplyLoginEvent += Instance_ReplyLoginEvent;
        ClientNetworkService.Instance.ReplyCreateAccountEvent += Instance_ReplyCreateAccountEvent;
        ClientNetworkService.Instance.ReplyGetServerVersionEvent += Instance_ReplyGetServerVersionEvent;


        // Connect to the server
        ConnectionController.Instance.ConnectionTimeout += this.OnConnectionTimeout;
        ConnectionController.Instance.Connected += OnConnected;

        BindingManager.Instance.AddSource(this, "GameLogin");

        EnableServerList = false;
    }

    protected void OnDestroy()
    {
        var bm = BindingManager.Instance;
        if (bm != null)
        {
            bm.RemoveSource(this);
        }

        ClientNetworkService.Instance.ReplyLoginEvent -= Instance_ReplyLoginEvent;
        ClientNetworkService.Instance.ReplyCreateAccountEvent -= Instance_ReplyCreateAccountEvent;
        ClientNetworkService.Instance.ReplyGetServerVersionEvent -= Instance_ReplyGetServerVersionEvent;

        if (ConnectionController.Instance != null)
        {
            ConnectionController.Instance.ConnectionTimeout -= this.OnConnectionTimeout;
            ConnectionController.Instance.Connected -= OnConnected;
        }
    }
    #endregion

    /// <summary>
    /// Starts the local game and disables networking; marks the task done, as online login does.
    /// </summary>
    private void ChangeToOffline()
    {
        // Stopping the timeout keeps OnNetworkTimeout from running this method again later.
        CurrentState = State.EnterGame;
        StopTimeout();
        LocalServerService.Instance.BeginGame();

        ConnectionController.Instance.DisableNetwork = true;
        ConnectionController.Instance.Disconnect();

        this.done = true;
    }

    private void OnNetworkTimeout()
    {
        logger.Info("Network Timeout");
        ChangeToOffline();
    }

    private void OnConnectionTimeout()
    {
        logger.Info("Connection Timeout");
        ChangeToOffline();
    }

    /// <summary>
    /// Runs on ConnectionController's Connected event. The timeout armed here is stopped only by a
    /// successful login, a version mismatch or a switch to offline.
    /// </summary>
    private void OnConnected()
    {
        this.CurrentState = State.CheckVersion;
        ClientNetworkService.Instance.ServerService.GetServerVersion();

        this.StartTimeout(() =>
        {
            OnNetworkTimeout();
        });
    }

    private void Instance_ReplyLoginEvent(LoginResult result, LoginReplyMessage message)
    {
        // InvalidLoginToken is the only failure that is retried: an account is created for the
        // device ID, and a successful creation logs in again from
        // Instance_ReplyCreateAccountEvent. Any other non-success result goes offline.
        if (result == LoginResult.InvalidLoginToken)
        {
            string deviceID = SystemInfo.deviceUniqueIdentifier;

            Debug.LogFormat("Create new account {0}", deviceID);

            CurrentState = State.CreateAccount;
            ClientNetworkService.Instance.ServerService.CreateAccount(new AccountArgs
            {
                deviceID = deviceID,
            });

            return;
        }

        if (result != LoginResult.Success)
        {
            Debug.LogFormat("Login failed {0}", result);

            ChangeToOffline();
        }
        else
        {
            var platform = new PlatformInfo();
            // Any platform other than iPhone is reported as Android.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                platform.devicePlatform = DevicePlatform.iOS;
            }
            else
            {
                platform.devicePlatform = DevicePlatform.Android;
            }
            ClientNetworkService.Instance.ServerService.SetPlatformInfo(platform); // 设置设备操作系统
            ClientNetworkService.Instance.ServerService.DownloadCloudDocument();

            CurrentState = State.EnterGame;
            StopTimeout();

            this.done = true;
        }
    }

    private void Instance_ReplyCreateAccountEvent(AccountResult result)
    {
        if (result != AccountResult.Success)
        {
            Debug.LogFormat("Create account failed {0}", result);

            ChangeToOffline();
        }
        else
        {
            CurrentState = State.TryLogin;
            ConnectionController.Instance.SessionController.Login();
        }
    }

    private void Instance_ReplyGetTriggerTutorialStateEvent(uint state)
    {
        loadingTask.sceneName = "MainMenu";

        done = true;
        progress = 1;
    }

    private void Instance_ReplyGetServerVersionEvent(int serverVersion)
    {
        // On a mismatch the timeout is stopped so the message box can wait for the player.
        // OnMessageBox then quits on No and goes offline on Yes.
        if (this.clientVersion != serverVersion)
        {
            StopTimeout();
            var args = new MessageBoxManager.MessageBoxArgs();
            args.titleText = "版本更新提示";
            args.messageText = "请更新游戏到最新版本";
            args.noText = "退出游戏";
            args.yesText = "离线模式";
            args.resultCallback = OnMessageBox;
            MessageBoxManager.Instance.Open(messageBoxName, args);
        }
        else
        {
            CurrentState = State.TryLogin;
            ConnectionController.Instance.SessionController.Login();
        }
    }

    private void OnMessageBox(MessageBoxResult result)
    {
        // Any result other than No, including Yes, goes offline; the box is closed either way.
        if (result == MessageBoxResult.No)
        {
            Application.Quit();
        }
        else
        {
            ChangeToOffline();
        }
        MessageBoxManager.Instance.Close(messageBoxName, true);
    }

    #region ITask

    public float Progress
    {
        get { return this.progress; }
    }

    public bool IsDone
    {
        get { return this.done; }
    }

    public void StartTask()
    {
        // store is optional; Unity's object truth check skips it when unset or destroyed.
        if (store)
        {
            store.SetActive(true);
        }

        StartCoroutine(Login());
    }
    #endregion

    private IEnumerator Login()
    {
        var config = MasterServer.Instance.currentConfig;

        CurrentState = State.ConnectToServer;
        string serverIP = config.gameServer;
        int port = config.gameServerPort;
        // With the game server disabled, NetworkCore is initialised without an address, and the
        // connection step at the end goes offline instead.
        if (config.enableGameServer)
        {
            NetworkCore.Instance.Init(serverIP, port);
        }
        else
        {
            NetworkCore.Instance.Init();
        }

        // Each setup step below runs one frame after the previous one.
        yield return null;

        GameDataManager.GetInstance();

        yield return null;

        var server = ClientService.Instance.ServerService;
        server.GetInventoryData();

        yield return null;

        // Get player data
        server.GetPlayerData();

        yield return null;

        // Get state data
        server.GetStateData();

        yield return null;

        if (config.enableGameServer)
        {
            // Connect to server
            if (ConnectionController.Instance.Connect() == false)
            {
                ChangeToOffline();
            }
        }
        else
        {
            ChangeToOffline();
        }
    }

    private void StartTimeout(Action action)
    {
        logger.Info("StartTimeout");

        // A second start while one is armed is logged, and the field then takes the new handle.
        if (timeoutTask != null)
        {
            logger.Error("Task is already started");
        }

        timeoutTask = TimeService.Instance.CreateScheduledAction(action, TimeSpan.FromSeconds(NetworkTimeout));
        TimeService.Instance.StartTask(timeoutTask);
    }

    private void StopTimeout()
    {
        logger.Info("StopTimeout");

        if (timeoutTask != null)
        {
            TimeService.Instance.StopTask(timeoutTask);
            timeoutTask = null;
        }
    }

    /// <summary>
    /// The order matters: ordinals feed the progress fraction in CurrentState.
    /// </summary>
    private enum State
    {
        ChooseServer,
        ConnectToServer,
        CheckVersion,
        TryLogin,
        CreateAccount,
        EnterGame
    }

    private static readonly Gravity.ILogger logger = new UnityLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
}
