/*
 * Save data helpers. PlayerPrefs keeps objects and flags AES-encrypted under their key, each with
 * a fresh IV in front, so the saved values cannot be read or edited as plain text. Objects are
 * stored as Unity stores them: public and [SerializeField] fields.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using HyperCasual.Storages;

namespace HyperCasual.User.Platforms
{
    public class IOUtility
    {
        public static class PlayerPrefs
        {
            /// <summary>
            /// The key is the 32-byte SHA-256 of fixed text, so it is AES-256 and the same on every
            /// run, which lets values saved in one run be read in the next.
            /// </summary>
            private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("HyperCasual.User.Platforms.IOUtility"));

            public static T LoadEncryptedObject<T>(string key)
            {
                var json = LoadEncryptedString(key);
                // A missing key gives default(T). Only public and [SerializeField] fields are
                // written and restored.
                return json == null ? default(T) : FieldSerializer.FromJson<T>(json, false);
            }

            public static void SaveEncryptedObject<T>(string key, T obj)
            {
                SaveEncryptedString(key, FieldSerializer.ToJson(obj, false));
            }

            public static void DeleteEncryptedKey(string key)
            {
                // Removes the key as given; objects and flags are stored under that same key.
                UnityEngine.PlayerPrefs.DeleteKey(key);
            }

            public static void SaveEncryptedBool(string key, bool value)
            {
                // Flags are stored as "1" or "0"; on load any other text counts as false.
                SaveEncryptedString(key, value ? "1" : "0");
            }

            public static bool LoadEncryptedBool(string key, bool defaultValue)
            {
                var text = LoadEncryptedString(key);
                return text == null ? defaultValue : text == "1";
            }

            private static void SaveEncryptedString(string key, string text)
            {
                using (var aes = Aes.Create())
                {
                    aes.Key = Key;
                    var data = Encoding.UTF8.GetBytes(text);
                    // Aes.Create makes a random IV, and EncryptCbc pads with PKCS7, so 5 bytes of
                    // text give 16 bytes of cipher and 16 bytes give 32.
                    var cipher = aes.EncryptCbc(data, aes.IV);
                    // Stored as the IV followed by the cipher, then Base64, since PlayerPrefs
                    // keeps text.
                    var all = new byte[aes.IV.Length + cipher.Length];
                    aes.IV.CopyTo(all, 0);
                    cipher.CopyTo(all, aes.IV.Length);
                    UnityEngine.PlayerPrefs.SetString(key, Convert.ToBase64String(all));
                }
                // Written to disk after every save, not only when the application quits.
                UnityEngine.PlayerPrefs.Save();
            }

            private static string LoadEncryptedString(string key)
            {
                // Null tells the callers that the key is missing, not empty.
                if (!UnityEngine.PlayerPrefs.HasKey(key)) return null;
                var all = Convert.FromBase64String(UnityEngine.PlayerPrefs.GetString(key));
                using (var aes = Aes.Create())
                {
                    aes.Key = Key;
                    // The first 16 bytes, one AES block, are the IV and the rest is the cipher.
                    // Stored text that is not Base64 makes Convert.FromBase64String throw.
                    return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
                }
            }
        }
    }
}
