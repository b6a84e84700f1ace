using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Gravity.ColorRoad;
using Lidgren.Network;

/// <summary>
/// 네트워크 연결
/// </summary>
public class ConnectionController : MonoBehaviour
{
    /// <summary>
    /// 네트워크 연결 상태
    /// </summary>
    public enum NetworkState
    {
        Disconnected,
        Connected,
        Connecting,
        Reconnecting
    }

    /// <summary>
    /// 연결 시간체크 
    /// </summary>
    public float connectTimeout = 5f;

    /// <summary>
    /// 연결 재시도 횟수
    /// </summary>
    public int connectRetry = 3;

    /// <summary>
    /// Occurs when connected to server.
    /// </summary>
    public event Action Connected;

    /// <summary>
    /// Occurs when disconnected from server.
    /// </summary>
    public event Action Disconnected;

    /// <summary>
    /// Occurs when re-connected to server.
    /// </summary>
    public event Action Reconnected;

    /// <summary>
    /// Occurs when connection timeout.
    /// </summary>
    public event Action ConnectionTimeout;

    /// <summary>
    /// Occurs when re-connection failed.
    /// </summary>
    public event Action ReconnectionFailed;

    /// <summary>
    /// 연결 상태
    /// </summary>
    public NetworkState CurrentState
    {
        get { return currentState; }
    }

    /// <summary>
    /// 연결 재시도 여부
    /// </summary>
    public bool RetryConnection
    {
        // Retries are allowed only while reconnecting is switched on and fewer than connectRetry
        // attempts have timed out.
        get { return enableReconnect && counter < connectRetry; }
    }

    /// <summary>
    /// 세션 컨틀로러
    /// </summary>
    public SessionController SessionController
    {
        get { return sessionController; }
    }

    /// <summary>
    /// 네트워크 끄기
    ///
    /// - 네트워크 연결이 되지 않아도 로직을 사용할 수 있도록 한다.
    /// </summary>
    public bool DisableNetwork
    {
        get { return disableNetwork; }
        set { disableNetwork = value; }
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    public static ConnectionController Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(ConnectionController)) as ConnectionController;

