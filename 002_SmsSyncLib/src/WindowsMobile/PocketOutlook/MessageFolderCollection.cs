using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// The sub-folders of a folder, as its hierarchy table lists them.
	/// </summary>
	public abstract class MessageFolderCollection
	{
		#region Member Variables

		/// <summary>
		/// The folder whose sub-folders these are.
		/// </summary>
		internal IMAPIFolder folder;
		internal Account account;

		#endregion

		#region Constructor

		/// <summary>
		/// The account's top-level folders: those of the store's IPM subtree.
		/// </summary>
		internal MessageFolderCollection(Account account)
		{
			this.account = account;
			this.folder = MessageFolder.Open(account, (byte[])account.Properties[InternalProperty.IpmSubtreeEntryID]);
		}

		internal MessageFolderCollection(Account account, MessageFolder parentFolder)
		{
			this.account = account;
			this.folder = parentFolder.folder;
		}

		#endregion

		#region Methods

		/// <summary>
		/// The hierarchy table with PR_ENTRYID as its only column. The caller releases it.
		/// </summary>
		internal IMAPITable GetTable()
		{
			IMAPITable table;
			folder.GetHierarchyTable(0, out table);
			table.SetColumns(new int[] { 1, (int)InternalProperty.EntryID }, 0);
			return table;
		}

		/// <summary>
		/// Deletes the sub-folder with this id, with its messages and sub-folders.
		/// </summary>
		internal void DeleteFolder(ItemId id)
		{
			// DEL_FOLDERS | DEL_MESSAGES
			folder.DeleteFolder(id.entryId.Length, id.entryId, 0, 0, 0x0C);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the number of folders in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				IMAPITable table = GetTable();
				int count;
				table.GetRowCount(0, out count);
				Marshal.ReleaseComObject(table);
				return count;
			}
		}

		#endregion
	}
}
