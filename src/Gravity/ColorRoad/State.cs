/*
 * Wraps a StateMessageEx the same way Player wraps its message: getters read fields, setters pass
 * changes through SetProperty with a StateMessageID, and GetMessageBuffer serializes the message.
 */
using System.Collections.Generic;
using Lidgren.Network;


namespace Gravity.ColorRoad
{
    public class State : MarkableObject
    {
        StateMessageEx message;

        public State()
        {
            message = new StateMessageEx();
        }

        public NetBuffer GetMessageBuffer()
        {
            NetOutgoingMessage outmsg = NetworkCore.Instance.Client.CreateMessage();
            message.Serialize(outmsg);
            return outmsg;
        }

        public void Reset()
        {
          
        }


        /// <summary>
        /// Keyed by int; adding or changing entries through the getter bypasses SetProperty.
        /// </summary>
        public Dictionary<int, LevelItem> LevelItems
        {
            get { return message.LevelItems; }
            set { SetProperty(message.LevelItems, value, x => message.LevelItems = x, (int)StateMessageID.LevelItemsProperty); }
        }

        public int CurrentLevelID
        {
            get { return message.CurrentLevelID; }
            set { SetProperty(message.CurrentLevelID, value, x => message.CurrentLevelID = x, (int)StateMessageID.CurrentLevelIDProperty); }
        }

        /// <summary>
        /// ChooseLevelID and CurrentLevelID are separate fields with separate IDs.
        /// </summary>
        public int ChooseLevelID
        {
            get { return message.ChooseLevelID; }
            set { SetProperty(message.ChooseLevelID, value, x => message.ChooseLevelID = x, (int)StateMessageID.ChooseLevelIDProperty); }
        }
    }
}
