/*
 * Contract for clipboard access, where reads come back through a callback, and for the channel ID.
 */
using System;

namespace Gravity.Platform
{
    public interface ISystemUtility
	{
		void SetClipboard( string text );
		void GetClipboard( Action<string> callback );

		string GetChannelID();
	}
}
