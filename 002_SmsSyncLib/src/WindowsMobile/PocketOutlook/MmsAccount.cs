namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// Represents an MMS service account.
	/// </summary>
	public sealed class MmsAccount : Account
	{
		#region Constructor

		internal MmsAccount(IMAPIProp messageStore, byte[] entryid, string name)
			: base(messageStore, entryid, name)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the Message Deleted Items folder associated with the account.
		/// </summary>
		public MmsMessageFolder DeletedItems
		{
			get
			{
				// The folder is built once from the wastebasket entry ID and then reused. The cast
				// below needs the base field to hold an MmsMessageFolder.
				if (deletedItems == null)
				{
					byte[] entryid = (byte[])Properties[InternalProperty.IpmWasteBasketEntryID];
					deletedItems = new MmsMessageFolder(this, entryid);
				}

				return (MmsMessageFolder)deletedItems;
			}
		}

		/// <summary>
		/// Gets the Drafts folder associated with the account.
		/// </summary>
		public MmsMessageFolder Drafts
		{
			get
			{
				if (drafts == null)
				{
					byte[] entryid = (byte[])Properties[InternalProperty.IpmDraftsEntryID];
					drafts = new MmsMessageFolder(this, entryid);
				}

				return (MmsMessageFolder)drafts;
			}
		}

		/// <summary>
		/// Gets the collection of folders associated with this account.
		/// </summary>
		public MmsMessageFolderCollection Folders
		{
			get
			{
				// The collection is created on first access. The base field must hold an
				// MmsMessageFolderCollection for the cast to succeed.
				if (folders == null)
				{
					folders = new MmsMessageFolderCollection(this);
				}

				return (MmsMessageFolderCollection)folders;
			}
		}

		/// <summary>
		/// Gets the Inbox folder associated with this account.
		/// </summary>
		public MmsMessageFolder Inbox
		{
			get
			{
				if (inbox == null)
				{
					// The entry ID is read from the account's properties only when the inbox is
					// first requested.
					byte[] entryid = (byte[])Properties[InternalProperty.IpmInboxEntryID];
					inbox = new MmsMessageFolder(this, entryid);
				}

				return (MmsMessageFolder)inbox;
			}
		}

		/// <summary>
		/// Gets the outbox folder associated with this account.
		/// </summary>
		public MmsMessageFolder Outbox
		{
			get
			{
				if (outbox == null)
				{
					// Each folder caches separately, so reading Outbox never builds the other
					// folders.
					byte[] entryid = (byte[])Properties[InternalProperty.IpmOutboxEntryID];
					outbox = new MmsMessageFolder(this, entryid);
				}

				return (MmsMessageFolder)outbox;
			}
		}

		/// <summary>
		/// Gets the Sent Items folder associated with this account.
		/// </summary>
		public MmsMessageFolder SentItems
		{
			get
			{
				if (sentItems == null)
				{
					byte[] entryid = (byte[])Properties[InternalProperty.IpmSentmailEntryID];
					sentItems = new MmsMessageFolder(this, entryid);
				}

				return (MmsMessageFolder)sentItems;
			}
		}

		#endregion
	}
}
