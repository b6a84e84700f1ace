/*
 * Vibrates through the Android vibrator service, for a duration or a pattern in milliseconds;
 * other platforms do nothing.
 */
using UnityEngine;

namespace HyperCasual.Vibration
{
    public static class AndroidHapticFeedback
    {
        public static void Vibrate(long milliseconds)
        {
            Call(milliseconds);
        }

        public static void Vibrate(long[] pattern, int repeat)
        {
            Call(pattern, repeat);
        }

        private static void Call(params object[] args)
        {
            if (Application.platform != RuntimePlatform.Android) return;
            using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
            using (var vibrator = activity?.Call<AndroidJavaObject>("getSystemService", "vibrator"))
            {
                vibrator?.Call("vibrate", args);
            }
        }
    }
}
