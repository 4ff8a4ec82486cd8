using System;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// The ways a reminder alerts the user. They combine as bits: Dialog | Sound = 12.
	/// </summary>
	[Flags]
	public enum ReminderOptions {
		Led          = 1,
		Vibrate      = 2,
		Dialog       = 4,
		Sound        = 8,
		Repeat       = 16
	}
}	// ns
