namespace SmsSyncLib.WindowsCE.Forms
{
    /// <summary>
    /// The kinds of Windows CE device.
    /// </summary>
    public enum WinCEPlatform
    {
        /// <summary>A Windows CE device that is neither a Pocket PC nor a Smartphone.</summary>
        WinCEGeneric,
        /// <summary>A Pocket PC (Windows Mobile Professional or Classic).</summary>
        PocketPC,
        /// <summary>A Smartphone (Windows Mobile Standard).</summary>
        Smartphone
    }
}
