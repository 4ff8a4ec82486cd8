namespace SmsSyncLib.Net.Mime
{
    /// <summary>
    /// The Content-Transfer-Encoding of a MIME body part. Values as System.Net.Mime has them.
    /// </summary>
    public enum TransferEncoding
    {
        /// <summary>An encoding the parser does not know; read like 7bit.</summary>
        Unknown = -1,
        /// <summary>quoted-printable.</summary>
        QuotedPrintable = 0,
        /// <summary>base64.</summary>
        Base64 = 1,
        /// <summary>7bit.</summary>
        SevenBit = 2
    }
}
