using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using SmsSyncLib.Windows.Forms;

using Microsoft.Win32;
namespace SmsSyncLib.WindowsMobile.Forms
{
	/// <summary>
	/// Allows access to functions that control the device's power, ActiveSync, and other device functions.
	/// </summary>
	public static class MobileDevice
	{
		private static bool isHiDpi;
		private static string oemInfo;
		private static Version platformVersion;
		private static string[] profiles;

		static MobileDevice()
		{
			// Read once per process. A horizontal DPI above 96 counts as high DPI.
			isHiDpi = SmsSyncLib.Drawing.GraphicsHelper.DpiX > 96;
		}
		/// <summary>
		/// Turns on ActiveSync synchronization for the Pocket PC operating system.
		/// </summary>
		public static void ActiveSyncStart()
		{
			Marshal.ThrowExceptionForHR(NativeMethods.ActiveSyncStart());
		}
		/// <summary>
		/// Stops ActiveSync synchronization for the Pocket PC operating system.
		/// </summary>
		public static void ActiveSyncStop()
		{
			Marshal.ThrowExceptionForHR(NativeMethods.ActiveSyncStop());
		}
		/// <summary>
		/// Terminates all data calls on the device.
		/// </summary>
		public static void EndAllDataCalls()
        {
            // Works through a simulated key press. Nothing is returned and failure is not
            // detected. Talk, EndCall and VoiceDial work the same way.
            SmsSyncLib.Windows.Forms.SendKeys.Send(System.Windows.Forms.Keys.F15);
        }
        /// <summary>
        /// Terminates the call on the device that is in progress within the Phone application. 
        /// </summary>
        public static void EndCall()
        {
            SmsSyncLib.Windows.Forms.SendKeys.Send(System.Windows.Forms.Keys.F4);
        }
        /// <summary>
        /// Returns a unique Guid for the device.
        /// </summary>
        /// <param name="key">Passed to the Pocket PC operating system in order to construct a unique Guid for the device. The 
        /// key can be any combination of eight bytes, or four double bytes.</param>
        /// <returns>A Guid which represents a unique identifier for this device.</returns>
        public static Guid GetUniqueID(string key)
        {
            if (key == null) throw new ArgumentNullException("key");
            // Four characters give 8 bytes of UTF-16, the minimum key size named in the
            // documentation. For example, "abcd" gives 8 bytes.
            if (key.Length < 4) throw new ArgumentException("Key must be at least 4 characters long.", "key");

            byte[] bKey = System.Text.Encoding.Unicode.GetBytes(key);
            // The id comes back in a 20-byte buffer. Only its first 16 bytes are used to build the
            // Guid.
            byte[] deviceId = new byte[20];
            int pcbBuff = 20;

            int ret = NativeMethods.GetDeviceUniqueID(bKey, bKey.Length,
                1,
                deviceId, ref pcbBuff);
            // Only negative results count as errors, and they are reported in hex.
            if (ret < 0)
                throw new SystemException("Error retrieving device id: " + ret.ToString("X"));

            byte[] pGuid = new byte[16];
            Buffer.BlockCopy(deviceId, 0, pGuid, 0, 16);

            return new Guid(pGuid);
        }
        /// <summary>
        /// Turns off the device.
        /// </summary>
        public static void PowerOff()
        {
            if (!NativeMethods.ExitWindowsEx(NativeMethods.EWX.POWEROFF, 0))
                throw new SystemException("Error powering off device");
        }
        /// <summary>
        /// Sets the active profile.
        /// </summary>
        /// <param name="profile">The name of the profile to activate.</param>
        public static void SetProfile(string profile)
        {
            if (WindowsCE.Forms.SystemSettingsHelper.Platform == WindowsCE.Forms.WinCEPlatform.Smartphone)
            {
				// On Smartphone the name is passed to autoprof.exe unchecked. Elsewhere it is
				// mapped to a sound type, and unknown names fall back to ON. On that path a null
				// profile throws when ToLower is called.
				using (System.Diagnostics.Process.Start("autoprof.exe", "-s " + profile)) { }            }
            else
            {
                NativeMethods.SNDFILEINFO sndInfo = new NativeMethods.SNDFILEINFO();
                switch (profile.ToLower())
                {
                    case "on":
                        sndInfo.sstType = NativeMethods.SND_SOUNDTYPE.ON;
                        break;
                    case "vibrate":
                        sndInfo.sstType = NativeMethods.SND_SOUNDTYPE.VIBRATE;
                        break;
                    case "off":
                        sndInfo.sstType = NativeMethods.SND_SOUNDTYPE.NONE;
                        break;
                    default:
                        sndInfo.sstType = NativeMethods.SND_SOUNDTYPE.ON;
                        break;
                }
                NativeMethods.SndSetSound(NativeMethods.SND_EVENT.ALL, ref sndInfo, true);

            }
        }
        /// <summary>
        /// Performs a soft reset of the device.
        /// </summary>
        public static void SoftReset()
        {
            if (!NativeMethods.ExitWindowsEx(NativeMethods.EWX.REBOOT, 0))
                throw new SystemException("Error resetting device");
        }
        /// <summary>
        /// Begins a call to a number that is between 2 and 20 digits, inclusively.
        /// </summary>
        public static void Talk()
        {
            SmsSyncLib.Windows.Forms.SendKeys.Send(System.Windows.Forms.Keys.F3);
        }
        /// <summary>
        /// Activates device's native voice control application to accept a voice command (verbal input) from the user.
        /// </summary>
        public static void VoiceDial()
        {
            SmsSyncLib.Windows.Forms.SendKeys.Send(System.Windows.Forms.Keys.F24);
        }
        /// <summary>
        /// Gets the adaptation kit update for Microsoft Windows Mobile.
        /// </summary>
        public static Version AdaptationKitUpdate
        {
            get
            {
                // A missing value reads as an empty string and gives 0.0.
                string version = Convert.ToString(Registry.GetValue("HKEY_LOCAL_MACHINE\\System\\Versions", "Aku", ""));
                if (string.IsNullOrEmpty(version))
                    return new Version(0, 0);

                // The first character is dropped before parsing, so the rest must parse as a
                // Version, such as "2.1". Otherwise this throws.
                return new Version(version.Substring(1));
            }
        }
		/// <summary>
		/// Indicates whether the device is using a high DPI display.
		/// </summary>
		public static bool IsHighDpi
		{
			get
			{
				return isHiDpi;
			}
		}
		/// <summary>
		/// Gets the device vendor information.
		/// </summary>
		public static string OemInfo
		{
			get
			{
				// Cached only after a successful call. A failure leaves it null, so the next read
				// tries again.
				if (oemInfo == null)
				{
					byte[] buffer = new byte[260];
					if (WindowsCE.Forms.NativeMethods.SystemParametersInfo(WindowsCE.Forms.NativeMethods.SPI.GETOEMINFO, buffer.Length, buffer, 0))
                    {
                        // 260 bytes decode as 130 UTF-16 characters, cut at the first NUL.
                        string info = System.Text.Encoding.Unicode.GetString(buffer, 0, 260);
                        int index = info.IndexOf('\x0000');
                        if (index > -1)
                            info = info.Substring(0, index);

                        oemInfo = info;
                    }
				}
				return oemInfo;
			}
		}
		/// <summary>
		/// Gets the version number of the Microsoft Windows Mobile Pocket PC operating system.
		/// </summary>
		public static Version PlatformVersion
		{
			get
			{
				if (platformVersion == null)
				{
					byte[] buffer = new byte[16];
					if (WindowsCE.Forms.NativeMethods.SystemParametersInfo(WindowsCE.Forms.NativeMethods.SPI.GETPLATFORMVERSION, buffer.Length, buffer, 0))
					{
						// The buffer holds the major and minor numbers as two 32-bit integers.
						int major = BitConverter.ToInt32(buffer, 0);
						int minor = BitConverter.ToInt32(buffer, 4);
						platformVersion = new Version(major, minor);
					}
					else
					{
                        // Fallback derived from the OS version: OS major 5 gives 4.0, and majors
                        // below 4 give 0.0. The result is cached the same way as a real answer.
                        if (Environment.OSVersion.Version.Major < 4)
                            platformVersion = new Version(0, 0);
                        else
                            platformVersion = new Version(Environment.OSVersion.Version.Major - 1, 0);
					}
				}
				return platformVersion;
			}
		}
		/// <summary>
		/// Gets an array of available profiles.
		/// </summary>
		public static string[] Profiles
		{
			get
			{
				if (profiles == null)
				{
					if (WindowsCE.Forms.SystemSettingsHelper.Platform == WindowsCE.Forms.WinCEPlatform.Smartphone)
					{
						// OpenSubKey returns null when the key is absent, and the next line then
						// throws.
						RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"ControlPanel\Profiles");
						profiles = rk.GetSubKeyNames();
						rk.Close();
					}
					else
						profiles = new string[] { "On", "Vibrate", "Off" };
				}
				return profiles;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether any active calls flow through the device speaker phone.
		/// </summary>
		public static bool SpeakerPhone
		{
			get
			{
				int speakerMode;
				// The call's return value is ignored. Any non-zero mode counts as speaker on.
				NativeMethods.GetSpeakerMode(out speakerMode);
				return (speakerMode != 0);
			}
			set
			{
				NativeMethods.SetSpeakerMode(value ? 1 : 0);
			}
		}
	}
}
