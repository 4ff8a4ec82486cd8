using System;
using System.Text;

namespace SmsSyncLib
{
    public class UriEncoder
    {
        /// <summary>
        /// Long strings are escaped in 30000-character pieces so that no single call gets the whole
        /// value. For example, 65000 characters go through as 30000, 30000 and 5000.
        /// </summary>
        private const int ChunkSize = 30000;

        public static string UrlEncode(string value)
        {
            // Empty input returns "" early. A null value throws on .Length.
            if (value.Length == 0)
            {
                return "";
            }

            StringBuilder builder = new StringBuilder();
            int index = 0;
            int length;
            // The loop leaves a final remainder of 1 to 30000 characters for the call after it. A
            // piece that would end inside a surrogate pair ends one character earlier.
            for (; value.Length > index + ChunkSize; index += length)
            {
                length = char.IsHighSurrogate(value[index + ChunkSize - 1]) ? ChunkSize - 1 : ChunkSize;
                builder.Append(Uri.EscapeDataString(value.Substring(index, length)));
            }
            builder.Append(Uri.EscapeDataString(value.Substring(index)));
            return builder.ToString();
        }

        public static string UrlDecode(string value)
        {
            if (value.Length == 0)
            {
                return "";
            }

            return Uri.UnescapeDataString(value);
        }
    }
}
