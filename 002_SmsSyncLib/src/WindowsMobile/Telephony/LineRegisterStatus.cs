namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// The line's network registration (LINEREGSTATUS_* in extapi.h).
	/// </summary>
	public enum LineRegisterStatus
	{
	}
}
