using System.Collections;
using System.Collections.Generic;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// The top-level folders of the MMS account.
	/// </summary>
	public sealed class MmsMessageFolderCollection : MessageFolderCollection, IEnumerable<MmsMessageFolder>
	{
		internal MmsMessageFolderCollection(MmsAccount account) : base(account)
		{
		}

		/// <summary>
		/// Gets the folder with this name (exact, case-sensitive), or null.
		/// </summary>
		public MmsMessageFolder this[string name]
		{
			get
			{
				foreach (MmsMessageFolder fold in this)
					if (fold.Name == name)
						return fold;
				return null;
			}
		}

		/// <summary>
		/// Returns an enumerator that opens each folder as it is reached.
		/// </summary>
		public IEnumerator<MmsMessageFolder> GetEnumerator()
		{
			foreach (byte[] entryid in EntryIds())
				yield return new MmsMessageFolder((MmsAccount)account, entryid);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
