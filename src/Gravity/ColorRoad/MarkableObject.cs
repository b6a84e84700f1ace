/*
 * Base of the change-marked messages and save documents. Each field has an index; SetProperty
 * stores a new value and, when it differs from the old one, sets bit (1 << index) in dirtyFlags.
 * Serialize methods write the flagged fields and clear the flags.
 */
using System;
using System.Collections.Generic;

namespace Gravity.ColorRoad
{
    public class MarkableObject
    {
        protected long dirtyFlags;

        /// <summary>
        /// True while some field changed since the flags were last cleared.
        /// </summary>
        internal bool IsDirty
        {
            get { return dirtyFlags != 0; }
        }

        protected void SetProperty<T>(ref T field, T value, int index)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            dirtyFlags |= 1L << index;
        }

        protected void SetProperty<T>(T current, T value, Action<T> setter, int index)
        {
            if (EqualityComparer<T>.Default.Equals(current, value))
                return;
            setter(value);
            dirtyFlags |= 1L << index;
        }
    }

    /// <summary>
    /// A message that writes itself to a buffer and reads itself back in the same layout.
    /// </summary>
    public interface IMessage
    {
        void Serialize(Lidgren.Network.NetBuffer buffer);
        void Deserialize(Lidgren.Network.NetBuffer buffer);
    }

    /// <summary>
    /// An object kept in a table by its instance id.
    /// </summary>
    public interface INetworkObject
    {
        int InstanceID { get; set; }
    }

    /// <summary>
    /// Marks a message class whose serializer and change notification follow the generated
    /// pattern.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MessageCodeGenerationAttribute : Attribute
    {
        public bool Serialization { get; private set; }
        public bool Notification { get; private set; }

        public MessageCodeGenerationAttribute(bool serialization, bool notification)
        {
            Serialization = serialization;
            Notification = notification;
        }
    }

    /// <summary>
    /// The type a field travels as on the wire when it differs from the field's own type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MessagePropertyTypeAttribute : Attribute
    {
        public Type PropertyType { get; private set; }

        public MessagePropertyTypeAttribute(Type propertyType)
        {
            PropertyType = propertyType;
        }
    }

    /// <summary>
    /// Field indices of PlayerMessage, as its setters pass them to SetProperty.
    /// </summary>
    public enum PlayerMessageID
    {
        UseridProperty = 0,
        UsernameProperty = 1,
        UserIconProperty = 2,
        GoldProperty = 3,
        DiamondProperty = 4,
        CurrentAvatarProperty = 5,
        TrackAvatarProperty = 6,
        LastSignTimeProperty = 7,
        SigninCountProperty = 8,
        CurrentLevelProperty = 9,
        CollectionItemsProperty = 10,
    }

    /// <summary>
    /// Field indices of InventoryMessageEx, in the order its dictionaries are serialized.
    /// </summary>
    public enum InventoryMessageID
    {
        UnlockItemsProperty = 0,
        AvatarFragmentsProperty = 1,
        TermlyItemProperty = 2,
    }

    /// <summary>
    /// Field indices of StateMessageEx: the two level ids as its setters pass them, then the level
    /// dictionary.
    /// </summary>
    public enum StateMessageID
    {
        CurrentLevelIDProperty = 0,
        ChooseLevelIDProperty = 1,
        LevelItemsProperty = 2,
    }
}
