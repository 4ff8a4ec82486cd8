using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// MAPI entry points of cemapi.dll and the heap handle of coredll.dll. MAPI functions return
    /// an HRESULT (0 on success).
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("cemapi.dll", CharSet = CharSet.Unicode)]
        internal static extern int MAPIInitialize(IntPtr lpMapiInit);

        [DllImport("cemapi.dll", CharSet = CharSet.Unicode)]
        internal static extern int MAPILogonEx(nint ulUIParam, string lpszProfileName, string lpszPassword, int flFlags, out IMAPISession lppSession);

        [DllImport("cemapi.dll", CharSet = CharSet.Unicode)]
        private static extern int MAPIAllocateBuffer(int cbSize, out IntPtr lppBuffer);

        /// <summary>
        /// The block lives until its parent is freed; the parent may itself be such a block.
        /// </summary>
        [DllImport("cemapi.dll", CharSet = CharSet.Unicode)]
        private static extern int MAPIAllocateMore(int cbSize, IntPtr lpObject, out IntPtr lppBuffer);

        [DllImport("cemapi.dll", CharSet = CharSet.Unicode)]
        internal static extern int MAPIFreeBuffer(IntPtr lpBuffer);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr GetProcessHeap();

        internal static IntPtr AllocMapi(int size)
        {
            IntPtr buffer;
            Marshal.ThrowExceptionForHR(MAPIAllocateBuffer(size, out buffer));
            return buffer;
        }

        internal static IntPtr AllocMoreMapi(int size, IntPtr parent)
        {
            IntPtr buffer;
            Marshal.ThrowExceptionForHR(MAPIAllocateMore(size, parent, out buffer));
            return buffer;
        }
    }
}
