/*
 * Defines the game's changed-field records and the client side of its server protocol. UnlockItem,
 * LevelItem, AvatarFagment and TermlyItem each hold a few fields whose setters pass a field index
 * to SetProperty and then raise PropertyChanged. Serialize writes a flag byte followed by only the
 * flagged fields and then clears the flags; Deserialize reads the same layout back through the
 * setters. The plain classes carry request and reply payloads. ServerNetworkServiceProxy turns
 * each request into one outgoing message on the shared NetClient: a ushort message type, then the
 * arguments, passed through the codec and sent reliable and ordered.
 */
using Lidgren.Network;
using Gravity.DataBinding;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The field indices 0 to 3 given to SetProperty line up with the masks 1, 2, 4 and 8 that
    /// Serialize and Deserialize test. Adding a field needs the next index in its setter and the
    /// next power of two in both methods, placed at the same position in each.
    /// </summary>
    [MessageCodeGeneration(true, true)]
    public class UnlockItem : MarkableObject, IMessage, INotifyPropertyChanged
    {
        private string itemID;
        private int unlockRemainTimes;
        private bool isUnlock;
        private bool isNew;

        public string ItemID
        {
            get { return itemID; }
            set
            {
                this.SetProperty(ref itemID, value, 0);
                // PropertyChanged is raised on every assignment, even one that stores the value
                // already held, and also when Deserialize fills the field.
                NotifyPropertyChanged("ItemID");
            }
        }

        public int UnlockRemainTimes
        {
            get { return unlockRemainTimes; }
            set
            {
                this.SetProperty(ref unlockRemainTimes, value, 1);
                NotifyPropertyChanged("UnlockRemainTimes");
            }
        }

        public bool IsUnlock
        {
            get { return isUnlock; }
            set
            {
                this.SetProperty(ref isUnlock, value, 2);
                NotifyPropertyChanged("IsUnlock");
            }
        }

        public bool IsNew
        {
            get { return isNew; }
            set
            {
                this.SetProperty(ref isNew, value, 3);
                NotifyPropertyChanged("IsNew");
            }
        }

        /// <summary>
        /// Writes one flag byte, then each flagged field in the fixed order ItemID,
        /// UnlockRemainTimes, IsUnlock, IsNew. For example, with only UnlockRemainTimes and IsNew
        /// flagged, the flags are 2 | 8 = 10, and the output is the byte 10, an Int32 and a
        /// Boolean. The reader depends on exactly this order.
        /// </summary>
        public void Serialize(NetBuffer buffer)
        {
            // Only the low eight bits of dirtyFlags survive the byte cast, and the four masks used
            // here all fit in them.
            buffer.Write((byte)dirtyFlags);
            if ((dirtyFlags & 1) != 0)
            {
                buffer.Write(ItemID);
            }
            if ((dirtyFlags & 2) != 0)
            {
                buffer.Write(UnlockRemainTimes);
            }
            if ((dirtyFlags & 4) != 0)
            {
                buffer.Write(IsUnlock);
            }
            if ((dirtyFlags & 8) != 0)
            {
                buffer.Write(IsNew);
            }
            // Clearing the flags after writing means that a second call with no changes in between
            // sends only a zero byte and no fields.
            dirtyFlags = 0;
        }

        /// <summary>
        /// Mirrors Serialize field for field. A field whose bit is clear keeps its current value,
        /// so a message carrying only some fields updates just those. Values go through the public
        /// setters, so listeners are told about each field that arrives.
        /// </summary>
        public void Deserialize(NetBuffer buffer)
        {
            byte flags = buffer.ReadByte();
            if ((flags & 1) != 0)
            {
                ItemID = buffer.ReadString();
            }
            if ((flags & 2) != 0)
            {
                UnlockRemainTimes = buffer.ReadInt32();
            }
            if ((flags & 4) != 0)
            {
                IsUnlock = buffer.ReadBoolean();
            }
            if ((flags & 8) != 0)
            {
                IsNew = buffer.ReadBoolean();
            }
        }

        /// <summary>
        /// Listeners receive the sender and the property name as a plain string, matching the
        /// literal each setter passes.
        /// </summary>
        public event System.Action<object, string> PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a listener removed between the null
            // check and the call can't leave a null to invoke.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, propertyName);
            }
        }
    }

    /// <summary>
    /// Uses the same changed-field layout as UnlockItem, with two fields: index 0 and mask 1 for
    /// LevelID, index 1 and mask 2 for TimeConsume.
    /// </summary>
    [MessageCodeGeneration(true, true)]
    public class LevelItem : MarkableObject, IMessage, INotifyPropertyChanged
    {
        private int levelID;
        private string timeConsume;

        public int LevelID
        {
            get { return levelID; }
            set
            {
                this.SetProperty(ref levelID, value, 0);
                NotifyPropertyChanged("LevelID");
            }
        }

        public string TimeConsume
        {
            get { return timeConsume; }
            set
            {
                this.SetProperty(ref timeConsume, value, 1);
                NotifyPropertyChanged("TimeConsume");
            }
        }

        /// <summary>
        /// With only TimeConsume changed, the output is the byte 2 followed by the string. With
        /// both fields changed, it is the byte 3, an Int32, then the string.
        /// </summary>
        public void Serialize(NetBuffer buffer)
        {
            buffer.Write((byte)dirtyFlags);
            if ((dirtyFlags & 1) != 0)
            {
                buffer.Write(LevelID);
            }
            if ((dirtyFlags & 2) != 0)
            {
                buffer.Write(TimeConsume);
            }
            dirtyFlags = 0;
        }

        /// <summary>
        /// Reads LevelID before TimeConsume, the order in which Serialize writes them.
        /// </summary>
        public void Deserialize(NetBuffer buffer)
        {
            byte flags = buffer.ReadByte();
            if ((flags & 1) != 0)
            {
                LevelID = buffer.ReadInt32();
            }
            if ((flags & 2) != 0)
            {
                TimeConsume = buffer.ReadString();
            }
        }

        public event System.Action<object, string> PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, propertyName);
            }
        }
    }

    /// <summary>
    /// Changed-field record for an avatar's fragment count: AvatarID uses index 0 and mask 1,
    /// FragmentNum uses index 1 and mask 2.
    /// </summary>
    [MessageCodeGeneration(true, true)]
    public class AvatarFagment : MarkableObject, IMessage, INotifyPropertyChanged
    {
        private string avatarID;
        private int fragmentNum;

        public string AvatarID
        {
            get { return avatarID; }
            set
            {
                this.SetProperty(ref avatarID, value, 0);
                NotifyPropertyChanged("AvatarID");
            }
        }

        public int FragmentNum
        {
            get { return fragmentNum; }
            set
            {
                this.SetProperty(ref fragmentNum, value, 1);
                NotifyPropertyChanged("FragmentNum");
            }
        }

        /// <summary>
        /// A record where only FragmentNum changed serializes as the byte 2 and one Int32, with no
        /// AvatarID.
        /// </summary>
        public void Serialize(NetBuffer buffer)
        {
            buffer.Write((byte)dirtyFlags);
            if ((dirtyFlags & 1) != 0)
            {
                buffer.Write(AvatarID);
            }
            if ((dirtyFlags & 2) != 0)
            {
                buffer.Write(FragmentNum);
            }
            dirtyFlags = 0;
        }

        public void Deserialize(NetBuffer buffer)
        {
            // A flag byte of 0 leaves both fields untouched and raises no PropertyChanged.
            byte flags = buffer.ReadByte();
            if ((flags & 1) != 0)
            {
                AvatarID = buffer.ReadString();
            }
            if ((flags & 2) != 0)
            {
                FragmentNum = buffer.ReadInt32();
            }
        }

        public event System.Action<object, string> PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, propertyName);
            }
        }
    }

    /// <summary>
    /// Four-field changed-field record. UnlockTime is written through NetBufferExtension instead of
    /// a plain buffer call, and State is written as its Int32 value.
    /// </summary>
    [MessageCodeGeneration(true, true)]
    public class TermlyItem : MarkableObject, IMessage, INotifyPropertyChanged
    {
        private string itemID;
        private string refID;
        private System.DateTime unlockTime;
        private TermlyState state;

        public string ItemID
        {
            get { return itemID; }
            set
            {
                this.SetProperty(ref itemID, value, 0);
                NotifyPropertyChanged("ItemID");
            }
        }

        public string RefID
        {
            get { return refID; }
            set
            {
                this.SetProperty(ref refID, value, 1);
                NotifyPropertyChanged("RefID");
            }
        }

        public System.DateTime UnlockTime
        {
            get { return unlockTime; }
            set
            {
                this.SetProperty(ref unlockTime, value, 2);
                NotifyPropertyChanged("UnlockTime");
            }
        }

        public TermlyState State
        {
            get { return state; }
            set
            {
                this.SetProperty(ref state, value, 3);
                NotifyPropertyChanged("State");
            }
        }

        public void Serialize(NetBuffer buffer)
        {
            buffer.Write((byte)dirtyFlags);
            if ((dirtyFlags & 1) != 0)
            {
                buffer.Write(ItemID);
            }
            if ((dirtyFlags & 2) != 0)
            {
                buffer.Write(RefID);
            }
            if ((dirtyFlags & 4) != 0)
            {
                // The DateTime goes through NetBufferExtension.Write, and the other end must read
                // it with the matching ReadDateTime so the following fields stay aligned.
                NetBufferExtension.Write(buffer, UnlockTime);
            }
            if ((dirtyFlags & 8) != 0)
            {
                // State travels as its underlying Int32, so both ends must agree on the numeric
                // values of TermlyState; renumbering the enum changes what is read back.
                buffer.Write((int)State);
            }
            dirtyFlags = 0;
        }

        public void Deserialize(NetBuffer buffer)
        {
            byte flags = buffer.ReadByte();
            if ((flags & 1) != 0)
            {
                ItemID = buffer.ReadString();
            }
            if ((flags & 2) != 0)
            {
                RefID = buffer.ReadString();
            }
            if ((flags & 4) != 0)
            {
                UnlockTime = NetBufferExtension.ReadDateTime(buffer);
            }
            if ((flags & 8) != 0)
            {
                // Any Int32 read here is cast and stored, including one that matches no named
                // TermlyState member.
                State = (TermlyState)buffer.ReadInt32();
            }
        }

        public event System.Action<object, string> PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, propertyName);
            }
        }
    }

    //=======================================================================>
    //关卡收集的物品
    public class CollectionItems
    {
        /// <summary>
        /// The constructor creates the dictionary empty, so callers can add entries without a null
        /// check.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, CollectionItem> collectionItems;

        public CollectionItems()
        {
            collectionItems = new System.Collections.Generic.Dictionary<int, CollectionItem>();
        }
    }
    //关卡收集的物品
    public class CollectionItem
    {
        public System.Collections.Generic.List<string> GoldNames;                      // 金币类型物品列表
        public System.Collections.Generic.List<string> FragmentNames;                 //碎片类型物品列表

        /// <summary>
        /// Both lists start empty rather than null, so items can be appended straight away.
        /// </summary>
        public CollectionItem()
        {
            GoldNames = new System.Collections.Generic.List<string>();
            FragmentNames = new System.Collections.Generic.List<string>();
        }
    }

    public class SystemEventMessage
    {
        /// <summary>
        /// Pairs an event type with one string of arguments; any structure inside args is left to
        /// the code that builds and reads it.
        /// </summary>
        public SystemEventType type;
        public string args;
    }

    //=======================================================================>
    //后台需要
    //=======================================================================>
    public class PlatformInfo
    {
        public DevicePlatform devicePlatform;                          //设备平台
        public string dataEyeID;                                       //dataeyeID;
        public string channelID;                                       //发行渠道号
        public string clientVersionCode;                               //客户端版本号
    }

    public class ServiceMailMessage
    {
        public string content;                                    //信件主体
        public string contact;                                    //联系方式
    }

    public class ConsumeFragmentMessage
    {
        /// <summary>
        /// Created empty by the constructor, so a message with no fragments has an empty list
        /// rather than a null one.
        /// </summary>
        public System.Collections.Generic.List<ConsumeFragementItem> fragmentList;
        public ConsumeFragmentMessage()
        {
            fragmentList = new System.Collections.Generic.List<ConsumeFragementItem>();
        }
    }

    public class ConsumeFragementItem
    {
        public string itemID;             //物品标识
        public ItemType itemType;       //物品类型
        public int number;                //物品数量
        public int instanceID;            //物品在背包的唯一实例ID
    }

    public class ItemListMessage
    {
        /// <summary>
        /// Starts empty, so an item list with nothing in it is an empty list and never null.
        /// </summary>
        public System.Collections.Generic.List<ItemData> itemList;
        public ItemListMessage()
        {
            itemList = new System.Collections.Generic.List<ItemData>();
        }
    }

    //物品数据格式
    public class ItemData
    {
        public string itemID;                                                //物品标识 
        public ItemType itemType;                                           //物品类型
        public int instanceID;                                              //物品唯一实例ID
        public int number;                                                  //物品数量
    }

    public class RewardReplyMessage
    {
        /// <summary>
        /// Starts empty, so a reply with no rewards still has a usable list.
        /// </summary>
        public System.Collections.Generic.List<Reward> Rewards;                         //奖励物品列表
        public RewardReplyMessage()
        {
            Rewards = new System.Collections.Generic.List<Reward>();
        }
    }

    //消息发送实现
    public class ServerNetworkServiceProxy : IServerNetworkService
    {
        /// <summary>
        /// Every outgoing message is built and sent on this one NetClient, and the constructor
        /// builds messageEncoder around the same client.
        /// </summary>
        private NetClient client;
        private MessageCodec messageEncoder;

        /// <summary>
        /// Every request method follows one pattern. It takes a fresh message from the client,
        /// writes the ServerNetworkServiceMsgType as a ushort first, writes the payload, then sends reliable
        /// and ordered. The type code always comes before any payload.
        /// </summary>
        public void CreateAccount(AccountArgs args)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.CreateAccount);
            // WriteObject writes the whole AccountArgs, so CreateAccount and Login send the same
            // payload shape and differ only in the type code.
            message.WriteObject(args);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void Login(AccountArgs args)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.Login);
            message.WriteObject(args);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void Logout()
        {
            // A request with no arguments carries only the ushort type code.
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.Logout);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void Reconnect(ReconnectArgs args)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.Reconnect);
            // ReconnectArgs carries a loginToken alongside the same account fields as AccountArgs.
            message.WriteObject(args);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void GetServerVersion()
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.GetServerVersion);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void SetUsername(string username)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.SetUsername);
            // The name is written as a single string after the type code; SetUserIcon and
            // SetDeviceToken use the same one-string payload.
            message.Write(username);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void SetUserIcon(string icon)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.SetUserIcon);
            message.Write(icon);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void SetPlayerLevel(int level)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.SetPlayerLevel);
            // The level is written as a 32-bit int after the type code.
            message.Write(level);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void SetDeviceToken(string deviceToken)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.SetDeviceToken);
            message.Write(deviceToken);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void SetPlatformInfo(PlatformInfo info)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.SetPlatformInfo);
            message.WriteObject(info);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void GetAccountData()
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.GetAccountData);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void GetGameStateData()
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.GetGameStateData);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void GetMailboxData()
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.GetMailboxData);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void GetSocialData()
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.GetSocialData);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void ReadMail(int mailID)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.ReadMail);
            // The mail ID follows the type code as an Int32; ClaimMailReward uses the same payload
            // and differs only in its type code.
            message.Write(mailID);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void ClaimMailReward(int mailID)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.ClaimMailReward);
            message.Write(mailID);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void StartLadderTournament()
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.StartLadderTournament);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void GetLadderRank()
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.GetLadderRank);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        /// <summary>
        /// Payload order is the group as an Int32, then start and end as 64-bit values. For
        /// example, a group value of 1 with start 0 and end 99 writes 4 + 8 + 8 = 20 bytes after
        /// the ushort.
        /// </summary>
        public void GetLadderLeaderboard(LadderTournamentGroup group, long start, long end)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.GetLadderLeaderboard);
            message.Write((int)group);
            message.Write(start);
            message.Write(end);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void GetNoticeboard()
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.GetNoticeboard);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void RedeemGift(string code)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.RedeemGift);
            // The code string is sent exactly as given; this method does no check for an empty
            // string.
            message.Write(code);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void SendServiceMail(ServiceMailMessage mail)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.SendServiceMail);
            message.WriteObject(mail);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void GetPopup()
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.GetPopup);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void DownloadCloudDocument()
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.DownloadCloudDocument);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void UploadCloudDocument(CloudDocumentPackage package)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.UploadCloudDocument);
            // The whole package is written with WriteObject, while SyncCloudDocument sends a
            // CloudPatchPackage in the same way under its own type code.
            message.WriteObject(package);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        public void SyncCloudDocument(CloudPatchPackage args)
        {
            var message = CreateMessage();
            message.Write((ushort)ServerNetworkServiceMsgType.SyncCloudDocument);
            message.WriteObject(args);
            SendMessage(message, NetDeliveryMethod.ReliableOrdered);
        }

        /// <summary>
        /// The codec is built around the same NetClient, so it works on the same messages this
        /// client creates and sends.
        /// </summary>
        public ServerNetworkServiceProxy(NetClient client)
        {
            this.client = client;
            messageEncoder = new MessageCodec(client);
        }

        public NetOutgoingMessage CreateMessage()
        {
            // Each request takes its message from the client, so it is created for this client's
            // connection.
            return client.CreateMessage();
        }

        /// <summary>
        /// Runs the codec on the finished message just before sending, so every write must happen
        /// before this call, as each request method does. Returns the NetSendResult from the client
        /// unchanged.
        /// </summary>
        public NetSendResult SendMessage(NetOutgoingMessage msg, NetDeliveryMethod method)
        {
            messageEncoder.EncodeMessage(msg);
            return client.SendMessage(msg, method);
        }

        /// <summary>
        /// GetCurrentMethod inside a static field initializer runs in the static constructor, so
        /// DeclaringType resolves to ServerNetworkServiceProxy and the logger is tagged with this
        /// class.
        /// </summary>
        private static readonly ILogger logger = new UnityLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }

    //账号参数
    public class AccountArgs
    {
        public LoginType loginType;
        public string deviceID;
        public string accountID;
        public string accountPassword;
    }

    public class ReconnectArgs
    {
        public LoginType loginType;
        public string loginToken;
        public string deviceID;
        public string accountID;
        public string accountPassword;
    }

    public class LoginReplyMessage
    {
        public string loginToken;
    }

}
