/*
 * Derives an AES key and IV on Awake from inspector-set password and salt strings with PBKDF2
 * (Rfc2898DeriveBytes), and keys an HMAC-SHA1 with the same key bytes. EncodeString and
 * DecodeString turn text into AES ciphertext and back through the static stream helpers, and
 * GetHmac signs raw bytes. Instance caches the scene component and searches for it when unset.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Gravity.ColorRoad
{
    /// <summary>
    ///     加密服务
    /// </summary>
    public class EncryptionService : MonoBehaviour
    {
        // 密钥
        public string password;
        public string passwordSalt;
        public string ivPassword;
        public string ivSalt;
        public string uidSalt;
        /// <summary>
        /// Byte counts passed to GetBytes. AES accepts 16, 24 or 32 key bytes and a 16-byte IV, so
        /// other values make setting Key or IV throw in Init.
        /// </summary>
        public int keySize;
        public int ivSize;

        private SymmetricAlgorithm codec;
        private KeyedHashAlgorithm hmac;

        private readonly bool useEncryption = true;

        public SymmetricAlgorithm Codec
        {
            get { return codec; }
        }

        public KeyedHashAlgorithm Hmac
        {
            get { return hmac; }
        }

        private static EncryptionService instance;

        public static EncryptionService Instance
        {
            get
            {
                // Unity's overloaded bool test also treats a destroyed component as missing. When
                // none is found, the getter logs and returns null.
                if (!instance)
                {
                    instance = FindObjectOfType(typeof(EncryptionService)) as EncryptionService;
                    if (!instance)
                    {
                        Debug.Log("Can not find EncryptionService instance");
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Clearing on disable makes the next Instance call search the scene again instead of
        /// returning a disabled component.
        /// </summary>
        private void OnDisable()
        {
            instance = null;
        }

        /// <summary>
        /// codec and hmac are null until this runs, so encoding before Awake fails. Example: a
        /// keySize of 32 yields a 256-bit AES key.
        /// </summary>
        private void Awake()
        {
            instance = this;

            var key = Encoding.UTF8.GetBytes(passwordSalt);
            var bytes = new Rfc2898DeriveBytes(this.password, key).GetBytes(keySize);

            var iv = Encoding.UTF8.GetBytes(ivSalt);
            var ivBytes = new Rfc2898DeriveBytes(ivPassword, iv).GetBytes(ivSize);

            Init(bytes, ivBytes);
        }

        private void Init(byte[] key, byte[] iv)
        {
            codec = new AesManaged();
            codec.Key = key;
            codec.IV = iv;
            hmac = new HMACSHA1(key);
        }

        public byte[] EncodeString(string content)
        {
            byte[] result = null;
            if (useEncryption)
            {
                result = EncryptString(content, codec);
            }
            else
            {
                result = Encoding.UTF8.GetBytes(content);
            }

            return result;
        }

        public string DecodeString(byte[] data)
        {
            string result = null;
            if (useEncryption)
            {
                result = DecryptString(data, codec);
            }
            else
            {
                result = Encoding.UTF8.GetString(data);
            }

            return result;
        }

        public byte[] GetHmac(byte[] data)
        {
            return hmac.ComputeHash(data);
        }

        /// <summary>
        /// StreamReader decodes as UTF-8 by default. A wrong key or damaged data usually surfaces
        /// as a CryptographicException when the padding is checked.
        /// </summary>
        public static string DecryptString(byte[] data, SymmetricAlgorithm codec)
        {
            string content = null;
            using (var stream = new MemoryStream(data))
            {
                using (var decrypt = codec.CreateDecryptor(codec.Key, codec.IV))
                {
                    using (var cryptoStream = new CryptoStream(stream, decrypt, CryptoStreamMode.Read))
                    {
                        using (var streamReader = new StreamReader(cryptoStream))
                        {
                            content = streamReader.ReadToEnd();
                        }
                    }
                }
            }

            return content;
        }

        /// <summary>
        /// Disposing the StreamWriter flushes it and closes the CryptoStream, which writes the
        /// final padded block. ToArray is read only after that, and MemoryStream allows ToArray
        /// even once closed.
        /// </summary>
        public static byte[] EncryptString(string content, SymmetricAlgorithm codec)
        {
            byte[] result = null;

            using (var stream = new MemoryStream())
            {
                using (var encrypt = codec.CreateEncryptor(codec.Key, codec.IV))
                {
                    using (var cryptoStream = new CryptoStream(stream, encrypt, CryptoStreamMode.Write))
                    {
                        using (var streamWriter = new StreamWriter(cryptoStream))
                        {
                            streamWriter.Write(content);
                        }

                        result = stream.ToArray();
                    }
                }
            }

            return result;
        }
    }
}
