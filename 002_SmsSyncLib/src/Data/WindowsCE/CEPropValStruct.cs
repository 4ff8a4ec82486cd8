namespace SmsSyncLib.Data.WindowsCE
{
    using System;
    using System.Runtime.InteropServices;
    using SmsSyncLib.WindowsCE;

    /// <summary>
    /// The layout of CEPROPVAL: propid, wLenData, wFlags and the value union. The union's largest
    /// member is a CEBLOB, so one stands for it; the static fields give the layout for this
    /// process's pointer size.
    /// </summary>
    internal struct CEPropValStruct
    {
        internal int propid;
        internal short wLenData;
        internal short wFlags;
        internal CEBLOB val;

        internal static readonly int Size = Marshal.SizeOf(typeof(CEPropValStruct));
        internal static readonly IntPtr FlagsOffset = Marshal.OffsetOf(typeof(CEPropValStruct), "wFlags");
        internal static readonly IntPtr DataOffset = Marshal.OffsetOf(typeof(CEPropValStruct), "val");
    }
}
