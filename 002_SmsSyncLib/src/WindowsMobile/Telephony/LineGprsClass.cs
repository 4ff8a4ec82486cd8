namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// The GPRS mobile class (LINEGPRSCLASS_* in extapi.h).
	/// </summary>
	public enum LineGprsClass
	{
	}
}
