namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// A folder of the MMS account.
	/// </summary>
	public sealed class MmsMessageFolder : MessageFolder
	{
		internal MmsMessageFolder(MmsAccount account, byte[] entryid) : base(account, entryid)
		{
		}
	}
}
