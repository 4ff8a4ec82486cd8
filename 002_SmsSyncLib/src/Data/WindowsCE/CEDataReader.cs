namespace SmsSyncLib.Data.WindowsCE
{
    using System;

    /// <summary>
    /// An open Windows CE database and the properties to read from each of its records; null
    /// propids reads them all.
    /// </summary>
    internal class CEDataReader
    {
        internal IntPtr handle;
        internal int[] propids;
    }
}
