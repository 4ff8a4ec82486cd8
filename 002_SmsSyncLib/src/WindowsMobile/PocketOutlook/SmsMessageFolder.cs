using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// A folder of the SMS account; enumerating it gives its messages.
	/// </summary>
	public sealed class SmsMessageFolder : MessageFolder, IEnumerable<SmsMessage>
	{
		#region Constructor

		internal SmsMessageFolder(SmsAccount account, byte[] entryid) : base(account, entryid)
		{
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Returns an enumerator over the messages of this folder, in the order of its contents
		/// table. Each message is opened when it is reached.
		/// </summary>
		public IEnumerator<SmsMessage> GetEnumerator()
		{
			return new SmsMessageFolderEnumerator(this);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region Enumerator Class

		/// <summary>
		/// Reads the folder's contents table one row per MoveNext and opens each row's message.
		/// Dispose releases the table.
		/// </summary>
		internal class SmsMessageFolderEnumerator : IEnumerator<SmsMessage>
		{
			private SmsMessageFolder folder;
			private SmsMessage current;
			private IMAPITable table;

			internal SmsMessageFolderEnumerator(SmsMessageFolder folder)
			{
				this.folder = folder;
				folder.folder.GetContentsTable(0, out table);
				table.SetColumns(new int[] { 1, (int)InternalProperty.EntryID }, 0);
			}

			public bool MoveNext()
			{
				PropertyValue[] row = Utilities.GetSingleRow(table);
				if (row.Length < 1)
					return false;
				current = new SmsMessage(new ItemId((byte[])row[0].Value));
				// Construct sets Drafts; the message is in this folder.
				current.parentFolder = folder;
				return true;
			}

			public void Reset()
			{
				table.SeekRow(Constants.BOOKMARK_BEGINNING, 0, 0);
			}

			public SmsMessage Current
			{
				get { return current; }
			}

			object IEnumerator.Current
			{
				get { return current; }
			}

			public void Dispose()
			{
				if (table != null)
				{
					Marshal.ReleaseComObject(table);
					table = null;
				}
			}
		}

		#endregion
	}
}
