/*
 * Wires an in-process server to the client. Client service calls go through a wrapper around
 * LocalServerService, while both the local server and the client network service reach the remote
 * side through a proxy on the shared network client. Init must run before Update. Each tick,
 * Update pumps network messages and then runs the actions the wrapper queued.
 */
using System.Collections.Generic;

namespace Gravity.ColorRoad
{
    public class LocalServer : IServer
    {
        // ServerService拥有不同的实现
        // 本地服务器LocalServerService, 通过LocalServerService直接操作数据
        private LocalServerService localServerService;
        private ServerServiceWrapper serverServiceWrapper;

        private NetworkCore networkClient;

        public void Init()
        {
            networkClient = NetworkCore.Instance;
            var clientService = ClientService.Instance;
            var clientNetworkService = ClientNetworkService.Instance;

            // 本地服务器的代理的实现为网络连接方式
            var serverServiceProxy = new ServerNetworkServiceProxy(networkClient.Client);

            // 本地服务器的实现为本地自身
            localServerService = LocalServerService.Instance;
            localServerService.clientService = clientService;
            localServerService.remoteServerService = serverServiceProxy;
            localServerService.Init();
            serverServiceWrapper = new ServerServiceWrapper(localServerService);

            clientNetworkService.ServerService = serverServiceProxy;

            // 本地ClientService, 直接调用本地服务器
            clientService.ServerService = serverServiceWrapper;

            // 网络层使用网络实现, 切换到网络版时路由切换到网络路由
            // 本地服务器与本地客户端通信时使用本地架构, 出去消息包或者收到服务器消息包时使用网络架构
            networkClient.Handlers.ClearHandler();
            // Clearing first leaves only clientNetworkService's handlers registered, so handlers
            // from an earlier setup no longer receive messages.
            networkClient.Handlers.AddHandlers(clientNetworkService.handlers);
        }

        public void Update()
        {
            networkClient.GetMessage();

            // Drains until empty, so an action that enqueues onto this same queue object also runs
            // within this tick.
            Queue<System.Action> queue = serverServiceWrapper.GetQueue();
            while (queue.Count > 0)
            {
                var action = queue.Dequeue();
                action.Invoke();
            }
        }

        public void Shutdown()
        {
            networkClient.Shutdown();

            localServerService.EndGame();
            localServerService.Shutdown();
        }
    }
}
