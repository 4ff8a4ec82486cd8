using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SmsSyncLib
{
    /// <summary>
    /// Native functions used by the classes at the root of the library and its helpers, and the
    /// library's notice.
    /// </summary>
    internal static class NativeMethods
    {
        internal const int CLSCTX_INPROC_SERVER = 1;

        /// <summary>
        /// Shows the library's notice as a modal window that closes by itself after three seconds,
        /// so a run with nobody to answer it goes on.
        /// </summary>
        internal static void NagScreen()
        {
            using (Form notice = new Form())
            using (Timer timer = new Timer())
            {
                notice.Text = "SmsSyncLib";
                notice.FormBorderStyle = FormBorderStyle.FixedDialog;
                notice.StartPosition = FormStartPosition.CenterScreen;
                notice.ClientSize = new Size(240, 80);
                Label text = new Label();
                text.Dock = DockStyle.Fill;
                text.TextAlign = ContentAlignment.MiddleCenter;
                text.Text = "This program uses an unregistered copy of SmsSyncLib.\nThis notice closes by itself.";
                notice.Controls.Add(text);
                timer.Interval = 3000;
                timer.Tag = notice;
                timer.Tick += new EventHandler(CloseNotice);
                timer.Start();
                notice.ShowDialog();
            }
        }

        /// <summary>
        /// The timer's tick closes the notice whose timer it is.
        /// </summary>
        private static void CloseNotice(object sender, EventArgs e)
        {
            ((Form)((Timer)sender).Tag).Close();
        }

        [DllImport("ole32.dll", CharSet = CharSet.Unicode)]
        internal static extern int CoCreateInstance(ref Guid rclsid, IntPtr pUnkOuter, int dwClsContext, ref Guid riid, out IntPtr ppv);

        [DllImport("ole32.dll", CharSet = CharSet.Unicode)]
        internal static extern int CoCreateGuid(out Guid pguid);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        internal static extern int QueryPerformanceFrequency(out long lpFrequency);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        internal static extern int QueryPerformanceCounter(out long lpPerformanceCount);

        /// <summary>
        /// Fills lpFilename with UTF-16 characters; nSize and the result count characters.
        /// </summary>
        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        internal static extern int GetModuleFileName(IntPtr hModule, byte[] lpFilename, int nSize);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr hObject);
    }
}
