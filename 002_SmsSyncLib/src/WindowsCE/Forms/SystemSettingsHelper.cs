using System.Text;

namespace SmsSyncLib.WindowsCE.Forms
{
    /// <summary>
    /// Reads settings of the device's system.
    /// </summary>
    public static class SystemSettingsHelper
    {
        /// <summary>
        /// Gets the kind of device, from the platform type string the system reports.
        /// </summary>
        public static WinCEPlatform Platform
        {
            get
            {
                byte[] buffer = new byte[64];
                if (!NativeMethods.SystemParametersInfo(NativeMethods.SPI.GETPLATFORMTYPE, buffer.Length, buffer, 0))
                    return WinCEPlatform.WinCEGeneric;
                // The string ends at its first NUL.
                string type = Encoding.Unicode.GetString(buffer).Split('\0')[0];
                if (type == "PocketPC")
                    return WinCEPlatform.PocketPC;
                if (type == "SmartPhone")
                    return WinCEPlatform.Smartphone;
                return WinCEPlatform.WinCEGeneric;
            }
        }
    }
}
