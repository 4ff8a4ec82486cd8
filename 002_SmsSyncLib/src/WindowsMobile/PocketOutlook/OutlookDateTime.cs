using System;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Dates with a meaning of their own in the Pocket Outlook store.
    /// </summary>
    internal static class OutlookDateTime
    {
        /// <summary>
        /// The store's "no date" value (DATE 949998.0, 1 January 4501), which an unset birthday
        /// or anniversary reads as.
        /// </summary>
        internal static readonly DateTime None = new DateTime(4501, 1, 1);
    }
}
