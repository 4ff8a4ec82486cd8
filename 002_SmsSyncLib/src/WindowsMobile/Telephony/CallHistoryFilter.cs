namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// The calls that the Call History UI lists first (CALLLOGFILTER in phone.h).
	/// </summary>
	public enum CallHistoryFilter
	{
		/// <summary>All calls.</summary>
		AllCalls = 1,
		/// <summary>Missed calls.</summary>
		Missed = 2,
		/// <summary>Incoming calls.</summary>
		Incoming = 3,
		/// <summary>Outgoing calls.</summary>
		Outgoing = 4,
	}
}
