using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// A folder of a messaging account.
	/// </summary>
	public abstract class MessageFolder : IDisposable
	{
		#region Member Variables

		internal IMAPIFolder folder;
		internal Account account;

		#endregion

		#region Constructor

		/// <summary>
		/// Opens the folder with this entry id in the account's store.
		/// </summary>
		internal MessageFolder(Account account, byte[] entryid)
			: this(account, Open(account, entryid))
		{
		}

		internal MessageFolder(Account account, IMAPIFolder folder)
		{
			this.account = account;
			this.folder = folder;
		}

		/// <summary>
		/// Opens the folder with this entry id in the account's store.
		/// </summary>
		internal static IMAPIFolder Open(Account account, byte[] entryid)
		{
			int objectType;
			IntPtr unknown;
			// MAPI_BEST_ACCESS, so messages can be created in and moved out of the folder.
			((IMsgStore)account.messageStore).OpenEntry(entryid.Length, entryid, 0, 0x10, out objectType, out unknown);
			IMAPIFolder folder = (IMAPIFolder)Marshal.GetObjectForIUnknown(unknown);
			Marshal.Release(unknown);
			return folder;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Releases the native folder.
		/// </summary>
		public void Dispose()
		{
			if (folder != null)
			{
				Marshal.ReleaseComObject(folder);
				folder = null;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the identifier of the folder (its entry id).
		/// </summary>
		public ItemId ItemId
		{
			get { return new ItemId((byte[])Properties[InternalProperty.EntryID]); }
		}

		/// <summary>
		/// Gets the display name of the folder.
		/// </summary>
		public string Name
		{
			get { return (string)Properties[MessageFolderProperty.DisplayName]; }
		}

		internal MailPropertySet Properties
		{
			get { return new MailPropertySet((IMAPIProp)folder); }
		}

		#endregion
	}
}
