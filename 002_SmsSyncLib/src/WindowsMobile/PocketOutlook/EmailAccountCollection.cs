using System;
using System.Collections;
using System.Collections.Generic;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Holds a list of Email accounts available on a device
    /// </summary>
    /// <remarks>
    /// EmailAccountCollection provides a means for working with a group
    /// of EmailAccounts. It is intended to allow a convenient list of available Accounts.
    /// </remarks>
    public class EmailAccountCollection : CollectionBase, ICollection, IDisposable
    {
        /// <summary>
        /// The constructor and Add are internal, so only this assembly fills the list. Callers can
        /// only read it.
        /// </summary>
        internal EmailAccountCollection()
            : base()
        {
        }
        internal void Add(EmailAccount account)
        {
            InnerList.Add(account);
        }
        /// <summary>
        /// Releases resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases resources used by this instance.
        /// </summary>
        /// <param name="disposing">True if Dispose() has been called.</param>
        protected void Dispose(bool disposing)
        {
            // Accounts are disposed only from Dispose(), not from the finalizer. The list is not
            // cleared afterwards, so disposed accounts can still be reached through the indexers.
            if (disposing)
            {
                foreach (EmailAccount account in InnerList)
                    account.Dispose();
            }
        }
        /// <summary>
        /// Releases resources used by this instance.
        /// </summary>
        ~EmailAccountCollection()
        {
            Dispose(false);
        }
        void ICollection.CopyTo(Array array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array", "Null array reference");
            }
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("Index is out of range");
            }
            if (array.Rank > 1)
            {
                throw new ArgumentException("Array is multi-dimensional", "array");
            }
            // The target must have room from index onward. With Count 3 and index 2, array.Length
            // must be at least 5.
            if (index + Count > array.Length)
            {
                throw new ArgumentException("Array is not long enough", "array");
            }
            InnerList.CopyTo(array, index);
        }
        /// <summary>
        /// Retrieve an account at the specified index.
        /// </summary>
        public EmailAccount this[int index]
        {
            get
            {
                return (EmailAccount)InnerList[index];
            }
        }
        /// <summary>
        /// Retrieve an account with the specified name.
        /// </summary>
        public EmailAccount this[string name]
        {
            get
            {
                // Linear search with string equality, which is case-sensitive. The first match
                // wins, and null is returned when nothing matches.
                foreach (EmailAccount account in InnerList)
                    if (account.Name == name)
                        return account;
                return null;
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The inner list's, which callers lock on themselves, as IsSynchronized is false.
        /// </summary>
        object ICollection.SyncRoot
        {
            get
            {
                return this.InnerList.SyncRoot;
            }
        }
    }
}
