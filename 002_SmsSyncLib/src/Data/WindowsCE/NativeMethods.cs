namespace SmsSyncLib.Data.WindowsCE
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Windows CE database functions of coredll.dll and their constants.
    /// </summary>
    internal static class NativeMethods
    {
        internal const int CEVT_I2 = 2;
        internal const int CEVT_I4 = 3;
        internal const int CEVT_R8 = 5;
        internal const int CEVT_BOOL = 11;
        internal const int CEVT_UI2 = 18;
        internal const int CEVT_LPWSTR = 31;
        internal const int CEVT_FILETIME = 64;
        internal const int CEVT_BLOB = 65;
        internal const int CEVT_STREAM = 100;

        internal const int CEDB_ALLOWREALLOC = 0x00000001;

        [DllImport("coredll.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool CeMountDBVol(ref CEGuid pceguid, string lpszVol, uint dwFlags);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool CeUnmountDBVol(ref CEGuid pceguid);

        /// <summary>
        /// Returns the record's object id, or 0 when no record was read. With hHeap zero the
        /// buffer comes from the process heap and is released with LocalFree.
        /// </summary>
        [DllImport("coredll.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int CeReadRecordPropsEx(IntPtr hDbase, int dwFlags, ref short lpcPropID, int[] rgPropID, out IntPtr lplpBuffer, out int lpcbBuffer, IntPtr hHeap);
    }
}
