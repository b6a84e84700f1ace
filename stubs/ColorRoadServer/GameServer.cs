// Stand-in for ColorRoad's game server, which is not here: a Lidgren server on 127.0.0.1 that answers the requests of the
// client's online path (version check, account creation, login, user name, cloud document download, upload and sync) as
// ClientNetworkService reads the replies, from the accounts and documents it holds. Other requests are not answered.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Gravity;
using Gravity.ColorRoad;
using JsonDiffPatchDotNet;
using Lidgren.Network;

namespace ColorRoadServer
{
    public class GameServer : IDisposable
    {
        readonly NetServer server;
        readonly int versionCode;
        readonly Thread thread;
        volatile bool running = true;
        readonly HashSet<string> accounts = new HashSet<string>();   // device IDs
        readonly JsonDiffPatch jdp = new JsonDiffPatch();

        readonly Dictionary<NetConnection, string> logins = new Dictionary<NetConnection, string>();   // the account each connection logged in to

        // The cloud documents held for each account: the last upload with the syncs applied.
        public readonly Dictionary<NetConnection, string> Usernames = new Dictionary<NetConnection, string>();
        public readonly Dictionary<string, CloudDocumentPackage> Documents = new Dictionary<string, CloudDocumentPackage>();

        public GameServer(int port, int versionCode)
        {
            this.versionCode = versionCode;
            server = new NetServer(new NetPeerConfiguration("ColorRoad") { Port = port, LocalAddress = IPAddress.Loopback });
            server.Start();
            thread = new Thread(Run) { IsBackground = true };
            thread.Start();
        }

        public int Port => server.Port;

        void Run()
        {
            while (running)
            {
                server.MessageReceivedEvent.WaitOne(50);
                NetIncomingMessage im;
                while ((im = server.ReadMessage()) != null)
                {
                    if (im.MessageType == NetIncomingMessageType.Data)
                        Answer(im);
                    server.Recycle(im);
                }
            }
        }

        void Answer(NetIncomingMessage im)
        {
            var type = (ServerNetworkServiceMsgType)im.ReadUInt16();
            var om = server.CreateMessage();
            switch (type)
            {
                case ServerNetworkServiceMsgType.GetServerVersion:
                    om.Write((ushort)ClientNetworkServiceMsgType.ReplyGetServerVersion);
                    om.Write(versionCode);
                    Console.WriteLine("GetServerVersion: {0}", versionCode);
                    break;
                case ServerNetworkServiceMsgType.CreateAccount:
                {
                    var args = im.ReadObject<AccountArgs>();
                    var result = accounts.Add(args.deviceID) ? AccountResult.Success : AccountResult.AccountAlreadyExists;
                    om.Write((ushort)ClientNetworkServiceMsgType.ReplyCreateAccount);
                    om.Write((int)result);
                    Console.WriteLine("CreateAccount {0}: {1}", args.deviceID, result);
                    break;
                }
                case ServerNetworkServiceMsgType.Login:
                {
                    // A device without an account gets InvalidLoginToken, on which the client creates one.
                    var args = im.ReadObject<AccountArgs>();
                    var reply = new LoginReplyMessage();
                    var result = LoginResult.InvalidLoginToken;
                    if (accounts.Contains(args.deviceID))
                    {
                        result = LoginResult.Success;
                        reply.loginToken = Guid.NewGuid().ToString("N");
                        logins[im.SenderConnection] = args.deviceID;
                    }
                    om.Write((ushort)ClientNetworkServiceMsgType.ReplyLogin);
                    om.Write((int)result);
                    om.WriteObject(reply);
                    Console.WriteLine("Login {0}: {1}", args.deviceID, result);
                    break;
                }
                case ServerNetworkServiceMsgType.SetUsername:
                {
                    // The same id in the RemoteServer mode's protocol; a name must not be empty.
                    var name = im.ReadString();
                    var result = string.IsNullOrEmpty(name) ? AccountResult.InvalidUsername : AccountResult.Success;
                    if (result == AccountResult.Success)
                        Usernames[im.SenderConnection] = name;
                    om.Write((ushort)ClientNetworkServiceMsgType.ReplySetUsername);
                    om.Write((int)result);
                    Console.WriteLine("SetUsername {0}: {1}", name, result);
                    break;
                }
                case ServerNetworkServiceMsgType.DownloadCloudDocument:
                {
                    // A player who has saved nothing yet, or has not logged in, gets no document.
                    var account = Account(im);
                    CloudDocumentPackage held = null;
                    var result = account != null && Documents.TryGetValue(account, out held) ? CloudStorageResult.Success : CloudStorageResult.InvalidArgument;
                    om.Write((ushort)ClientNetworkServiceMsgType.ReplyDownloadCloudDocument);
                    om.Write((int)result);
                    om.WriteObject(held);
                    Console.WriteLine("DownloadCloudDocument: {0}", result);
                    break;
                }
                case ServerNetworkServiceMsgType.UploadCloudDocument:
                {
                    var account = Account(im);
                    var result = account != null ? CloudStorageResult.Success : CloudStorageResult.InvalidArgument;
                    if (result == CloudStorageResult.Success)
                        Documents[account] = im.ReadObject<CloudDocumentPackage>();
                    om.Write((ushort)ClientNetworkServiceMsgType.ReplyUploadCloudDocument);
                    om.Write((int)result);
                    Console.WriteLine("UploadCloudDocument: {0}", result);
                    break;
                }
                case ServerNetworkServiceMsgType.SyncCloudDocument:
                {
                    var result = Sync(Account(im), im.ReadObject<CloudPatchPackage>());
                    om.Write((ushort)ClientNetworkServiceMsgType.ReplySyncCloudDocument);
                    om.Write((int)result);
                    Console.WriteLine("SyncCloudDocument: {0}", result);
                    break;
                }
                default:
                    Console.WriteLine("{0}: not answered", type);
                    return;
            }
            server.SendMessage(om, im.SenderConnection, NetDeliveryMethod.ReliableOrdered);
        }

        string Account(NetIncomingMessage im)
        {
            string account;
            return logins.TryGetValue(im.SenderConnection, out account) ? account : null;
        }

        // Applies the patches to the held documents, all or none: each must start from the held version, and a
        // patched text must give the hash that the client computed.
        CloudStorageResult Sync(string account, CloudPatchPackage package)
        {
            CloudDocumentPackage held;
            if (account == null || !Documents.TryGetValue(account, out held))
                return CloudStorageResult.InvalidVersion;
            var synced = new CloudDocumentPackage();
            var parts = new[] { (held.player, package.player, synced.player), (held.inventory, package.inventory, synced.inventory),
                (held.state, package.state, synced.state), (held.version, package.version, synced.version) };
            foreach (var (source, patch, target) in parts)
            {
                if (patch.sourceDocVersion != source.docVersion)
                    return CloudStorageResult.InvalidVersion;
                target.docVersion = patch.targetDocVersion;
                target.data = source.data;
                target.hash = source.hash;
                if (patch.diff == null)
                    continue;
                try
                {
                    target.data = CloudStorageService.FormatString(jdp.Patch(source.data, patch.diff));
                }
                catch (Exception)
                {
                    return CloudStorageResult.InvalidPatch;
                }
                target.hash = HashUtility.GetMD5Hash(target.data);
                if (target.hash != patch.hash)
                    return CloudStorageResult.InvalidHash;
            }
            Documents[account] = synced;
            return CloudStorageResult.Success;
        }

        public void Dispose()
        {
            running = false;
            thread.Join();
            server.Shutdown("bye");
        }
    }
}
