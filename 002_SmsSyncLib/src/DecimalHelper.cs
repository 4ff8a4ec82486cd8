using System;

namespace SmsSyncLib
{
    /// <summary>
    /// Decimal conversions that the Compact Framework lacks.
    /// </summary>
    public static class DecimalHelper
    {
        /// <summary>
        /// Converts an OLE Automation CURRENCY value, a 64-bit integer scaled by 10,000, to a
        /// decimal.
        /// </summary>
        public static decimal FromOACurrency(long cy)
        {
            return cy / 10000M;
        }
    }
}
