namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// How a handset treats an SMS message. Passed as is to SmsSendMessage, so the values are
	/// those of sms.h (PS_MESSAGE_CLASS0 to PS_MESSAGE_CLASS3).
	/// </summary>
	public enum SmsMessageClass {
		/// <summary>Shown at once and not stored (flash message).</summary>
		Class0 = 0,
		/// <summary>Stored on the device; the usual class.</summary>
		Class1 = 1,
		/// <summary>Stored on the SIM card.</summary>
		Class2 = 2,
		/// <summary>Passed to the terminal equipment.</summary>
		Class3 = 3
	}
}	// ns
