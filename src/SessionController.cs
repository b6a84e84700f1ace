using System;
using System.Collections;
using UnityEngine;
using Gravity.ColorRoad;

/// <summary>
/// Session controller.
/// 세션컨트롤러,
/// 재 접속 구현에 초점을 둠
/// </summary>
public class SessionController : MonoBehaviour
{
    /// <summary>
    /// Seconds to wait for a login, logout or reconnect reply before falling back to the previous
    /// state.
    /// </summary>
    public float timeout = 10;

    public event Action LoggedIn;
    public event Action LoggedOut;

    ConnectionController connectionController;

    SessionState currentState = SessionState.Invalid;

    IEnumerator timeoutTask = null;

    bool hasLoggedIn = false;

    string loginToken;

    LoginType currentLoginType;

    /// <summary>
    /// Gets the state of the current.
    /// </summary>
    public SessionState CurrentState
    {
        get { return currentState; }
    }

    /// <summary>
    /// currentLoginType
    /// </summary>
    public LoginType CurrentLoginType
    {
        get { return currentLoginType; }
        set { currentLoginType = value; }
    }

    /// <summary>
    /// LoginToken
    /// </summary>
    public string LoginToken
    {
        get { return loginToken; }
    }

    // 로그를 기록할 Logger 생성 (클래스 타입 지정)
    static readonly Gravity.ILogger logger = new Gravity.UnityLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        connectionController = GetComponent<ConnectionController>();
        connectionController.Connected += OnConnected;
        connectionController.Disconnected += OnDisconnected;
        connectionController.Reconnected += OnReconnected;
        ClientNetworkService.Instance.ReplyLoginEvent += OnReplyLoginEvent;
        ClientNetworkService.Instance.ReplyLogoutEvent += OnReplyLogoutEvent;
        ClientNetworkService.Instance.ReplyReconnectEvent += OnReplyReconnectEvent;
    }

    //삭제 부분. 렙점 핸들러 제거
    void OnDestroy()
    {
        connectionController.Connected -= OnConnected;
        connectionController.Disconnected -= OnDisconnected;
        connectionController.Reconnected -= OnReconnected;
        ClientNetworkService.Instance.ReplyLoginEvent -= OnReplyLoginEvent;
        ClientNetworkService.Instance.ReplyLogoutEvent -= OnReplyLogoutEvent;
        ClientNetworkService.Instance.ReplyReconnectEvent -= OnReplyReconnectEvent;
    }

    /// <summary>
    /// Login this instance.
    /// </summary>
    public void Login()
    {
        // Invalid means there is no connection: it is set on disconnect and cleared only by
        // Connected or Reconnected.
        if (currentState == SessionState.Invalid)
        {
            logger.Warn("Login failed. invalid state {0}", currentState);
            return;
        }

        if (currentState == SessionState.Login || currentState == SessionState.LoggingIn)
        {
            logger.Warn("Already login");
            return;
        }

        DoLogin();
    }

    /// <summary>
    /// Logout this instance.
    /// </summary>
    public void Logout()
    {
        if (currentState == SessionState.Invalid)
        {
            logger.Warn("Logout failed. invalid state {0}", currentState);
            return;
        }

        if (currentState == SessionState.Logout || currentState == SessionState.LoggingOut)
        {
            logger.Warn("Already logout");
            return;
        }
        DoLogout();
    }

    /// <summary>
    ///처음 실행시 연결못하는 상태일때
    /// 로그인 되어 있지 않고 연결하고 있을때
    /// Do reconnect.
    /// </summary>
    private void DoReconnect()
    {
        logger.Info("DoReconnect");
        // Only a session that has logged in before sends a reconnect request.
        if (!hasLoggedIn)
            return;
        ReconnectArgs reconnectArgs = new ReconnectArgs();
        // Sends the token from the last successful login, so it is only set after
        // OnReplyLoginEvent has succeeded.
        reconnectArgs.loginToken = connectionController.SessionController.LoginToken;
        reconnectArgs.loginType = LoginType.DeviceID;
        reconnectArgs.deviceID = SystemInfo.deviceUniqueIdentifier;
        ClientNetworkService.Instance.ServerService.Reconnect(reconnectArgs);
        StartTimeout(() => { OnReconnectTimeout(); });
    }

    /// <summary>
    ///1시작할시 조건 처음 시작할떄.
    /// wait for network state
    /// Do login.
    /// </summary>
    private void DoLogin()
    {
        logger.Info("DoLogin");

        AccountArgs loginArgs = new AccountArgs();

        loginArgs.loginType = LoginType.DeviceID;
        loginArgs.deviceID = SystemInfo.deviceUniqueIdentifier;

        currentState = SessionState.LoggingIn;

        ClientNetworkService.Instance.ServerService.Login(loginArgs);

        StartTimeout(() => { OnLoginTimeout(); });
    }

    /// <summary>
    /// Do logout.
    /// </summary>
    private void DoLogout()
    {
        logger.Info("DoLogout");

        currentState = SessionState.LoggingOut;

        ClientNetworkService.Instance.ServerService.Logout();

        StartTimeout(() => OnLogoutTimeout());
    }

    /// <summary>
    /// Raises the re-connect timeout event.
    /// </summary>
    private void OnReconnectTimeout()
    {
        logger.Info("OnReconnectTimeout");
        currentState = SessionState.Logout;
        timeoutTask = null;
    }

    /// <summary>
    /// Raises the login timeout event.
    /// </summary>
    private void OnLoginTimeout()
    {
        logger.Info("OnLoginTimeout");

        currentState = SessionState.Logout;
        timeoutTask = null;
    }

    /// <summary>
    /// Raises the logout timeout event.
    /// </summary>
    private void OnLogoutTimeout()
    {
        logger.Info("OnLogoutTimeout");

        // A logout with no reply is treated as failed, so the session counts as still logged in.
        currentState = SessionState.Login;
        timeoutTask = null;
    }

    /// <summary>
    /// 세션 오픈 후 네트워크 킬때 세션 오픈 끊김
    /// Raises the disconnected event.
    /// </summary>
    private void OnDisconnected()
    {
        logger.Info("OnDisconnected");

        StopTimeout();

        // Any dropped connection invalidates the session and raises LoggedOut, but keeps
        // hasLoggedIn so a reconnect can restore the session.
        currentState = SessionState.Invalid;

        if (LoggedOut != null)
            LoggedOut();
    }

    /// <summary>
    /// 처음 켜저 연결이 안될때 not reconnection. 아무것도 없다가 연결됬을때.
    /// Raises the connected event.
    /// </summary>
    private void OnConnected()
    {
        logger.Info("OnConnected");

        currentState = SessionState.Logout;
    }

    /// <summary>
    /// Raises the re-connect event.
    /// </summary>
    private void OnReconnected()
    {
        logger.Info("OnReconnected");

        // After an earlier successful login, a reconnect restores the session with the saved token
        // instead of returning to Logout.
        if (hasLoggedIn)
        {
            logger.Info("Re-Reconnect");
            DoReconnect();
            return;
        }
        currentState = SessionState.Logout;
    }

    /// <summary>
    /// Raises the re-connect response event.
    /// </summary>
    /// <param name="result">Result.</param>
    private void OnReplyReconnectEvent(LoginResult result)
    {
        logger.Info("Onreconnect: {0}", result);

        if (result == LoginResult.Success)
        {
            currentState = SessionState.Login;
            hasLoggedIn = true;
            if (LoggedIn != null)
                LoggedIn();
        }
        else
        {
            currentState = SessionState.Logout;
        }

        StopTimeout();
    }

    /// <summary>
    /// Raises the login response event.
    /// </summary>
    /// <param name="result">Result.</param>
    /// <param name="replyMsg">Reply message.</param>
    private void OnReplyLoginEvent(LoginResult result, LoginReplyMessage replyMsg)
    {
        logger.Info("OnLogin: {0}", result);

        if (result == LoginResult.Success)
        {
            currentState = SessionState.Login;
            hasLoggedIn = true;
            loginToken = replyMsg.loginToken;
            if (LoggedIn != null)
                LoggedIn();
        }
        else
        {
            currentState = SessionState.Logout;
        }

        StopTimeout();
    }

    /// <summary>
    /// Raises the logout response event.
    /// </summary>
    /// <param name="result">Result.</param>
    private void OnReplyLogoutEvent(LoginResult result)
    {
        logger.Info("OnLogout: {0}", result);

        if (result == LoginResult.Success)
        {
            currentState = SessionState.Logout;
            hasLoggedIn = false;
            if (LoggedOut != null)
                LoggedOut();
        }
        else
        {
            currentState = SessionState.Login;
        }

        StopTimeout();
    }

    /// <summary>
    /// Starts the timeout.
    /// </summary>
    /// <param name="action">Action.</param>
    void StartTimeout(Action action)
    {
        logger.Info("StartTimeout");

        // Logs and stops the earlier task before its reference is overwritten.
        if (timeoutTask != null)
        {
            logger.Error("Task is already started");
            TimeService.Instance.StopTask(timeoutTask);
        }

        timeoutTask = TimeService.Instance.CreateScheduledAction(action, TimeSpan.FromSeconds(timeout));
        TimeService.Instance.StartTask(timeoutTask);
    }

    /// <summary>
    /// Stops the timeout.
    /// </summary>
    void StopTimeout()
    {
        logger.Info("StopTimeout");

        if (timeoutTask != null)
        {
            TimeService.Instance.StopTask(timeoutTask);
            timeoutTask = null;
        }
    }

    /// <summary>
    /// The state of the session.
    /// </summary>
    public enum SessionState
    {
        /// <summary>
        /// The invalid.
        /// </summary>
        Invalid,

        /// <summary>
        /// The logout.
        /// </summary>
        Logout,

        /// <summary>
        /// The login.
        /// </summary>
        Login,

        /// <summary>
        /// The logging in.
        /// </summary>
        LoggingIn,

        /// <summary>
        /// The logging out.
        /// </summary>
        LoggingOut
    }
}
