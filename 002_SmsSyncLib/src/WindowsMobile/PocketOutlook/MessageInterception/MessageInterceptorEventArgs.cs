/*
 * Carries the intercepted Message to event handlers. The message is set once by an internal
 * constructor, so only code in this assembly creates these, and handlers can only read it.
 */
namespace SmsSyncLib.WindowsMobile.PocketOutlook.MessageInterception
{
    using System;

    public class MessageInterceptorEventArgs : EventArgs
    {
        // Fields
        private Message message;

        // Methods
        internal MessageInterceptorEventArgs(Message message)
        {
            this.message = message;
        }

        // Properties
        public Message Message
        {
            get
            {
                return this.message;
            }
        }
    }
}
