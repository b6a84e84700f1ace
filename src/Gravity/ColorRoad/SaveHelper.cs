/*
 * Reads and writes objects as JSON files encoded by EncryptionService. The current layout is the
 * encoded bytes followed by a 20-byte HMAC of those bytes. Save writes that layout, and Load
 * verifies the HMAC before decoding, returning the type's default on a mismatch or any exception.
 * LoadDataLegacy reads the same layout with a caller-supplied cipher and keyed hash, while
 * LoadData and SaveData handle files with no HMAC.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using LZ4;
using System.Security.Cryptography;
using UnityEngine;

namespace Gravity.ColorRoad
{
    public static class SaveHelper
    {

        /// <summary>
        /// Length of the trailing HMAC. Reads assume exactly this many bytes, while SaveDataEx
        /// writes whatever GetHmac returns.
        /// </summary>
        const int HMAC_LENGTH = 20;

        public static T Load<T>(string path, EncryptionService encryptionService)
        {
            return LoadDataEx<T>(path, encryptionService);
        }
        public static void Save(object obj, string path, EncryptionService encryptionService, JsonConverter enumConverter)
        {
            SaveDataEx(obj, path, encryptionService, enumConverter);
        }

        public static T LoadDataLegacy<T>(string path, SymmetricAlgorithm codec, KeyedHashAlgorithm hmac)
        {
            try
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // A file shorter than 20 bytes makes this length negative; the allocation then
                    // throws and the catch returns default.
                    byte[] dataBytes = new byte[fileStream.Length - HMAC_LENGTH];
                    fileStream.Read(dataBytes, 0, dataBytes.Length);
                    byte[] readHMAC = new byte[HMAC_LENGTH];
                    fileStream.Read(readHMAC, 0, HMAC_LENGTH);
                    byte[] dataHMAC = hmac.ComputeHash(dataBytes);
                    string readString = System.Convert.ToBase64String(readHMAC);
                    string dataString = System.Convert.ToBase64String(dataHMAC);
                    // The stored and computed hashes are compared as Base64 strings, and any
                    // difference returns default without decoding.
                    if (readString != dataString)
                    {
                        Debug.LogErrorFormat("File {0} verification failed", path);
                        return default(T);
                    }
                    return EncryptionService.DecryptString(dataBytes, codec).FromJson<T>();
                }
            }
            catch (Exception)
            {
                // Unlike the other loaders, a failure here is returned silently with nothing
                // logged.
                return default(T);
            }
        }

        private static T LoadData<T>(string path, EncryptionService encryptionService)
        {
            try
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // No HMAC is expected in this layout, so every byte of the file is handed to
                    // DecodeString.
                    byte[] dataBytes = new byte[fileStream.Length];
                    fileStream.Read(dataBytes, 0, dataBytes.Length);
                    return encryptionService.DecodeString(dataBytes).FromJson<T>();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Debug.LogErrorFormat("File {0} corrupted", path);
                return default(T);
            }
        }
        private static T LoadDataEx<T>(string path, EncryptionService encryptionService)
        {
            try
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    byte[] dataBytes = new byte[fileStream.Length - HMAC_LENGTH];
                    fileStream.Read(dataBytes, 0, dataBytes.Length);
                    byte[] readHMAC = new byte[HMAC_LENGTH];
                    fileStream.Read(readHMAC, 0, HMAC_LENGTH);

                    byte[] dataHMAC = encryptionService.GetHmac(dataBytes);
                    string readString = System.Convert.ToBase64String(readHMAC);
                    string dataString = System.Convert.ToBase64String(dataHMAC);
                    if (readString != dataString)
                    {
                        Debug.LogErrorFormat("File {0} verification failed", path);
                        return default(T);
                    }

                    return encryptionService.DecodeString(dataBytes).FromJson<T>();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Debug.LogErrorFormat("File {0} corrupted", path);
                return default(T);
            }
        }

        private static void SaveData(object obj, string path, EncryptionService encryptionService, JsonConverter enumConverter)
        {
            // Writes indented JSON with no HMAC, so files saved here match LoadData rather than
            // Load.
            string json = obj.ToJson(Formatting.Indented, enumConverter);
            byte[] data = encryptionService.EncodeString(json);
            using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                fileStream.Write(data, 0, data.Length);
            }
        }
        private static void SaveDataEx(object obj, string path, EncryptionService encryptionService, JsonConverter enumConverter)
        {
            string json = obj.ToJson(Formatting.None, enumConverter);
            byte[] encodedText = encryptionService.EncodeString(json);
            // The HMAC covers the encoded bytes, not the JSON, so Load can verify the file before
            // decoding anything.
            byte[] hmac = encryptionService.GetHmac(encodedText);

            // FileMode.Create truncates an existing file, so the previous save is gone as soon as
            // this stream opens.
            using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                fileStream.Write(encodedText, 0, encodedText.Length);
                fileStream.Write(hmac, 0, hmac.Length);
            }
        }
    }
}