                if (!instance)
                    Debug.Log("Can not find " + typeof(ConnectionController) + " instance");
            }
            return instance;
        }
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    void OnDisable()
    {
        // Clears the singleton on disable, so the next Instance access searches the scene again.
        instance = null;
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        instance = this;

        sessionController = GetComponent<SessionController>();

        // netClient is only set once NetworkCore reports it is initialized. Until then Update
        // returns early.
        NetworkCore.Instance.Initialized += OnNetworkInitialized;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        if (!initialized)
            return;

        var currentStatus = netClient.ConnectionStatus;

        // Acts only on status changes, so each Connected or Disconnected transition is handled
        // once and not on every frame.
        if (currentStatus != lastStatus)
        {
            if (currentStatus == NetConnectionStatus.Connected)
                OnConnected();
            else if (currentStatus == NetConnectionStatus.Disconnected)
                OnDisconnected();
        }

        lastStatus = netClient.ConnectionStatus;

        // 인터넷 연결 확인
        if (Application.internetReachability == UnityEngine.NetworkReachability.NotReachable &&
            lastStatus != NetConnectionStatus.Disconnected)
        {
            Disconnect();
        }
    }

    // 一定时间网络任务  联网时调用  用于断网后返回游戏重新联网
    private void OnApplicationPause(bool pause)
    {
        // Until a connection has succeeded once, pausing and resuming do nothing.
        if (!connectedFlag)
            return;

        logger.Debug("OnApplicationPause: {0}", pause);

        if (pause)
        {
            // Disconnect turns enableReconnect off, so pausing does not start the automatic retry
            // loop.
            Disconnect();

            if (Disconnected != null)
                Disconnected();
        }
        else
        {
            // Set after Connect, which has just set Connecting, so a successful connection raises
            // Reconnected instead of Connected.
            if (Connect() == false)
            {
                if (ReconnectionFailed != null)
                    ReconnectionFailed();
            }
            else
            {
                currentState = NetworkState.Reconnecting;
            }
        }
    }

    /// <summary>
    /// 네트워크 연결
    /// </summary>
    public bool Connect()
    {
        logger.Info("Connect to server");

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            logger.Debug("Internet is not reachable");
            return false;
        }

        // Resetting lastStatus makes the next Connected status from the client count as a change.
        lastStatus = NetConnectionStatus.Disconnected;
        currentState = NetworkState.Connecting;

        enableReconnect = true;

        NetworkCore.Instance.Start();
        NetworkCore.Instance.Connect();

        // If no connection arrives within connectTimeout seconds, the attempt is reported as a
        // timeout.
        StartTimeout(() => { OnConnectionTimeout(); });

        return true;
    }

    /// <summary>
    /// 네트워크 연결 끊기
    /// </summary>
    public void Disconnect()
    {
        logger.Info("Disconnect from server");

        currentState = NetworkState.Disconnected;

        // Turned off before shutting down, so the Disconnected status that follows does not start
        // a retry.
        enableReconnect = false;

        NetworkCore.Instance.Disconnect();
        NetworkCore.Instance.Shutdown();
    }

    /// <summary>
    /// 재연결
    /// </summary>
    public void Reconnect()
    {
        if (disableNetwork)
            return;

        if (currentState != NetworkState.Disconnected)
        {
            // The Disconnected event is raised here directly, because Disconnect turned off
            // reconnecting and the status change may come late.
            Disconnect();
            if (Disconnected != null)
                Disconnected();

            // Disconnect이벤트가 지연될 수 있으므로 최소한 50ms 동안 대기한다.
            NetUtility.Sleep(50);
        }

        // Connect returns false only when the internet cannot be reached.
        if (Connect() == false)
        {
            if (ReconnectionFailed != null)
                ReconnectionFailed();
        }
        else
        {
            currentState = NetworkState.Reconnecting;
        }
    }

    /// <summary>
    /// Do re-connection.
    /// Reconnect되지 않았을때 연결 재시도
    /// </summary>
    void DoReconnection()
    {
        logger.Info("DoReconnection: counter={0}", counter);

        // Reuses the running NetworkCore without a Shutdown/Start, unlike Connect.
        NetworkCore.Instance.Disconnect();
        NetworkCore.Instance.Connect();

        currentState = NetworkState.Reconnecting;

        StartTimeout(() => { OnReconnectionTimeout(); });
    }

    /// <summary>
    /// Raises the connected event.
    /// </summary>
    void OnConnected()
    {
        logger.Info("OnConnected");

        StopTimeout();
        connectedFlag = true;
        counter = 0;
        // Which event fires depends on the state set by whoever started the attempt: Connecting
        // gives Connected, Reconnecting gives Reconnected.
        if (currentState == NetworkState.Connecting)
        {
            if (Connected != null)
                Connected();
        }
        else if (currentState == NetworkState.Reconnecting)
        {
            if (Reconnected != null)
                Reconnected();
        }

        currentState = NetworkState.Connected;
    }

    /// <summary>
    /// Raises the disconnected event.
    /// </summary>
    void OnDisconnected()
    {
        logger.Info("OnDisconnected");

        currentState = NetworkState.Disconnected;

        if (Disconnected != null)
            Disconnected();

        // The counter is reset here, when a connection drops and reconnecting is still on, and on
        // every successful connection, so every drop gets a full set of retries.
        if (RetryConnection)
        {
            counter = 0;
            DoReconnection();
        }
    }

    /// <summary>
    /// Raises the connection timeout event.
    /// </summary>
    void OnConnectionTimeout()
    {
        logger.Info("OnConnectionTimeout");

        currentState = NetworkState.Disconnected;

        if (ConnectionTimeout != null)
            ConnectionTimeout();

        timeoutTask = null;
    }

    /// <summary>
    /// Raises the reconnection timeout event.
    /// </summary>
    void OnReconnectionTimeout()
    {
        logger.Info("OnReconnectionTimeout");

        currentState = NetworkState.Disconnected;
        timeoutTask = null;
        // Each timed-out retry uses up one attempt. With connectRetry 3 there are at most three
        // retry timeouts before ReconnectionFailed is raised.
        counter++;

        if (RetryConnection)
        {
            DoReconnection();
        }
        else
        {
            logger.Info("Retry connection ended.");

            if (ReconnectionFailed != null)
                ReconnectionFailed();
        }
    }

    /// <summary>
    /// Raises the network initialized event.
    /// </summary>
    private void OnNetworkInitialized()
    {
        netClient = NetworkCore.Instance.Client;
        lastStatus = NetConnectionStatus.Disconnected;
        initialized = true;
    }

    // Internal methods...
    /// <summary>
    /// Starts the timeout.
    /// </summary>
    /// <param name="action">Action.</param>
    void StartTimeout(Action action)
    {
        // Logs and stops the old task before its reference is overwritten.
        if (timeoutTask != null)
            logger.Error("Task is already started");
        StopTimeout();

        timeoutTask = TimeService.Instance.CreateScheduledAction(action, TimeSpan.FromSeconds(connectTimeout));
        TimeService.Instance.StartTask(timeoutTask);
    }

    /// <summary>
    /// Stops the timeout.
    /// </summary>
    void StopTimeout()
    {
        if (timeoutTask != null)
        {
            TimeService.Instance.StopTask(timeoutTask);
            timeoutTask = null;
        }
    }

    /// <summary>
    /// Wait for network initialized.
    /// </summary>
    /// <returns>The network initialized.</returns>
    IEnumerator WaitNetworkInitialized()
    {
        logger.Info("WaitNetworkInitialized Started");

        while (netClient.Status == NetPeerStatus.NotRunning)
        {
            logger.Info("WaitNetworkInitialized Waiting...");
            yield return null;
        }

        NetworkCore.Instance.Connect();

        StartTimeout(() => { OnConnectionTimeout(); });

        waitNetworkTask = null;

        logger.Info("WaitNetworkInitialized Ended");
    }

    // 로그를 기록할 Logger 생성 (클래스 타입 지정)
    private static readonly Gravity.ILogger logger = new Gravity.UnityLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    // 초기 세팅 게임 서버, Login Server 받아옴
    NetClient netClient;

    // Reconnection retry count
    int counter = 0;
    bool enableReconnect = false;
    bool connectedFlag = false;
    bool initialized = false;
    bool disableNetwork = false;

    NetworkState currentState = NetworkState.Disconnected;

    IEnumerator timeoutTask;
    IEnumerator waitNetworkTask;

    SessionController sessionController;

    NetConnectionStatus lastStatus;


    static ConnectionController instance = null;
}
