using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.Net
{
	/// <summary>
	/// Contains information about an interface that works over a wireless network.
	/// </summary>
	public class WirelessDevice : IDisposable
	{
		private string deviceName;
		private string displayName;
		private WirelessManager parent;
		private WirelessState state;
		private WirelessDeviceType type;

		/// <summary>
		/// Names and state are copied once. RadioState changes afterwards only through this
		/// object's setter.
		/// </summary>
		internal WirelessDevice(WirelessManager parent, RDD info)
		{
			this.parent = parent;
			type = info.DeviceType;
			if (info.pszDeviceName != IntPtr.Zero)
            {
                deviceName = Marshal.PtrToStringUni(info.pszDeviceName);
                // Everything from the first NUL character onward is dropped. The same is done for
                // the display name.
                int index = deviceName.IndexOf('\x0000');
                if (index > -1)
                    deviceName = deviceName.Substring(0, index);

            }
			else
				deviceName = string.Empty;
			if (info.pszDisplayName != IntPtr.Zero)
            {
                displayName = Marshal.PtrToStringUni(info.pszDisplayName);
                int index = displayName.IndexOf('\x0000');
                if (index > -1)
                    displayName = displayName.Substring(0, index);
            }
			else
				displayName = string.Empty;
			state = info.dwState;
		}

		/// <summary>
		/// Releases resources used by this instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// Only the parent link is dropped. Setting RadioState after this throws
			// NullReferenceException.
			parent = null;
		}

		/// <summary>
		/// Releases resources used by this instance.
		/// </summary>
		~WirelessDevice()
		{
			Dispose(false);
		}

		/// <summary>
		/// Gets the device name.
		/// </summary>
		public string DeviceName
		{
			get
			{
				return deviceName;
			}
		}
		/// <summary>
		/// Gets the type of device.
		/// </summary>
		public WirelessDeviceType DeviceType
		{
			get
			{
				return type;
			}
		}
		/// <summary>
		/// Gets the display name.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return displayName;
			}
		}
		/// <summary>
		/// Gets or sets the state of device's radio.
		/// </summary>
		public WirelessState RadioState
		{
			get
			{
				return state;
			}
			set
			{
				// The cached state is updated only when SetWirelessState returns 0. Other results
				// leave it unchanged and are not reported.
				if (parent.SetWirelessState(type, value) == 0)
					state = value;
			}
		}
	}
}
