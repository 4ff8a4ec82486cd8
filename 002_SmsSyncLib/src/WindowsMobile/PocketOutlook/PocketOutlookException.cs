/*
 * Derives from ApplicationException and provides the usual empty, message, and
 * message-with-inner-exception constructors, each passing its arguments to the base.
 */
namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    using System;

    public class PocketOutlookException : ApplicationException
    {
        public PocketOutlookException()
        {
        }

        public PocketOutlookException(string message) : base(message)
        {
        }

        public PocketOutlookException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
