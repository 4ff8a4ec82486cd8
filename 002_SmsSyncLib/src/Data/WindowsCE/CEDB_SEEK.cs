namespace SmsSyncLib.Data.WindowsCE
{
    /// <summary>
    /// Where a seek in a Windows CE database starts from.
    /// </summary>
    internal enum CEDB_SEEK
    {
        BEGINNING = 0x00000002,
        END = 0x00000004
    }
}
