/*
 * Unity component that creates and drives the game's server implementation. Awake subscribes to
 * NetworkCore.Initialized. When that event fires, Init builds a RemoteServer or a LocalServer
 * according to the serialized mode; from then on Update pumps it every frame and OnApplicationQuit
 * shuts it down.
 */
using UnityEngine;
using Gravity.ColorRoad;

namespace Gravity.ColorRoad {
    public class ServerManager : MonoBehaviour {
        #region 属性
        private static ServerManager instance;

        [SerializeField]
        private ServerMode serverMode = ServerMode.RemoteServer;
        public ServerMode Mode { get { return serverMode; } }

        private IServer serverInstance;
        public IServer ServerInstance { get { return serverInstance; } set { serverInstance = value; } }

        public static ServerManager Instance {
            get {
                // Unity's overloaded bool test also treats a destroyed component as missing, which
                // triggers a new scene search; if no ServerManager is found, the getter logs a
                // message and returns null.
                if (!instance) {
                    instance = FindObjectOfType(typeof(ServerManager)) as ServerManager;
                    if (!instance)
                        UnityEngine.Debug.Log("Can not find ServerManager instance");
                }

                return instance;
            }
        }
        #endregion

        #region 消息接口

        private void OnDisable() {

        }

        private void Awake() {
            // The first ServerManager to wake sets this flag, so as long as nothing resets it,
            // later copies skip both the Initialized subscription and DontDestroyOnLoad.
            if (!ADInstance.Instance.IsServ) {
                Debug.Log("<<<<<<<<<<<<<<<<<<<<<22222");
                NetworkCore.Instance.Initialized += OnNetworkInitialized;
                ADInstance.Instance.IsServ = true;

                DontDestroyOnLoad(transform.gameObject);
            }
        }
        #endregion


        #region 初始化
        /// <summary>
        /// 网络初始化
        /// </summary>
        private void OnNetworkInitialized() {
            Init();
        }

        /// <summary>
        /// 星系服务器初始化
        /// </summary>
        private void Init() {
            if (serverMode == ServerMode.RemoteServer) {
                serverInstance = new RemoteServer();
            } else if (serverMode == ServerMode.LocalServer) {
                serverInstance = new LocalServer();
            } else {
                UnityEngine.Debug.LogError("Unknown server mode");
            }

            serverInstance.Init();
        }
        #endregion

        #region 帧更新

        void Update() {
            // Stays null until Initialized has fired, so both Update and OnApplicationQuit do
            // nothing before then.
            if (serverInstance == null)
                return;

            // 处理星系服务器消息
            serverInstance.Update();

        }

        void OnApplicationQuit() {
            if (serverInstance == null)
                return;

            serverInstance.Shutdown();
        }


        #endregion

    }

}
