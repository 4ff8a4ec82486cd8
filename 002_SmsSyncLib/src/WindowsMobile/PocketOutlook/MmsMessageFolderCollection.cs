namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// The top-level folders of the MMS account.
	/// </summary>
	public sealed class MmsMessageFolderCollection : MessageFolderCollection
	{
		internal MmsMessageFolderCollection(MmsAccount account) : base(account)
		{
		}
	}
}
