using System.Collections;
using System.Collections.Generic;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// The top-level folders of the SMS account.
	/// </summary>
	public sealed class SmsMessageFolderCollection : MessageFolderCollection, IEnumerable<SmsMessageFolder>
	{
		internal SmsMessageFolderCollection(SmsAccount account) : base(account)
		{
		}

		/// <summary>
		/// Gets the folder with this name (exact, case-sensitive), or null.
		/// </summary>
		public SmsMessageFolder this[string name]
		{
			get
			{
				foreach (SmsMessageFolder fold in this)
					if (fold.Name == name)
						return fold;
				return null;
			}
		}

		/// <summary>
		/// Returns an enumerator that opens each folder as it is reached.
		/// </summary>
		public IEnumerator<SmsMessageFolder> GetEnumerator()
		{
			foreach (byte[] entryid in EntryIds())
				yield return new SmsMessageFolder((SmsAccount)account, entryid);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
