using System;

namespace SmsSyncLib.WindowsMobile.Status
{
    /// <summary>
    /// Handles a change notification.
    /// </summary>
    public delegate void ChangeEventHandler(object sender, ChangeEventArgs args);

    /// <summary>
    /// Data of a change notification: the word that came with the notification message.
    /// </summary>
    public class ChangeEventArgs : EventArgs
    {
        private IntPtr newValue;

        internal ChangeEventArgs(IntPtr newValue)
        {
            this.newValue = newValue;
        }
    }
}
