/*
 * Client-side IServerService that turns each request into a Lidgren network message. Every request
 * method follows the same path. CreateMessage gets an outgoing message from the NetClient, and a
 * ushort message code is written first, then the arguments in order. SendMessage then runs the
 * message through MessageCodec and hands it to the client with ReliableOrdered delivery. Field
 * order and width form the wire format, so reordering writes or changing a written type changes
 * what the receiver gets.
 */
using Lidgren.Network;
using System.Reflection;

namespace Gravity.ColorRoad
{
    public class ServerServiceProxy : IServerService
    {
        /// <summary>
        /// CreateMessage and SendMessage both use this client, so every message is created and sent
        /// on the same connection.
        /// </summary>
        private NetClient client;
        /// <summary>
        /// The constructor builds the encoder from the same client, and it processes each message
        /// just before it is sent.
        /// </summary>
        private MessageCodec messageEncoder;
        private static readonly ILogger logger = new UnityLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void CreateAccount(string username, string password)
        {
            var msg = CreateMessage();
            // The leading ushort tags the request kind, and each method writes a different code.
            // The strings follow it in the order written.
            msg.Write((ushort)3795);
            msg.Write(username);
            msg.Write(password);
            SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void Login(string username, string password)
        {
            var msg = this.CreateMessage();
            msg.Write((ushort)47378);
            msg.Write(username);
            msg.Write(password);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void Logout()
        {
            var msg = this.CreateMessage();
            // Requests with no arguments carry only their code.
            msg.Write((ushort)56275);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void SetUsername(string username)
        {
            var msg = this.CreateMessage();
            msg.Write((ushort)24157);
            msg.Write(username);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void SetUserIcon(string icon)
        {
            var msg = this.CreateMessage();
            msg.Write((ushort)36278);
            msg.Write(icon);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void SetCurrentLevel(int level)
        {
            var msg = this.CreateMessage();
            msg.Write((ushort)22816);
            // level is written as a 32-bit int, so the reader must take four bytes here and not a
            // ushort.
            msg.Write(level);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void SetUserGold(int gold)
        {
            var msg = this.CreateMessage();
            msg.Write((ushort)37364);
            msg.Write(gold);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void SetUserDiamond(int diamond)
        {
            var msg = this.CreateMessage();
            msg.Write((ushort)53036);
            msg.Write(diamond);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void SetUserFragments(string itemID, int amount)
        {
            var msg = this.CreateMessage();
            msg.Write((ushort)57912);
            msg.Write(itemID);
            msg.Write(amount);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void SetUserCollectionsItem(string itemType, string itemName)
        {
            var msg = this.CreateMessage();
            msg.Write((ushort)54023);
            // itemType is a plain string here. UnlockItems, by contrast, writes the ItemType enum
            // as an int.
            msg.Write(itemType);
            msg.Write(itemName);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void GetPlayerData()
        {
            var msg = this.CreateMessage();
            msg.Write((ushort)41605);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void GetInventoryData()
        {
            var msg = this.CreateMessage();
            msg.Write((ushort)18886);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void GetStateData()
        {
            var msg = this.CreateMessage();
            msg.Write((ushort)24355);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }
        
        public void GameOverSettlement(int rank)
        {
            NetOutgoingMessage msg = CreateMessage();
            msg.Write((ushort)26994);
            msg.Write(rank);
            SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }
        
        public void UnlockItems(string itemID, ItemType itemType, int count)
        {
            NetOutgoingMessage msg = CreateMessage();
            msg.Write((ushort)25897);
            msg.Write(itemID);
            // The enum is cast to int and sent as its numeric value, so renumbering ItemType
            // members changes what the server receives.
            msg.Write((int)itemType);
            msg.Write(count);
            SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void UnlockLevel(int levelID, string timeConsume)
        {
            NetOutgoingMessage msg = CreateMessage();
            msg.Write((ushort)37975);
            msg.Write(levelID);
            msg.Write(timeConsume);
            SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void SelectPlayerAvatar(string itemId)
        {
            NetOutgoingMessage msg = this.CreateMessage();
            msg.Write((ushort)10872);
            msg.Write(itemId);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }
        
        public void RefreshTermlyState()
        {
            NetOutgoingMessage msg = this.CreateMessage();
            msg.Write((ushort)43614);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }
        
        public void ClaimTermlyReward(string itemID, ItemType itemType, int count)
        {
            NetOutgoingMessage msg = this.CreateMessage();
            msg.Write((ushort)13819);
            msg.Write(itemID);
            // Same layout as UnlockItems: the string ID, then the enum as an int, then the count.
            msg.Write((int)itemType);
            msg.Write(count);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        public void ClaimDailyReward()
        {
            NetOutgoingMessage msg = this.CreateMessage();
            msg.Write((ushort)20124);
            this.SendMessage(msg, NetDeliveryMethod.ReliableOrdered);
        }

        /// <summary>
        /// Both fields come from the given client. Each proxy gets its own MessageCodec.
        /// </summary>
        public ServerServiceProxy(NetClient client)
        {
            this.client = client;
            messageEncoder = new MessageCodec(client);
        }

        /// <summary>
        /// A message sent directly through the client skips the encoding step that SendMessage
        /// adds.
        /// </summary>
        public NetOutgoingMessage CreateMessage()
        {
            return client.CreateMessage();
        }

        public NetSendResult SendMessage(NetOutgoingMessage msg, NetDeliveryMethod method)
        {
            // Encoding runs after all fields are written, which is why every request method writes
            // its whole payload before calling SendMessage.
            messageEncoder.EncodeMessage(msg);
            // Returns the Lidgren send result unchanged. The request methods here ignore it.
            return client.SendMessage(msg, method);
        }
    }
}
