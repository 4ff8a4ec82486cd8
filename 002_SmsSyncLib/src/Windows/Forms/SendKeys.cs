using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SmsSyncLib.Windows.Forms
{
    /// <summary>
    /// Sends keystrokes to the device as if they were typed.
    /// </summary>
    public static class SendKeys
    {
        private const int KEYEVENTF_KEYUP = 0x0002;

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// Presses and releases one key.
        /// </summary>
        public static void Send(Keys key)
        {
            keybd_event((byte)key, 0, 0, 0);
            keybd_event((byte)key, 0, KEYEVENTF_KEYUP, 0);
        }
    }
}
