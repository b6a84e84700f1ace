/*
 * Small helpers of the Gravity framework: random ids, swapping, MD5 text hashes, JSON and the
 * local clock.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Gravity
{
    public static class Utility
    {
        public static int GenerateRandomInt32()
        {
            // Uses the cryptographic generator. The upper bound is exclusive, so int.MaxValue
            // itself is never returned.
            return RandomNumberGenerator.GetInt32(int.MinValue, int.MaxValue);
        }

        public static void Swap<T>(ref T a, ref T b)
        {
            T t = a;
            a = b;
            b = t;
        }
    }

    public static class HashUtility
    {
        /// <summary>
        /// Hashes the UTF-8 bytes into a 16-byte digest and returns it as 32 lowercase hex
        /// characters. A null text throws from GetBytes.
        /// </summary>
        public static string GetMD5Hash(string text)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                var sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    // "x2" pads each byte to two digits, so 0x0a becomes "0a" and the length stays
                    // fixed.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }

    public static class JsonExtension
    {
        /// <summary>
        /// Without arguments it writes unindented JSON with no extra converters.
        /// </summary>
        public static string ToJson(this object obj, Formatting formatting = Formatting.None, params JsonConverter[] converters)
        {
            return JsonConvert.SerializeObject(obj, formatting, converters);
        }

        public static T FromJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    public static class TimeUtility
    {
        public static DateTime Now()
        {
            // Local time, not UTC.
            return DateTime.Now;
        }

        public static bool IsSameDay(DateTime a, DateTime b)
        {
            // Compares only the calendar date. The DateTime Kind is not converted, so a UTC value
            // and a local value are compared as written.
            return a.Date == b.Date;
        }
    }
}
