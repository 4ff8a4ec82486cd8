namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// The top-level folders of the SMS account.
	/// </summary>
	public sealed class SmsMessageFolderCollection : MessageFolderCollection
	{
		internal SmsMessageFolderCollection(SmsAccount account) : base(account)
		{
		}
	}
}
