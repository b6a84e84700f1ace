/*
 * A time span the inspector can hold: stored as total seconds.
 */
using System;
using UnityEngine;

namespace HyperCasual
{
    [Serializable]
    public class UnityTimeSpan
    {
        /// <summary>
        /// Only this float is stored, so a span holds just float precision.
        /// </summary>
        [SerializeField]
        private float totalSeconds;

        public static UnityTimeSpan CreateFromTotalSeconds(float seconds)
        {
            return new UnityTimeSpan { totalSeconds = seconds };
        }

        public float ToTotalSeconds()
        {
            return totalSeconds;
        }

        public TimeSpan ToTimeSpan()
        {
            // For example, 90 seconds gives 00:01:30.
            return TimeSpan.FromSeconds(totalSeconds);
        }

        public override string ToString()
        {
            // Uses TimeSpan's standard format, so 90.5 seconds shows as "00:01:30.5000000".
            return ToTimeSpan().ToString();
        }
    }
}
