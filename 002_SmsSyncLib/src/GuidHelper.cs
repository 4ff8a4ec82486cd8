using System;

namespace SmsSyncLib
{
    /// <summary>
    /// A class that wraps the native COM API to instantiate a GUID object.
    /// </summary>
    public static class GuidHelper
    {
        /// <summary>
        /// Creates a new GUID using the native <c>CoCreateGuid</c> function.
        /// </summary>

        /// <returns>A new GUID.</returns>

        /// <exception cref="COMException">Generating a new GUID using <c>CoCreateGuid</c> failed.</exception>


        public static Guid NewGuid()
        {
            Guid result;
            // A failing HRESULT becomes an exception, so result is returned only after
            // CoCreateGuid succeeds.
            System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(NativeMethods.CoCreateGuid(out result));
            return result;
        }
    }

}
