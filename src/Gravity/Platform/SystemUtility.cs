/*
 * The platform's clipboard and channel. On this machine the clipboard is kept in memory and there
 * is no distribution channel.
 */
using System;

namespace Gravity.Platform
{
    public class SystemUtility : ISystemUtility
    {
        private static ISystemUtility instance;

        public static ISystemUtility Instance
        {
            get { return instance ?? (instance = new SystemUtility()); }
        }

        private string clipboard = string.Empty;

        public void SetClipboard(string text)
        {
            clipboard = text ?? string.Empty;
        }

        public void GetClipboard(Action<string> callback)
        {
            callback(clipboard);
        }

        public string GetChannelID()
        {
            return string.Empty;
        }
    }
}
