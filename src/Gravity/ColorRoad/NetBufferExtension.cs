/*
 * NetBuffer helpers of the message layer: DateTime as its 64-bit binary form, whole objects as
 * JSON text, and dictionaries of messages as deltas against the copy that was last sent.
 */
using System;
using System.Collections.Generic;
using Lidgren.Network;
using Newtonsoft.Json;

namespace Gravity.ColorRoad
{
    public static class NetBufferExtension
    {
        public static void Write(this NetBuffer buffer, DateTime value)
        {
            buffer.Write(value.ToBinary());
        }

        public static DateTime ReadDateTime(this NetBuffer buffer)
        {
            return DateTime.FromBinary(buffer.ReadInt64());
        }

        public static void WriteObject(this NetBuffer buffer, object obj)
        {
            buffer.Write(JsonConvert.SerializeObject(obj));
        }

        public static T ReadObject<T>(this NetBuffer buffer)
        {
            return JsonConvert.DeserializeObject<T>(buffer.ReadString());
        }

        public static object ReadObject(this NetBuffer buffer, Type type)
        {
            return JsonConvert.DeserializeObject(buffer.ReadString(), type);
        }

        /// <summary>
        /// Writes the keys removed since the last call, then each entry that is new, replaced or
        /// has changed fields, with the value's own Serialize (which sends only its changed fields).
        /// baseline then becomes a copy of live, the base of the next delta.
        /// </summary>
        public static void WriteMessageDictionaryDelta<K, V>(this NetBuffer buffer, IDictionary<K, V> live, IDictionary<K, V> baseline) where V : IMessage
        {
            var removed = new List<K>();
            foreach (var key in baseline.Keys)
            {
                if (!live.ContainsKey(key))
                    removed.Add(key);
            }
            buffer.Write(removed.Count);
            foreach (var key in removed)
                WriteKey(buffer, key);

            var changed = new List<KeyValuePair<K, V>>();
            foreach (var pair in live)
            {
                V old;
                var markable = pair.Value as MarkableObject;
                if (!baseline.TryGetValue(pair.Key, out old) || !ReferenceEquals(old, pair.Value) || markable == null || markable.IsDirty)
                    changed.Add(pair);
            }
            buffer.Write(changed.Count);
            foreach (var pair in changed)
            {
                WriteKey(buffer, pair.Key);
                pair.Value.Serialize(buffer);
            }

            baseline.Clear();
            foreach (var pair in live)
                baseline.Add(pair.Key, pair.Value);
        }

        /// <summary>
        /// Applies a delta written by WriteMessageDictionaryDelta: removed keys go, entries already
        /// held read their changed fields, new keys get a new value.
        /// </summary>
        public static void ReadMessageDictionaryDelta<K, V>(this NetBuffer buffer, IDictionary<K, V> dictionary) where V : IMessage, new()
        {
            int removedCount = buffer.ReadInt32();
            for (int i = 0; i < removedCount; ++i)
                dictionary.Remove(ReadKey<K>(buffer));

            int changedCount = buffer.ReadInt32();
            for (int i = 0; i < changedCount; ++i)
            {
                K key = ReadKey<K>(buffer);
                V value;
                if (dictionary.TryGetValue(key, out value))
                {
                    value.Deserialize(buffer);
                }
                else
                {
                    value = new V();
                    value.Deserialize(buffer);
                    dictionary.Add(key, value);
                }
            }
        }

        private static void WriteKey<K>(NetBuffer buffer, K key)
        {
            object k = key;
            if (k is int)
                buffer.Write((int)k);
            else if (k is string)
                buffer.Write((string)k);
            else
                buffer.WriteObject(k);
        }

        private static K ReadKey<K>(NetBuffer buffer)
        {
            if (typeof(K) == typeof(int))
                return (K)(object)buffer.ReadInt32();
            if (typeof(K) == typeof(string))
                return (K)(object)buffer.ReadString();
            return buffer.ReadObject<K>();
        }
    }
}
