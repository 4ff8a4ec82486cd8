using SmsSyncLib.WindowsMobile.Telephony;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// Represents an SMS service account.
	/// </summary>
	public sealed class SmsAccount : Account
	{
		#region Member Variables

		private string phoneNumber;

		#endregion

		#region Constructor

		internal SmsAccount(IMAPIProp messageStore, byte[] entryid, string name) : base(messageStore, entryid, name)
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Send given message using this account.
		/// </summary>
		/// <param name="message">SmsMessage to be sent.</param>
		public void Send(SmsMessage message)
		{
			message.Send();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the Message Deleted Items folder associated with the account.
		/// </summary>
		public SmsMessageFolder DeletedItems
		{
			get
			{
				// The folder field lives in the base Account and is filled on first access only.
				// Later calls return the same object. The cast below needs the field to hold an
				// SmsMessageFolder.
				if (deletedItems == null)
				{
					// The entry ID is read from the account's store properties once, when the
					// folder is first built.
					byte[] entryid = (byte[])Properties[InternalProperty.IpmWasteBasketEntryID];
					deletedItems = new SmsMessageFolder(this, entryid);
				}

				return (SmsMessageFolder)deletedItems;
			}
		}

		/// <summary>
		/// Gets the Drafts folder associated with the account.
		/// </summary>
		public SmsMessageFolder Drafts
		{
			get
			{
				if (drafts == null)
				{
					byte[] entryid = (byte[])Properties[InternalProperty.IpmDraftsEntryID];
					drafts = new SmsMessageFolder(this, entryid);
				}

				return (SmsMessageFolder)drafts;
			}
		}

		/// <summary>
		/// Gets the collection of folders associated with this account.
		/// </summary>
		public SmsMessageFolderCollection Folders
		{
			get
			{
				// The collection is created on first access and reused afterwards.
				if (folders == null)
				{
					folders = new SmsMessageFolderCollection(this);
				}

				return (SmsMessageFolderCollection)folders;
			}
		}

		/// <summary>
		/// Gets the Inbox folder associated with this account.
		/// </summary>
		public SmsMessageFolder Inbox
		{
			get
			{
				if (inbox == null)
				{
					byte[] entryid = (byte[])Properties[InternalProperty.IpmInboxEntryID];
					inbox = new SmsMessageFolder(this, entryid);
				}

				return (SmsMessageFolder) inbox;
			}
		}

		/// <summary>
		/// Gets the outbox folder associated with this account.
		/// </summary>
		public SmsMessageFolder Outbox
		{
			get
			{
				if (outbox == null)
				{
					byte[] entryid = (byte[])Properties[InternalProperty.IpmOutboxEntryID];
					outbox = new SmsMessageFolder(this, entryid);
				}

				return (SmsMessageFolder) outbox;
			}
		}

		/// <summary>
		/// Gets the SMS phone number from the cellular phone device.
		/// </summary>
		public string PhoneNumber
		{
			get
			{
				// A null Address is not cached, so the line lookup runs again on the next read.
				if (phoneNumber == null)
				{
					// The line collection is needed only for the cellular line's address and is
					// disposed right after.
					TelephonyLineCollection lines = new TelephonyLineCollection();
					try
					{
						phoneNumber = lines.CellularLine.Address;
					}
					finally
					{
						lines.Dispose();
					}
				}

				return phoneNumber;
			}
		}

		/// <summary>
		/// Gets the Sent Items folder associated with this account.
		/// </summary>
		public SmsMessageFolder SentItems
		{
			get
			{
				if (sentItems == null)
				{
					byte[] entryid = (byte[])Properties[InternalProperty.IpmSentmailEntryID];
					sentItems = new SmsMessageFolder(this, entryid);
				}

				return (SmsMessageFolder)sentItems;
			}
		}
		#endregion
	}
}
