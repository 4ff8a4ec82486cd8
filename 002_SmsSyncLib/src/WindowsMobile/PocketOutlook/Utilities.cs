using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

using SmsSyncLib.Runtime.InteropServices.ComTypes;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// The shared message and Pocket Outlook stores, and helpers for MAPI properties and MIME text.
    /// </summary>
    internal static class Utilities
    {
        private static MessageStore messageStore;
        private static PoomStore poomStore;

        /// <summary>The device's message stores, logged on at first use.</summary>
        internal static MessageStore MessageStore
        {
            get
            {
                if (messageStore == null)
                    messageStore = new MessageStore();
                return messageStore;
            }
        }

        /// <summary>The Pocket Outlook session, opened at first use.</summary>
        internal static PoomStore PoomStore
        {
            get
            {
                if (poomStore == null)
                    poomStore = new PoomStore();
                return poomStore;
            }
        }

        /// <summary>True on Windows Mobile 5 (Windows CE 5.1) or later.</summary>
        internal static bool IsMagneto
        {
            get { return Environment.OSVersion.Version >= new Version(5, 1); }
        }

        /// <summary>
        /// Reads a whole stream property as text. False, with an empty text, when the message has
        /// no such property.
        /// </summary>
        internal static bool GetStringFromStreamProperty(IMessage message, int propertyTag, Encoding encoding, out string text)
        {
            text = "";
            IStream stream;
            if (message.OpenProperty(propertyTag, 0, 0, 0, out stream) != 0 || stream == null)
                return false;
            using (StreamReader reader = new StreamReader(new ComStream(stream, false), encoding))
                text = reader.ReadToEnd().TrimEnd('\0');
            return true;
        }

        /// <summary>
        /// Writes the body as the PR_BODY stream (UTF-16), which holds text of any length.
        /// </summary>
        internal static void SetMessageBody(IMessage message, string body)
        {
            IStream stream;
            // MAPI_CREATE | MAPI_MODIFY
            Marshal.ThrowExceptionForHR(message.OpenProperty((int)MessageProperty.Body, 0, 0, 3, out stream));
            using (ComStream comStream = new ComStream(stream, true))
            {
                byte[] bytes = Encoding.Unicode.GetBytes(body == null ? "" : body);
                comStream.SetLength(0);
                comStream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Decodes the RFC 2047 encoded words (=?charset?B|Q?text?=) of a header value. The space
        /// between two encoded words is dropped, as the RFC says.
        /// </summary>
        internal static string ParseEncodedMimeHeader(string header)
        {
            header = Regex.Replace(header, @"(\?=)\s+(?==\?)", "$1");
            return Regex.Replace(header, @"=\?([^?]+)\?([BbQq])\?([^?]*)\?=", new MatchEvaluator(DecodeEncodedWord));
        }

        /// <summary>Decodes one encoded word of ParseEncodedMimeHeader.</summary>
        private static string DecodeEncodedWord(Match m)
        {
            Encoding encoding;
            try
            {
                encoding = Encoding.GetEncoding(m.Groups[1].Value);
            }
            catch
            {
                encoding = Encoding.UTF8;
            }
            string text = m.Groups[3].Value;
            if (m.Groups[2].Value.ToUpperInvariant() == "B")
                return encoding.GetString(Convert.FromBase64String(text));
            return encoding.GetString(QuotedPrintableBytes(text.Replace('_', ' ')));
        }

        /// <summary>
        /// Drops control characters (other than tab) that a body line may carry.
        /// </summary>
        internal static string CleanText(string text)
        {
            StringBuilder builder = new StringBuilder(text.Length);
            foreach (char c in text)
                if (c == '\t' || !char.IsControl(c))
                    builder.Append(c);
            return builder.ToString();
        }

        /// <summary>
        /// Decodes one quoted-printable body line as UTF-8. A line ending in '=' continues on the
        /// next one (soft break); any other line ends with CRLF.
        /// </summary>
        internal static string QuotedPrintableDecode(string line)
        {
            if (line.EndsWith("="))
                return Encoding.UTF8.GetString(QuotedPrintableBytes(line.Substring(0, line.Length - 1)));
            return Encoding.UTF8.GetString(QuotedPrintableBytes(line)) + "\r\n";
        }

        /// <summary>
        /// Encodes text as UTF-8 quoted-printable on one line: '=', control characters (so CR and
        /// LF too) and non-ASCII bytes become =XX.
        /// </summary>
        internal static string QuotedPrintableEncode(string text)
        {
            StringBuilder builder = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(text))
            {
                if (b < 32 || b > 126 || b == '=')
                    builder.Append('=').Append(b.ToString("X2"));
                else
                    builder.Append((char)b);
            }
            return builder.ToString();
        }

        private static byte[] QuotedPrintableBytes(string text)
        {
            MemoryStream bytes = new MemoryStream();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '=' && i + 2 < text.Length && Uri.IsHexDigit(text[i + 1]) && Uri.IsHexDigit(text[i + 2]))
                {
                    bytes.WriteByte(Convert.ToByte(text.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                {
                    byte[] chars = Encoding.UTF8.GetBytes(text[i].ToString());
                    bytes.Write(chars, 0, chars.Length);
                }
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Reads the next row of a table; an empty array once the table is at its end.
        /// </summary>
        internal static PropertyValue[] GetSingleRow(IMAPITable table)
        {
            IntPtr rows;
            table.QueryRows(1, 0, out rows);
            try
            {
                if (Marshal.ReadInt32(rows) == 0)
                    return new PropertyValue[0];
                // SRowSet: cRows, pad, then SRow { pad, cValues, lpProps } at 8.
                PropertyValue[] values = new PropertyValue[Marshal.ReadInt32(rows, 12)];
                IntPtr props = Marshal.ReadIntPtr(rows, 16);
                for (int i = 0; i < values.Length; i++)
                    values[i] = PropertyValue.FromHGlobal(new IntPtr(props.ToInt64() + i * 16));
                // As FreeProws does: each row's values, then the row set.
                NativeMethods.MAPIFreeBuffer(props);
                return values;
            }
            finally
            {
                NativeMethods.MAPIFreeBuffer(rows);
            }
        }

        /// <summary>
        /// Throws the exception that matches a failed SMS call's HRESULT; results with no
        /// exception of their own become a PocketOutlookException.
        /// </summary>
        internal static void ThrowCorrectSmsException(int hResult)
        {
            Exception e = Marshal.GetExceptionForHR(hResult);
            if (e is COMException)
                throw new PocketOutlookException("SMS error 0x" + hResult.ToString("X8"), e);
            throw e;
        }

        /// <summary>
        /// Shows where an item is on a map: an appointment's location, or a contact's business
        /// address (its home address when it has none), searched in the device's web browser.
        /// </summary>
        internal static void FindOnMap(int oid, ItemType type)
        {
            PimItem item = PimItem.FromItemId(new ItemId(oid));
            string place;
            if (type == ItemType.Appointment)
            {
                place = ((Appointment)item).Location;
            }
            else
            {
                Contact c = (Contact)item;
                place = !string.IsNullOrEmpty(c.BusinessAddressStreet)
                    ? c.BusinessAddressStreet + ", " + c.BusinessAddressCity + ", " + c.BusinessAddressState + " " + c.BusinessAddressPostalCode + ", " + c.BusinessAddressCountry
                    : c.HomeAddressStreet + ", " + c.HomeAddressCity + ", " + c.HomeAddressState + " " + c.HomeAddressPostalCode + ", " + c.HomeAddressCountry;
            }
            Process.Start("iexplore.exe", "http://maps.live.com/?q=" + Uri.EscapeDataString(place));
        }
    }
}
