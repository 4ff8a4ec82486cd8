using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Base of SMS, MMS and e-mail messages: a stored MAPI message, opened while it is worked on.
    /// Read, From and DeliveryTime are kept here and written when the message is saved; other
    /// properties go straight to the open message through <see cref="Properties"/>.
    /// </summary>
    public abstract class Message : IDisposable
    {
        private const int KEEP_OPEN_READWRITE = 2;
        private const int MESSAGE_MOVE = 1;
        private const int MSGFLAG_READ = 1;
        private const int PR_DISPLAY_NAME = 0x3001001F;
        private const int PR_EMAIL_ADDRESS = 0x3003001F;
        private const int PR_RECIPIENT_TYPE = 0x0C150003;

        /// <summary>Entry id of the stored message; null until it is first saved.</summary>
        internal ItemId id;
        internal IMessage message;
        internal MessageFolder parentFolder;
        internal RecipientCollection toRecipients;
        internal CreationType creationType;
        internal MSGSTATUS status;
        internal bool disposed;

        private Recipient from;
        private bool read;
        private DateTime deliveryTime;

        /// <summary>
        /// Set when DeliveryTime is assigned, so saving never overwrites a time the caller wrote
        /// itself with one merely read from the store.
        /// </summary>
        private bool deliveryTimeSet;

        internal Message()
        {
        }

        internal Message(ItemId id)
        {
            this.id = id;
        }

        /// <summary>Opens the stored message by its id, wherever it is.</summary>
        internal void OpenNativeMessage()
        {
            MessagingType type;
            message = (IMessage)Utilities.MessageStore.OpenEntry(id.entryId, out type);
        }

        internal void CloseNativeMessage()
        {
            if (message != null)
            {
                Marshal.ReleaseComObject(message);
                message = null;
            }
        }

        /// <summary>
        /// Creates a new native message in folder. It is stored there once it is saved.
        /// </summary>
        internal void CreateNativeMessage(IMAPIFolder folder)
        {
            folder.CreateMessage(0, 0, out message);
        }

        /// <summary>Reads status, Read, DeliveryTime and From from the open message.</summary>
        internal void CacheProperties()
        {
            object value = Properties[MessageProperty.MessageStatus];
            status = value == null ? 0 : (MSGSTATUS)(int)value;
            value = Properties[MessageProperty.MessageFlags];
            read = value != null && ((int)value & MSGFLAG_READ) != 0;
            value = Properties[MessageProperty.MessageDeliveryTime];
            deliveryTime = value == null ? DateTime.MinValue : (DateTime)value;
            deliveryTimeSet = false;
            string address = Properties[MessageProperty.SenderEmailAddress] as string;
            from = string.IsNullOrEmpty(address) ? null : new Recipient(Properties[MessageProperty.Sender] as string, address);
        }

        /// <summary>
        /// Writes Read, From and DeliveryTime, saves the message (keeping it open) and records
        /// its entry id.
        /// </summary>
        internal void SavePropertiesToNativeObject()
        {
            object flags = Properties[MessageProperty.MessageFlags];
            Properties[MessageProperty.MessageFlags] = ((flags == null ? 0 : (int)flags) & ~MSGFLAG_READ) | (read ? MSGFLAG_READ : 0);
            if (deliveryTimeSet)
                Properties[MessageProperty.MessageDeliveryTime] = deliveryTime;
            if (from != null)
            {
                Properties[MessageProperty.SenderEmailAddress] = from.Address;
                if (!string.IsNullOrEmpty(from.Name))
                    Properties[MessageProperty.Sender] = from.Name;
            }
            message.SaveChanges(KEEP_OPEN_READWRITE);
            id = new ItemId((byte[])Properties[InternalProperty.EntryID]);
        }

        /// <summary>
        /// Fills To and the given Cc and Bcc collections (either may be null) from the open
        /// message's recipient table.
        /// </summary>
        internal void ReadRecipients(RecipientCollection cc, RecipientCollection bcc)
        {
            IMAPITable table;
            message.GetRecipientTable(0, out table);
            table.SetColumns(new int[] { 3, PR_DISPLAY_NAME, PR_EMAIL_ADDRESS, PR_RECIPIENT_TYPE }, 0);
            for (PropertyValue[] row = Utilities.GetSingleRow(table); row.Length > 0; row = Utilities.GetSingleRow(table))
            {
                // A missing column comes back as an error value: no name, or no address (skipped).
                string address = row[1].Value as string;
                RecipientCollectionType type = row[2].Value is int ? (RecipientCollectionType)(int)row[2].Value : RecipientCollectionType.To;
                RecipientCollection target = type == RecipientCollectionType.Cc ? cc : type == RecipientCollectionType.Bcc ? bcc : toRecipients;
                if (!string.IsNullOrEmpty(address) && target != null)
                    target.Add(new Recipient(row[0].Value as string, address));
            }
            Marshal.ReleaseComObject(table);
        }

        /// <summary>
        /// Replaces the open message's recipients with To, cc and bcc (either may be null), each
        /// with the given address type ("SMS", "SMTP").
        /// </summary>
        internal void WriteRecipients(RecipientCollection cc, RecipientCollection bcc, string addressType)
        {
            RecipientCollection[] collections = new RecipientCollection[] { toRecipients, cc, bcc };
            int total = 0;
            foreach (RecipientCollection collection in collections)
                if (collection != null)
                    total += collection.Count;
            // ADRLIST: cEntries, pad, then 16-byte ADRENTRYs { reserved, cValues, rgPropVals }.
            IntPtr list = NativeMethods.AllocMapi(8 + 16 * total);
            IntPtr first = IntPtr.Zero;
            try
            {
                Marshal.WriteInt64(list, 0, total);
                int i = 0;
                foreach (RecipientCollection collection in collections)
                {
                    if (collection == null)
                        continue;
                    foreach (Recipient recipient in collection)
                    {
                        int count;
                        // The first recipient's block is the parent of the others' blocks.
                        IntPtr values = recipient.ToHGlobal(first, collection.type, out count, addressType);
                        if (first == IntPtr.Zero)
                            first = values;
                        IntPtr entry = new IntPtr(list.ToInt64() + 8 + 16 * i++);
                        Marshal.WriteInt32(entry, 0, 0);
                        Marshal.WriteInt32(entry, 4, count);
                        Marshal.WriteIntPtr(entry, 8, values);
                    }
                }
                message.ModifyRecipients(0, list);
            }
            finally
            {
                if (first != IntPtr.Zero)
                    NativeMethods.MAPIFreeBuffer(first);
                NativeMethods.MAPIFreeBuffer(list);
            }
        }

        /// <summary>
        /// Moves the message from the folder it is in to destination. A message never saved is
        /// saved first, as only a stored message can be moved.
        /// </summary>
        internal void MoveTo(MessageFolder destination)
        {
            if (id == null)
                SavePropertiesToNativeObject();
            byte[] parentId = ParentEntryId();
            if (!SameBytes(parentId, (byte[])destination.Properties[InternalProperty.EntryID]))
            {
                // An open message is no longer valid once moved; it is reopened by id when needed.
                CloseNativeMessage();
                MessagingType type;
                IMAPIFolder source = (IMAPIFolder)Utilities.MessageStore.OpenEntry(parentId, out type);
                IntPtr list = EntryList();
                try
                {
                    source.CopyMessages(list, 0, destination.folder, 0, 0, MESSAGE_MOVE);
                }
                finally
                {
                    NativeMethods.MAPIFreeBuffer(list);
                    Marshal.ReleaseComObject(source);
                }
            }
            parentFolder = destination;
        }

        /// <summary>Whether two entry ids are the same bytes.</summary>
        private static bool SameBytes(byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

        /// <summary>Deletes this message from its folder. It then counts as never saved.</summary>
        public void Delete()
        {
            MessagingType type;
            IMAPIFolder parent = (IMAPIFolder)Utilities.MessageStore.OpenEntry(ParentEntryId(), out type);
            IntPtr list = EntryList();
            try
            {
                parent.DeleteMessages(list, 0, 0, 0);
            }
            finally
            {
                NativeMethods.MAPIFreeBuffer(list);
                Marshal.ReleaseComObject(parent);
            }
            id = null;
        }

        /// <summary>The entry id of the folder the stored message is in.</summary>
        private byte[] ParentEntryId()
        {
            bool open = message != null;
            if (!open)
                OpenNativeMessage();
            byte[] parentId = (byte[])Properties[InternalProperty.ParentEntryID];
            if (!open)
                CloseNativeMessage();
            return parentId;
        }

        /// <summary>
        /// An ENTRYLIST naming this message, in one MAPI buffer: { cValues, pad, lpbin } at 0, its
        /// SBinary { cb, pad, lpb } at 16 and the entry id bytes at 32.
        /// </summary>
        private IntPtr EntryList()
        {
            IntPtr list = NativeMethods.AllocMapi(32 + id.entryId.Length);
            Marshal.WriteInt64(list, 0, 1);
            Marshal.WriteIntPtr(list, 8, new IntPtr(list.ToInt64() + 16));
            Marshal.WriteInt64(list, 16, id.entryId.Length);
            Marshal.WriteIntPtr(list, 24, new IntPtr(list.ToInt64() + 32));
            Marshal.Copy(id.entryId, 0, new IntPtr(list.ToInt64() + 32), id.entryId.Length);
            return list;
        }

        /// <summary>Releases the native message and the recipient list.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Releases the native message and the recipient list.</summary>
        /// <param name="disposing"><b>true</b> when called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            CloseNativeMessage();
            if (toRecipients != null)
            {
                toRecipients.Dispose();
                toRecipients = null;
            }
            disposed = true;
        }

        /// <summary>Gets the properties of the stored message, opening it if it is closed.</summary>
        public MailPropertySet Properties
        {
            get
            {
                if (message == null && id != null)
                    OpenNativeMessage();
                return new MailPropertySet((IMAPIProp)message);
            }
        }

        /// <summary>Gets or sets the sender.</summary>
        public Recipient From
        {
            get { return from; }
            set { from = value; }
        }

        /// <summary>Gets the To: recipients.</summary>
        public RecipientCollection To
        {
            get
            {
                if (toRecipients == null)
                    toRecipients = new RecipientCollection(this, RecipientCollectionType.To);
                return toRecipients;
            }
        }

        /// <summary>Gets or sets whether the message has been read.</summary>
        public bool Read
        {
            get { return read; }
            set { read = value; }
        }

        /// <summary>Gets the identifier of the stored message, or null if it was never saved.</summary>
        public ItemId ItemId
        {
            get { return id; }
        }

        /// <summary>Gets or sets when the message was delivered (local time).</summary>
        public DateTime DeliveryTime
        {
            get { return deliveryTime; }
            set
            {
                deliveryTime = value;
                deliveryTimeSet = true;
            }
        }
    }
}
