using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// A messaging account: one message store. Subclasses build the special folders on first use
	/// from entry ids in the store's properties and keep them in these fields.
	/// </summary>
	public abstract class Account : IDisposable
	{
		#region Member Variables

		internal MessageFolder deletedItems;
		internal MessageFolder drafts;
		internal MessageFolder inbox;
		internal MessageFolder outbox;
		internal MessageFolder sentItems;
		internal MessageFolderCollection folders;

		/// <summary>
		/// The store; its folders are opened through it.
		/// </summary>
		internal IMAPIProp messageStore;
		private string name;

		#endregion

		#region Constructor

		/// <summary>
		/// The name is the store's display name.
		/// </summary>
		internal Account(IMAPIProp messageStore)
		{
			this.messageStore = messageStore;
			this.name = (string)Properties[AccountProperty.DisplayName];
		}

		/// <summary>
		/// Name as the stores table lists it. The entry id is not kept: the store is already open.
		/// </summary>
		internal Account(IMAPIProp messageStore, byte[] entryid, string name)
		{
			this.messageStore = messageStore;
			this.name = name;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Releases the folders and the store.
		/// </summary>
		public void Dispose()
		{
			foreach (MessageFolder folder in new MessageFolder[] { deletedItems, drafts, inbox, outbox, sentItems })
				if (folder != null)
					folder.Dispose();
			deletedItems = drafts = inbox = outbox = sentItems = null;
			folders = null;
			if (messageStore != null)
			{
				Marshal.ReleaseComObject(messageStore);
				messageStore = null;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the name of the account.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets the properties of the account's store.
		/// </summary>
		public MailPropertySet Properties
		{
			get { return new MailPropertySet(messageStore); }
		}

		#endregion
	}
}
