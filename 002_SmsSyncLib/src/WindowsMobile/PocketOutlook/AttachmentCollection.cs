using System;
using System.Collections;
using System.Collections.Generic;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Holds a list of attachments, file path strings, for an e-mail type Item.
    /// </summary>
    /// <remarks>
    /// AttachmentCollection provides a means for working with a group
    /// of attachments. It is mapped towards ease of use like that
    /// of StringCollection, and is intended to allow for the Remove()
    /// and Insert() methods that would seem reasonable for creating new attachments.
    /// </remarks>
    public class AttachmentCollection : CollectionBase, IList, ICollection, IDisposable
    {
        /// <summary>
        /// Add an item to the attachment collection.
        /// </summary>
        public void Add(Attachment attachment)
        {
            // Neither null nor duplicates are rejected, so the same attachment can appear twice.
            InnerList.Add(attachment);
        }
        /// <summary>
        /// Returns whether the specified attachement is listed in the collection.
        /// </summary>
        public bool Contains(Attachment value)
        {
            return Contains((object)value);
        }
        /// <summary>
        /// Returns whether the specified object is listed in the collection.
        /// </summary>
        public bool Contains(object value)
        {
            return InnerList.Contains(value);
        }
        public void CopyTo(Attachment[] array, int index)
        {
            InnerList.CopyTo(array, index);
        }
        public void CopyTo(System.Array array, int index)
        {
            InnerList.CopyTo(array, index);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            // Walks from the end so RemoveAt never shifts an index not yet visited. The collection
            // is empty afterwards.
            for (int i = Count - 1; i > -1; i--)
            {
                this[i].Dispose();
                this.RemoveAt(i);
            }
        }
        ~AttachmentCollection()
        {
            Dispose(false);
        }
        public int IndexOf(Attachment value)
        {
            return IndexOf((object)value);
        }
        public int IndexOf(object value)
        {
            return InnerList.IndexOf(value);
        }
        public void Insert(int index, Attachment value)
        {
            Insert(index, (object)value);
        }
        public void Insert(int index, object value)
        {
            InnerList.Insert(index, value);
        }
        public void Remove(Attachment attachment)
        {
            // Removes only the first occurrence and does not dispose it.
            InnerList.Remove(attachment);
        }
        /// <summary>
        /// Retrieve the Attachment at the specified index.
        /// </summary>
        public Attachment this[int index]
        {
            get
            {
                return (Attachment)InnerList[index];
            }
            set
            {
                // The attachment being replaced is not disposed.
                InnerList[index] = value;
            }
        }
    }
}
