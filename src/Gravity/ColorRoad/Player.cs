/*
 * Exposes the fields of a PlayerMessage as properties. Getters read the message, and setters go
 * through MarkableObject.SetProperty with the old value, the new value, a setter and a
 * PlayerMessageID. GetMessageBuffer serializes the message into an outgoing message created by the
 * network client.
 */
using System;
using Lidgren.Network;

namespace Gravity.ColorRoad
{
    public class Player : MarkableObject
    {
        PlayerMessage message;

        public Player()
        {
            message = new PlayerMessage();
        }

        /// <summary>
        /// Needs NetworkCore.Instance.Client to exist, since it creates the outgoing message.
        /// </summary>
        public NetBuffer GetMessageBuffer()
        {
            NetOutgoingMessage outmsg = NetworkCore.Instance.Client.CreateMessage();
            message.Serialize(outmsg);
            return outmsg;
        }


        /// <summary>
        /// The last argument of each setter names which message field changed.
        /// </summary>
        public string UserID
        {
            get { return message.UserID; }
            set { SetProperty(message.UserID, value, x => message.UserID = x, (int)PlayerMessageID.UseridProperty); }
        }
        public string Username
        {
            get { return message.Username; }
            set { SetProperty(message.Username, value, x => message.Username = x, (int)PlayerMessageID.UsernameProperty); }
        }
        public string UserIcon
        {
            get { return message.UserIcon; }
            set { SetProperty(message.UserIcon, value, x => message.UserIcon = x, (int)PlayerMessageID.UserIconProperty); }
        }
        /// <summary>
        /// Gold and Diamond are 64-bit long values.
        /// </summary>
        public long Gold
        {
            get { return message.Gold; }
            set { SetProperty(message.Gold, value, x => message.Gold = x, (int)PlayerMessageID.GoldProperty); }
        }
        public long Diamond
        {
            get { return message.Diamond; }
            set { SetProperty(message.Diamond, value, x => message.Diamond = x, (int)PlayerMessageID.DiamondProperty); }
        }

        /// <summary>
        /// CurrentAvatar and TrackAvatar are separate strings, each with its own ID.
        /// </summary>
        public string CurrentAvatar
        {
            get { return message.CurrentAvatar; }
            set { SetProperty(message.CurrentAvatar, value, x => message.CurrentAvatar = x, (int)PlayerMessageID.CurrentAvatarProperty); }
        }

        public string TrackAvatar
        {
            get { return message.TrackAvatar; }
            set { SetProperty(message.TrackAvatar, value, x => message.TrackAvatar = x, (int)PlayerMessageID.TrackAvatarProperty); }
        }

        public System.DateTime LastSignTime
        {
            get { return message.LastSignTime; }
            set { SetProperty(message.LastSignTime, value, x => message.LastSignTime = x, (int)PlayerMessageID.LastSignTimeProperty); }
        }

        /// <summary>
        /// The change is passed with SigninCountProperty as its ID.
        /// </summary>
        public int SignDays
        {
            get { return message.SignDays; }
            set { SetProperty(message.SignDays, value, x => message.SignDays = x, (int)PlayerMessageID.SigninCountProperty); }
        }

        /// <summary>
        /// This CurrentLevel is separate from State.CurrentLevelID; each has its own message and
        /// ID.
        /// </summary>
        public int CurrentLevel
        {
            get { return message.CurrentLevel; }
            set { SetProperty(message.CurrentLevel, value, x => message.CurrentLevel = x, (int)PlayerMessageID.CurrentLevelProperty); }
        }

        /// <summary>
        /// Only assigning a new CollectionItems goes through SetProperty; changing the object
        /// returned by the getter does not.
        /// </summary>
        public CollectionItems CollectionItems
        {
            get { return message.CollectionItems; }
            set { SetProperty(message.CollectionItems, value, x => message.CollectionItems = x, (int)PlayerMessageID.CollectionItemsProperty); }
        }
    }
}
