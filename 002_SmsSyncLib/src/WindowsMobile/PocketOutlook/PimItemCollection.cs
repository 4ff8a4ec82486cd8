using System;
using System.Collections;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// The items of one Pocket Outlook folder, and the change notifications the store sends for it.
    /// </summary>
    public abstract class PimItemCollection : IEnumerable
    {
        /// <summary>
        /// The folder's native collection. A folder builds a new PimItemCollection when this is null.
        /// </summary>
        internal IPOutlookItemCollection collection;

        /// <summary>
        /// Occurs when an item is added to the folder.
        /// </summary>
        public event EventHandler<PimItemEventArgs> ItemAdded;

        /// <summary>
        /// Occurs when an item in the folder is changed.
        /// </summary>
        public event EventHandler<PimItemEventArgs> ItemChanged;

        /// <summary>
        /// Occurs when an item is deleted from the folder.
        /// </summary>
        public event EventHandler<PimItemEventArgs> ItemDeleted;

        internal PimItemCollection(Folder folder)
        {
            folder.folder.get_Items(out this.collection);
        }

        /// <summary>
        /// Wraps one native item of this folder's kind in its managed class.
        /// </summary>
        internal abstract PimItem Wrap(object item);

        /// <summary>
        /// Adds a new item to the folder and saves it.
        /// </summary>
        /// <param name="item">An item made with its class's public constructor.</param>
        public void Add(PimItem item)
        {
            // From here on the item's Update saves it, and the first save gives it its id.
            item.isAdded = true;
            item.Update();
        }

        /// <summary>
        /// Returns an enumerator over the items of the folder, each wrapped in its managed class.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new PimItemCollectionEnumerator(this);
        }

        // Called by the store's message window when a notification for this folder arrives.
        internal void OnItemAdded(PimItemEventArgs e)
        {
            if (ItemAdded != null) ItemAdded(this, e);
        }

        internal void OnItemChanged(PimItemEventArgs e)
        {
            if (ItemChanged != null) ItemChanged(this, e);
        }

        internal void OnItemDeleted(PimItemEventArgs e)
        {
            if (ItemDeleted != null) ItemDeleted(this, e);
        }
    }
}
