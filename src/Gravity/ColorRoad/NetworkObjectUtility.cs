/*
 * Creates network objects with a given instance ID and re-keys dictionaries of them by their
 * current InstanceID. Also draws random positive keys that avoid zero and any key already in use.
 */
using System;
using System.Collections.Generic;

namespace Gravity.ColorRoad
{
	public static class NetworkObjectUtility
	{
        private const int UniqueKeyMaxIterationCount = 10;
        public static T CreateObject<T>(int instanceID) where T : INetworkObject, new()
        {
            var instance = new T();
            instance.InstanceID = instanceID;
            return instance;
        }
        /// <summary>
        /// Values are copied out before Clear and added back under InstanceID. Two values sharing
        /// an InstanceID make Add throw after the dictionary has already been cleared.
        /// </summary>
        public static void RebuildDictionary<T>(IDictionary<int, T> dictionary) where T : INetworkObject
        {
            var tempList = new List<T>(dictionary.Values);
            dictionary.Clear();
            foreach (var temp in tempList)
            {
                dictionary.Add(temp.InstanceID, temp);
            }
        }
        public static int GenerateKey(ICollection<int> keys)
        {
            int key;
            int tryCount = 0;
            do
            {
                // After ten draws that were zero or already taken, ApplicationException is thrown
                // instead of looping on.
                if (tryCount >= UniqueKeyMaxIterationCount)
                    throw new ApplicationException("Key generation failed");
                // Masking the sign bit keeps keys within 1..int.MaxValue once zero is rejected;
                // for example, a draw of -1 becomes 2147483647.
                key = Utility.GenerateRandomInt32() & 0x7FFFFFFF;
                tryCount++;
            } while (keys.Contains(key) || key == 0);
            return key;
        }

        public static int GenerateKey(ICollection<int> keys, ICollection<int> cacheKeys)
        {
            int key;
            int tryCount = 0;
            do
            {
                if (tryCount >= UniqueKeyMaxIterationCount)
                    throw new ApplicationException("Key generation failed");
                key = Utility.GenerateRandomInt32() & 0x7FFFFFFF;
                tryCount++;
            } while (keys.Contains(key) || cacheKeys.Contains(key) || key == 0);
            return key;
        }
        public static int GenerateKey()
        {
            int key;
            int tryCount = 0;
            do
            {
                if (tryCount >= UniqueKeyMaxIterationCount)
                    throw new ApplicationException("Key generation failed");
                key = Utility.GenerateRandomInt32() & 0x7FFFFFFF;
                tryCount++;
            } while (key == 0);
            return key;
        }
    }
}
