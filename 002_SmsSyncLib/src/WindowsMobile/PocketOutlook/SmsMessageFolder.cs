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
			IMAPITable table;
			folder.GetContentsTable(0, out table);
			try
			{
				table.SetColumns(new int[] { 1, (int)InternalProperty.EntryID }, 0);
				for (PropertyValue[] row = Utilities.GetSingleRow(table); row.Length > 0; row = Utilities.GetSingleRow(table))
				{
					SmsMessage message = new SmsMessage(new ItemId((byte[])row[0].Value));
					// Construct sets Drafts; the message is in this folder.
					message.parentFolder = this;
					yield return message;
				}
			}
			finally
			{
				Marshal.ReleaseComObject(table);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
