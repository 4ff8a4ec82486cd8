namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// A folder of an e-mail account.
	/// </summary>
	public sealed class EmailMessageFolder : MessageFolder
	{
		internal EmailMessageFolder(EmailAccount account, byte[] entryid) : base(account, entryid)
		{
		}

		internal EmailMessageFolder(EmailAccount account, IMAPIFolder folder) : base(account, folder)
		{
		}
	}
}
