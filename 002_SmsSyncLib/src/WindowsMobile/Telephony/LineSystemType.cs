namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// The cellular systems a line is using (LINESYSTEMTYPE_* in extapi.h); several may be set.
	/// </summary>
	public enum LineSystemType
	{
	}
}
