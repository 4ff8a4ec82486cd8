using Microsoft.WindowsCE.Forms;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// Contains a collection of MessageFolder objects.
	/// </summary>
	public sealed class EmailMessageFolderCollection : MessageFolderCollection, System.Collections.ICollection, System.Collections.IEnumerable
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="account">The account that this collection is derived from.</param>
		internal EmailMessageFolderCollection(EmailAccount account) : base(account)
		{
		}

		/// <summary>
		/// Initializes a new instance of the class for the sub-folders of a folder.
		/// </summary>
		/// <param name="account">The account that this collection is derived from.</param>
		/// <param name="parentFolder">The folder whose sub-folders this collection will represent.</param>
		internal EmailMessageFolderCollection(EmailAccount account, EmailMessageFolder parentFolder) : base(account, parentFolder)
		{
		}
		#endregion

		/// <summary>
		/// Adds a custom user-defined folder to the messaging store.
		/// </summary>
		/// <param name="name">Name of new folder to create.</param>
		/// <returns>Returns a MessageFolder object that represents the new folder</returns>
		public EmailMessageFolder AddNew(string name)
		{
			IMAPIFolder subFolder;

			// When the store returns no folder, the caller gets null instead of an exception.
			folder.CreateFolder(0, name, null, 0, 0x80000000, out subFolder);
			if (subFolder != null)
				return new EmailMessageFolder((EmailAccount)account, subFolder);

			return null;

		}

		/// <summary>
		/// Removes a message folder from the collection.
		/// </summary>
		/// <param name="subfolder">Message folder to remove.</param>
		public void Remove(EmailMessageFolder subfolder)
		{
			DeleteFolder(subfolder.ItemId);
		}

		/// <summary>
		/// Removes a message folder at the given index from the collection.
		/// </summary>
		/// <param name="index">Index of message folder to remove.</param>
		public void RemoveAt(int index)
		{
			// The folder is first found by position, which walks the table from the start. An
			// index past the end yields null here.
			DeleteFolder(this[index].ItemId);
		}

		#region ICollection Members

		/// <summary>
		/// Fills consecutive slots starting at index, in enumeration order. Array.SetValue throws
		/// once the array has no room left.
		/// </summary>
		void System.Collections.ICollection.CopyTo(System.Array array, int index)
		{
			int i = index;
			foreach (EmailMessageFolder fold in this)
				array.SetValue(fold, i++);
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new EmailMessageFolderCollectionEnumerator(this);
		}

		#endregion

		#region Enumerable MessageFolderCollection Class

		/// <summary>
		/// Reads the table from GetTable one row per MoveNext and opens each row's entry as a new
		/// EmailMessageFolder. Dispose releases the COM table it holds.
		/// </summary>
		internal class EmailMessageFolderCollectionEnumerator : System.Collections.IEnumerator, System.IDisposable
		{
			private EmailMessageFolderCollection collection;
			private EmailMessageFolder current;
			private IMAPITable table;

			#region Constructor

			internal EmailMessageFolderCollectionEnumerator(EmailMessageFolderCollection collection)
			{
				this.collection = collection;
				table = collection.GetTable();
			}

			#endregion

			#region IEnumerator Members

			public void Dispose()
			{
				// The table is nulled after release, so a second Dispose does nothing.
				if (table != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(table);
					table = null;
				}
				this.collection = null;
			}

			public bool MoveNext()
			{
				// An empty row marks the end of the table.
				PropertyValue[] row = Utilities.GetSingleRow(table);
				if (row.Length < 1)
					return false;

				// Column 0 is taken to be the entry ID, as a byte array.
				byte[] entryid = (byte[])row[0].Value;
				MessagingType type;
				// Each step opens the entry again, so every Current is a new folder object.
				IMAPIFolder iMessageFolder = (IMAPIFolder)Utilities.MessageStore.OpenEntry(entryid, out type);
				current = new EmailMessageFolder((EmailAccount)collection.account, iMessageFolder);
				return true;
			}

			public void Reset()
			{
				// Only the table cursor moves back to the start. Current keeps the last folder
				// until the next MoveNext.
				table.SeekRow(Constants.BOOKMARK_BEGINNING, 0, 0);
			}

			public object Current
			{
				get { return current; }
			}

			#endregion
		}

		#endregion

		#region ICollection Members

		/// <summary>
		/// Instances are not synchronized, so callers sharing one across threads must lock on their
		/// own.
		/// </summary>
		bool System.Collections.ICollection.IsSynchronized
		{
			get { return false; }
		}

		object System.Collections.ICollection.SyncRoot
		{
			get { return null; }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the message folder at the specified index.
		/// </summary>
		/// <param name="index">An integer value, which indicates the message folder's position in the collection.</param>
		public EmailMessageFolder this[int index]
		{
			get
			{
				// Walks from the first row on every call. A negative or too-large index yields
				// null.
				int i = -1;
				foreach (EmailMessageFolder fold in this)
				{
					++i;
					if (i == index)
						return fold;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the message folder for the specified name.
		/// </summary>
		/// <param name="name">A string value, which specifies the name of the MessageFolder object to return.</param>
		public EmailMessageFolder this[string name]
		{
			get
			{
				foreach (EmailMessageFolder fold in this)
				{
					// Uses exact, case-sensitive string equality. The first matching folder wins,
					// and null is returned when none matches.
					if (fold.Name == name)
						return fold;
				}
				return null;
			}
		}
		#endregion
	}
}
