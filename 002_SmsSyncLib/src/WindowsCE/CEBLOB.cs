/*
 * Holds a byte count and a pointer to unmanaged memory, in the layout of a CE database blob, and
 * copies bytes in from a managed array and back out. Memory allocated by FromByteArray belongs to
 * the struct and is released by Free.
 */
using System;
using System.Runtime.InteropServices;
using SmsSyncLib.Runtime.InteropServices;

namespace SmsSyncLib.WindowsCE
{
    internal struct CEBLOB
    {
        internal Int32 dwCount;
        
        internal IntPtr lpByte;

        public void Free()
        {
            // The pointer and count are reset, so a second Free releases nothing. Copies of the
            // struct share one pointer, so after one copy is freed the others point at released
            // memory.
            if (lpByte != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(lpByte);
                lpByte = IntPtr.Zero;
                dwCount = 0;
            }
        }



        public static CEBLOB FromByteArray(byte[] bytes)
        {
            CEBLOB ret = new CEBLOB();
            // A null array and an empty array both give a zero count and a null pointer, so
            // nothing needs freeing.
            if (bytes == null)
            {
                ret.dwCount = 0;
                ret.lpByte = IntPtr.Zero;
                return ret;
            }
            ret.dwCount = bytes.Length;
            if (ret.dwCount > 0)
            {
                ret.lpByte = MarshalHelper.AllocHGlobal(ret.dwCount);
                Marshal.Copy(bytes, 0, ret.lpByte, bytes.Length);
            }
            return ret;
        }

        public byte[] ToByteArray()
        {
            // With a zero count, this returns an empty array without touching the pointer.
            byte[] result = new byte[dwCount];
            if (dwCount > 0)
            {
                Marshal.Copy(lpByte, result, 0, dwCount);
            }
            return result;
        }
    }
}
