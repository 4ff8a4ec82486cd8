using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsCE.Forms
{
    /// <summary>
    /// Window and system functions of coredll.dll.
    /// </summary>
    internal static class NativeMethods
    {
        internal enum SPI
        {
            GETPLATFORMVERSION = 224,
            GETPLATFORMTYPE = 257,
            GETOEMINFO = 258
        }

        /// <summary>
        /// For the SPI values used here, uiParam is the size of pvParam in bytes.
        /// </summary>
        [DllImport("coredll.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool SystemParametersInfo(SPI uiAction, int uiParam, byte[] pvParam, int fWinIni);

        internal struct MSG
        {
            public IntPtr hwnd;
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
            public int time;
            public Point pt;
        }

        /// <summary>
        /// Returns false when the message taken is WM_QUIT.
        /// </summary>
        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        internal static extern bool GetMessage(out MSG lpMsg, IntPtr hWnd, int wMsgFilterMin, int wMsgFilterMax);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr DispatchMessage(ref MSG lpMsg);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
