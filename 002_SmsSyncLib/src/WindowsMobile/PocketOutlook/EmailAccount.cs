/*
 * Represents an e-mail account over a message store, adding a transport name and the account's
 * standard folders to the Account base. Inbox, Outbox, Drafts, SentItems and DeletedItems each
 * look up their folder's entry ID among the account properties on first access and cache the
 * folder in a field inherited from the base. Folders creates the folder collection lazily in the
 * same way.
 */
namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    public sealed class EmailAccount : Account
    {
        // Fields
        private string transport;

        // Methods
        internal EmailAccount(IMAPIProp messageStore) : base(messageStore)
        {
            this.transport = "";
            // The transport name is read once, at construction, and is not refreshed afterward.
            this.transport = this.Properties[AccountProperty.TransportName].ToString();
        }

        internal EmailAccount(IMAPIProp messageStore, byte[] entryid, string name) : base(messageStore, entryid, name)
        {
            this.transport = "";
            this.transport = this.Properties[AccountProperty.TransportName].ToString();
        }

        /// <summary>
        /// The message does the sending and is given this account to send through.
        /// </summary>
        public void Send(EmailMessage message)
        {
            message.Send(this);
        }

        // Properties
        public EmailMessageFolder DeletedItems
        {
            get
            {
                if (this.deletedItems == null)
                {
                    // The entry ID is stored as a byte array account property; later calls skip
                    // the lookup and return the cached folder, cast back to EmailMessageFolder.
                    byte[] entryID = (byte[]) this.Properties[InternalProperty.IpmWasteBasketEntryID];
                    this.deletedItems = new EmailMessageFolder(this, entryID);
                }
                return (EmailMessageFolder) this.deletedItems;
            }
        }

        public EmailMessageFolder Drafts
        {
            get
            {
                if (this.drafts == null)
                {
                    byte[] entryID = (byte[]) this.Properties[InternalProperty.IpmDraftsEntryID];
                    this.drafts = new EmailMessageFolder(this, entryID);
                }
                return (EmailMessageFolder) this.drafts;
            }
        }

        public EmailMessageFolderCollection Folders
        {
            get
            {
                if (this.folders == null)
                {
                    this.folders = new EmailMessageFolderCollection(this);
                }
                return (EmailMessageFolderCollection) this.folders;
            }
        }

        public EmailMessageFolder Inbox
        {
            get
            {
                if (this.inbox == null)
                {
                    byte[] entryID = (byte[]) this.Properties[InternalProperty.IpmInboxEntryID];
                    this.inbox = new EmailMessageFolder(this, entryID);
                }
                return (EmailMessageFolder) this.inbox;
            }
        }

        public EmailMessageFolder Outbox
        {
            get
            {
                if (this.outbox == null)
                {
                    byte[] entryID = (byte[]) this.Properties[InternalProperty.IpmOutboxEntryID];
                    this.outbox = new EmailMessageFolder(this, entryID);
                }
                return (EmailMessageFolder) this.outbox;
            }
        }

        public EmailMessageFolder SentItems
        {
            get
            {
                if (this.sentItems == null)
                {
                    byte[] entryID = (byte[]) this.Properties[InternalProperty.IpmSentmailEntryID];
                    this.sentItems = new EmailMessageFolder(this, entryID);
                }
                return (EmailMessageFolder) this.sentItems;
            }
        }

        public string Transport
        {
            get
            {
                return this.transport;
            }
        }
    }
}
