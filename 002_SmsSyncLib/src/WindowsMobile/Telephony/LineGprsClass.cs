namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// The GPRS mobile class (LINEGPRSCLASS_* in extapi.h).
	/// </summary>
	public enum LineGprsClass
	{
		/// <summary>Unknown class.</summary>
		Unknown = 0x0000,
		/// <summary>Class A: GSM and GPRS at the same time.</summary>
		GsmAndGprs = 0x0001,
		/// <summary>Class B: GSM or GPRS, switched automatically.</summary>
		GsmOrGprs = 0x0002,
		/// <summary>Class C: GSM or GPRS, switched by hand.</summary>
		GsmOrGprsExclusive = 0x0004,
		/// <summary>GPRS only.</summary>
		GprsOnly = 0x0008,
		/// <summary>GSM only.</summary>
		GsmOnly = 0x0010,
	}
}
