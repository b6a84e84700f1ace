/*
 * Debug harness for the network layer: Start points NetworkCore at serverHost:serverPort and gives
 * ClientNetworkService a server proxy, Update polls messages every frame, and OnGUI draws a
 * draggable window with connection, session and LocalServerService state plus buttons that call
 * ConnectionController and SessionController.
 */
using UnityEngine;
using Gravity.ColorRoad;

public class NetworkDebug : MonoBehaviour
{
    public string serverHost;
    public int serverPort;

    public Rect windowRect = new Rect(10f, 10f, 500f, 500f);
    public int windowID = 0;

    ConnectionController connectionController;
    SessionController sessionController;


    void Awake()
    {
        // Both are looked up on this same GameObject; if either is missing, the window's calls
        // throw on null.
        connectionController = GetComponent<ConnectionController>();
        sessionController = GetComponent<SessionController>();
    }

    // Use this for initialization
    void Start()
    {
        // This runs in Start, after Awake, where ConnectionController has already subscribed to
        // NetworkCore's Initialized event.
        NetworkCore.Instance.Init(serverHost, serverPort);

        var clientService = ClientNetworkService.Instance;
        var serverProxy = new ServerNetworkServiceProxy(NetworkCore.Instance.Client);
        clientService.ServerService = serverProxy;

        NetworkCore.Instance.Handlers.AddHandlers(clientService.handlers);
    }

    void OnGUI()
    {
#pragma warning disable
        windowRect = GUILayout.Window(windowID, windowRect, DebugWindow, "Network Debug");
#pragma warning restore
    }

    void Update()
    {
        NetworkCore.Instance.GetMessage();
    }

    void DebugWindow(int id)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label("Network State");
        GUILayout.Label(connectionController.CurrentState.ToString());
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Session State");
        GUILayout.Label(sessionController.CurrentState.ToString());
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("LocalServerService Mode");
        GUILayout.Label(LocalServerService.Instance.Mode.ToString());
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        // 재 접속
        if (GUILayout.Button("Connect"))
        {
            // Returns false without connecting when the device has no internet; the result is
            // ignored here.
            connectionController.Connect();
        }

        if (GUILayout.Button("Disconnect"))
        {
            connectionController.Disconnect();
        }

        if (GUILayout.Button("Reconnect"))
        {
            // Does nothing while DisableNetwork is set; otherwise it drops any current connection
            // first and blocks about 50 ms.
            connectionController.Reconnect();
        }

        if (GUILayout.Button("Login"))
        {
            // Ignored with a warning while the session is Invalid, as it is before the first
            // connection, or while it is already logged in or logging in.
            sessionController.Login();
        }

        if (GUILayout.Button("Logout"))
        {
            sessionController.Logout();
        }

        GUILayout.EndHorizontal();

        // Lets the window be dragged; the window is drawn at windowRect each time and that
        // value is updated from the result.
        GUI.DragWindow();
    }
}
