// Stand-in for the .NET Compact Framework's Microsoft.WindowsCE.Forms.Message: a window message as
// MessageWindow receives and posts it.
using System;

namespace Microsoft.WindowsCE.Forms
{
    /// <summary>
    /// A window message.
    /// </summary>
    public struct Message
    {
        private IntPtr hWnd;
        private int msg;
        private IntPtr wparam;
        private IntPtr lparam;
        private IntPtr result;

        /// <summary>The window the message is for.</summary>
        public IntPtr HWnd
        {
            get { return this.hWnd; }
            set { this.hWnd = value; }
        }

        /// <summary>The message number.</summary>
        public int Msg
        {
            get { return this.msg; }
            set { this.msg = value; }
        }

        /// <summary>The message's first parameter.</summary>
        public IntPtr WParam
        {
            get { return this.wparam; }
            set { this.wparam = value; }
        }

        /// <summary>The message's second parameter.</summary>
        public IntPtr LParam
        {
            get { return this.lparam; }
            set { this.lparam = value; }
        }

        /// <summary>The value returned to whoever sent the message.</summary>
        public IntPtr Result
        {
            get { return this.result; }
            set { this.result = value; }
        }

        /// <summary>
        /// Makes a message from its window, number and parameters.
        /// </summary>
        public static Message Create(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            Message m = new Message();
            m.HWnd = hWnd;
            m.Msg = msg;
            m.WParam = wparam;
            m.LParam = lparam;
            return m;
        }
    }
}
