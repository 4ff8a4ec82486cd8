using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// One MAPI SPropValue: the tag and its value. 16 bytes, as the device's 32-bit layout has
    /// them: tag at 0, a binary's byte count at 4, and the value (or a pointer to strings and
    /// binaries) at 8.
    /// </summary>
    internal sealed class PropertyValue
    {
        private int tag;
        private object value;

        internal PropertyValue(int tag, object value)
        {
            this.tag = tag;
            this.value = value;
        }

        /// <summary>
        /// Reads the SPropValue at ptr. Types the library does not use give a null Value; an error
        /// value gives its SCODE.
        /// </summary>
        internal static PropertyValue FromHGlobal(IntPtr ptr)
        {
            int tag = Marshal.ReadInt32(ptr);
            object value = null;
            switch ((VarEnum)(tag & 0xFFFF))
            {
                case VarEnum.VT_I4:
                case VarEnum.VT_ERROR:
                    value = Marshal.ReadInt32(ptr, 8);
                    break;
                case VarEnum.VT_BOOL:
                    value = Marshal.ReadInt16(ptr, 8) != 0;
                    break;
                case VarEnum.VT_FILETIME:
                    value = DateTime.FromFileTime(Marshal.ReadInt64(ptr, 8));
                    break;
                case VarEnum.VT_LPWSTR:
                    value = Marshal.PtrToStringUni(Marshal.ReadIntPtr(ptr, 8));
                    break;
                case VarEnum.VT_LPSTR:
                    value = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(ptr, 8));
                    break;
                case (VarEnum)0x102: // PT_BINARY
                    byte[] bytes = new byte[Marshal.ReadInt32(ptr, 4)];
                    if (bytes.Length > 0)
                        Marshal.Copy(Marshal.ReadIntPtr(ptr, 8), bytes, 0, bytes.Length);
                    value = bytes;
                    break;
            }
            return new PropertyValue(tag, value);
        }

        /// <summary>
        /// Writes this value as an SPropValue at dest. Strings and binaries go into blocks
        /// allocated with parent, so one MAPIFreeBuffer of the parent frees them all.
        /// </summary>
        internal void ToHGlobal(IntPtr dest, IntPtr parent)
        {
            Marshal.WriteInt64(dest, 0, 0);
            Marshal.WriteInt64(dest, 8, 0);
            Marshal.WriteInt32(dest, tag);
            byte[] data = null;
            switch (Type)
            {
                case VarEnum.VT_I4:
                    Marshal.WriteInt32(dest, 8, Convert.ToInt32(value));
                    break;
                case VarEnum.VT_BOOL:
                    Marshal.WriteInt16(dest, 8, (short)(Convert.ToBoolean(value) ? 1 : 0));
                    break;
                case VarEnum.VT_FILETIME:
                    Marshal.WriteInt64(dest, 8, ((DateTime)value).ToFileTime());
                    break;
                case VarEnum.VT_LPWSTR:
                    data = Encoding.Unicode.GetBytes((string)value + "\0");
                    break;
                case VarEnum.VT_LPSTR:
                    data = Encoding.UTF8.GetBytes((string)value + "\0");
                    break;
                case (VarEnum)0x102: // PT_BINARY
                    data = (byte[])value;
                    Marshal.WriteInt32(dest, 4, data.Length);
                    break;
            }
            if (data != null)
            {
                IntPtr block = NativeMethods.AllocMoreMapi(Math.Max(data.Length, 1), parent);
                Marshal.Copy(data, 0, block, data.Length);
                Marshal.WriteIntPtr(dest, 8, block);
            }
        }

        /// <summary>The full property tag.</summary>
        internal int ID
        {
            get { return tag; }
        }

        /// <summary>The type half of the tag; MAPI's PT_ values match VarEnum's.</summary>
        internal VarEnum Type
        {
            get { return (VarEnum)(tag & 0xFFFF); }
        }

        internal object Value
        {
            get { return value; }
        }
    }
}
