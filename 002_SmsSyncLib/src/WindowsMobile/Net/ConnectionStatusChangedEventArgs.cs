using System;

namespace SmsSyncLib.WindowsMobile.Net
{
	/// <summary>
	/// Data of a ConnectionStatusChangedEventHandler call.
	/// </summary>
	public class ConnectionStatusChangedEventArgs : EventArgs
	{
	}
}
