using System;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Identifies a stored item: a message by its MAPI entry id, a Pocket Outlook item by its
    /// object id (poomId; 0 means none).
    /// </summary>
    public sealed class ItemId
    {
        internal byte[] entryId;
        internal int poomId;

        internal ItemId(int oid)
        {
            poomId = oid;
        }

        internal ItemId(byte[] entryId)
        {
            this.entryId = entryId;
        }

        /// <summary>Tells whether this id names no item.</summary>
        /// <returns><b>true</b> if there is neither an entry id nor an object id.</returns>
        public bool IsEmpty()
        {
            return (entryId == null || entryId.Length == 0) && poomId == 0;
        }
    }
}
