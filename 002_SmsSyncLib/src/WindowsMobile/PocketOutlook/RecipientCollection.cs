using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// The recipients of a message (a list the message writes to its store when saved), or the
    /// attendees of an appointment (Pocket Outlook's own list, changed in place).
    /// </summary>
    public sealed class RecipientCollection : IEnumerable<Recipient>, IDisposable
    {
        private List<Recipient> list;
        private IRecipients recipients;

        /// <summary>
        /// Which list of the message this is, written with each recipient.
        /// </summary>
        internal RecipientCollectionType type;

        internal RecipientCollection(Message message, RecipientCollectionType type)
        {
            this.list = new List<Recipient>();
            this.type = type;
        }

        internal RecipientCollection(IRecipients recipients)
        {
            this.recipients = recipients;
        }

        /// <summary>Adds a recipient to the collection.</summary>
        /// <param name="recipient">The recipient to add.</param>
        public void Add(Recipient recipient)
        {
            if (recipients == null)
            {
                list.Add(recipient);
                return;
            }
            IRecipient added;
            recipients.Add(recipient.Name, out added);
            added.put_Address(recipient.Address);
            Marshal.ReleaseComObject(added);
        }

        /// <summary>Gets the number of recipients in the collection.</summary>
        public int Count
        {
            get
            {
                if (recipients == null)
                    return list.Count;
                int count;
                recipients.get_Count(out count);
                return count;
            }
        }

        /// <summary>Gets the recipient at the specified index (from 0).</summary>
        /// <param name="index">The position of the recipient.</param>
        public Recipient this[int index]
        {
            get
            {
                if (recipients == null)
                    return list[index];
                IRecipient recipient;
                // Pocket Outlook counts from 1.
                recipients.Item(index + 1, out recipient);
                return new Recipient(recipient);
            }
        }

        /// <summary>Returns an enumerator over the recipients.</summary>
        public IEnumerator<Recipient> GetEnumerator()
        {
            return new RecipientEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Walks the collection by index; Count is read again on every MoveNext.
        /// </summary>
        internal class RecipientEnumerator : IEnumerator<Recipient>
        {
            private RecipientCollection collection;
            private Recipient current;
            private int index = -1;

            internal RecipientEnumerator(RecipientCollection collection)
            {
                this.collection = collection;
            }

            public bool MoveNext()
            {
                if (++index >= collection.Count)
                    return false;
                current = collection[index];
                return true;
            }

            public void Reset()
            {
                index = -1;
            }

            public Recipient Current
            {
                get { return current; }
            }

            object IEnumerator.Current
            {
                get { return current; }
            }

            public void Dispose()
            {
            }
        }

        /// <summary>Releases Pocket Outlook's list, if this wraps one.</summary>
        public void Dispose()
        {
            if (recipients != null)
            {
                Marshal.ReleaseComObject(recipients);
                recipients = null;
            }
        }
    }
}
