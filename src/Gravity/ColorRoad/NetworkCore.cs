/*
 * Owns the game's single Lidgren NetClient and pumps its incoming queue. Init resolves the server
 * address, creates the client and its MessageCodec from one shared configuration, and raises
 * Initialized, which is how ServerManager learns it can build a RemoteServer. GetMessage runs from
 * the frame loop; it logs status and diagnostic messages and routes data messages to
 * ProcessDataMessage. ProcessDataMessage decodes the message, reads a UInt16 type id and calls the
 * handler registered under that id.
 */
namespace Gravity.ColorRoad {
    using System;
    using System.Reflection;
    using Gravity.ColorRoad;
    using Lidgren.Network;

    /// <summary>
    /// 网络层
    /// </summary>
    public class NetworkCore {
        private static readonly ILogger logger = new UnityLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Used as the Lidgren application identifier; the server must use the same string, or
        /// Lidgren rejects the connection.
        /// </summary>
        private const string NetworkID = "ColorRoad";

        private NetClient client;
        private System.Net.IPEndPoint serverEndPoint;
        private NetPeerConfiguration config;

        /// <summary>
        /// Starts empty; the readers that ClientService registers reach it only through AddHandlers
        /// in RemoteServer.Init.
        /// </summary>
        private NetworkMessageHandlers handlers;
        private MessageCodec messageDecoder;

        public NetClient Client { get { return client; } }
        public NetworkMessageHandlers Handlers { get { return handlers; } }

        #region 事件
        public event Action Initialized;
        #endregion

        #region 单例
        private class Nested {
            internal static readonly NetworkCore instance = new NetworkCore();
        }

        /// <summary>
        /// 获取实例
        /// </summary>
        /// <value>The instance.</value>
        public static NetworkCore Instance { get { return Nested.instance; } }

        private NetworkCore() {
            config = new NetPeerConfiguration(NetworkID);
            handlers = new NetworkMessageHandlers();
        }

        #endregion

        #region 初始化
        public void Init(string serverHost, int port) {
            serverEndPoint = NetUtility.Resolve(serverHost, port);
            Init();
        }

        public void Init() {
            // Each call builds a fresh NetClient from the shared config, and the codec is bound to
            // that client, so the two are always recreated together.
            client = new NetClient(config);

            messageDecoder = new MessageCodec(client);

            // Raised only after the client and codec exist, because subscribers such as
            // RemoteServer.Init read Client straight away.
            if (Initialized != null)
                Initialized();
        }
        #endregion 

        #region 公共方法
        public void Start() {
            logger.Info("Start Client");
            // Start, Shutdown, Connect and Disconnect all return silently until Init has created
            // the client.
            if (client == null)
                return;

            client.Start();
        }

        public void Shutdown() {
            logger.Info("Client Shutdown");
            if (client == null)
                return;

            client.Shutdown("Client Shutdown");
        }

        public void Connect() {
            logger.Info("Client Connect");
            if (client == null)
                return;

            // serverEndPoint is set only by Init(host, port); after the parameterless Init it
            // keeps whatever value it held before.
            client.Connect(serverEndPoint);
        }

        public void Disconnect() {
            logger.Info("Client Disconnect");
            if (client == null)
                return;

            client.Disconnect("Client Disconnect");
        }

        /// <summary>
        /// 获取服务端消息
        /// </summary>
        public void GetMessage() {
            if (client == null)
                return;

            NetIncomingMessage im;
            while ((im = client.ReadMessage()) != null) {

                // handle incoming message
                switch (im.MessageType) {
                    case NetIncomingMessageType.StatusChanged:
                        // handle connection status messages
                        NetConnectionStatus status = (NetConnectionStatus)im.ReadByte();
                        string reason = im.ReadString();
                        logger.Debug("StatusChanged {0}: {1}", status, reason);
                        break;
                    case NetIncomingMessageType.Data:
                        ProcessDataMessage(im);
                        break;
                    case NetIncomingMessageType.VerboseDebugMessage:
                    case NetIncomingMessageType.DebugMessage:
                    case NetIncomingMessageType.WarningMessage:
                    case NetIncomingMessageType.ErrorMessage:
                        string message = im.ReadString();
                        logger.Debug(message);
                        break;
                    default:
                        logger.Warn("Unhandled type: {0} {1} bytes", im.MessageType, im.LengthBytes);
                        break;
                }
                // Recycling returns the message to Lidgren's pool, so no handler or event
                // subscriber may hold on to im after it returns.
                client.Recycle(im);
            }
        }
        #endregion

        #region 私有方法
        private void ProcessDataMessage(NetIncomingMessage im) {
            messageDecoder.DecodeMessage(im);

            // The id is read after the codec runs and before the handler is called, so every
            // handler starts reading at the first field that follows the id.
            ushort type = im.ReadUInt16();
            NetworkMessageDelegate handler = handlers.GetHandler(type);

            if (handler != null) {
                handler(im);
            } else {
                // The cast to ClientServiceMsgType only changes how the id is printed; an id with
                // no enum name prints as its number, for example 900.
                logger.Warn("Unhandled data message, type: {0} size: {1} bytes", (ClientServiceMsgType)type, im.LengthBytes);
            }
        }
        #endregion

    }
}
