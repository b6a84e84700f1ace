/*
 * Connects the network layer to ClientService: Init gives ClientService a proxy for outgoing
 * requests and merges its reply readers into NetworkCore, Update pumps incoming messages, and
 * Shutdown closes the client.
 */
using Gravity.ColorRoad;

namespace Gravity.ColorRoad {
    public class RemoteServer : IServer {

        // net
        private NetworkCore networkClient;
        private ServerServiceProxy serverServiceProxy;

        public void Init() {
            networkClient = NetworkCore.Instance;
            serverServiceProxy = new ServerServiceProxy(networkClient.Client);
            ClientService.Instance.ServerService = serverServiceProxy;
            networkClient.Handlers.AddHandlers(ClientService.Instance.handlers);
        }

        public void Update() {
            networkClient.GetMessage();
        }

        public void Shutdown() {
            networkClient.Shutdown();
        }
    }
}
