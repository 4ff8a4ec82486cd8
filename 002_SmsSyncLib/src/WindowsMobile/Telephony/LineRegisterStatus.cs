namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// The line's network registration (LINEREGSTATUS_* in extapi.h).
	/// </summary>
	public enum LineRegisterStatus
	{
		/// <summary>Unknown.</summary>
		Unknown = 1,
		/// <summary>Registration refused.</summary>
		Denied = 2,
		/// <summary>Not registered.</summary>
		Unregistered = 3,
		/// <summary>Looking for a network.</summary>
		Attempting = 4,
		/// <summary>Registered on the home network.</summary>
		Home = 5,
		/// <summary>Registered on a roaming network.</summary>
		Roam = 6,
		/// <summary>Registered on a digital network.</summary>
		Digital = 7,
		/// <summary>Registered on an analog network.</summary>
		Analog = 8,
	}
}
