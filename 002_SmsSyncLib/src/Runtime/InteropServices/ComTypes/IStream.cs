using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.Runtime.InteropServices.ComTypes
{
    /// <summary>
    /// The COM IStream interface, in the SDK's order. Results are returned as HRESULTs, buffers
    /// pass as byte arrays and 64-bit positions by value.
    /// </summary>
    [ComImport, Guid("0000000C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStream
    {
        [PreserveSig]
        int Read([Out] byte[] pv, int cb, out int pcbRead);
        [PreserveSig]
        int Write(byte[] pv, int cb, out int pcbWritten);
        [PreserveSig]
        int Seek(long dlibMove, int dwOrigin, out long plibNewPosition);
        [PreserveSig]
        int SetSize(long libNewSize);
        [PreserveSig]
        int CopyTo(IStream pstm, long cb, out long pcbRead, out long pcbWritten);
        [PreserveSig]
        int Commit(int grfCommitFlags);
    }
}
