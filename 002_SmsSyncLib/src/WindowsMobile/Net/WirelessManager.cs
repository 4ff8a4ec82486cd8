using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.Net
{
	/// <summary>
	/// Lists and switches the device's radios through the radio device functions of ossvcs.dll.
	/// </summary>
	public class WirelessManager
	{
		/// <summary>
		/// Returns a list of RDD nodes linked by pNext, released with FreeDeviceList.
		/// </summary>
		[DllImport("ossvcs.dll", CharSet = CharSet.Unicode)]
		private static extern int GetWirelessDevices(out IntPtr pDevices, int dwFlags);

		[DllImport("ossvcs.dll", CharSet = CharSet.Unicode)]
		private static extern int ChangeRadioState(IntPtr pDev, WirelessState dwState, SAVEACTION sa);

		[DllImport("ossvcs.dll", CharSet = CharSet.Unicode)]
		private static extern int FreeDeviceList(IntPtr pRoot);

		private const int E_FAIL = unchecked((int)0x80004005);

		/// <summary>
		/// Gets the device's wireless devices with their names and radio states as they are now.
		/// </summary>
		public WirelessDevice[] Devices
		{
			get
			{
				IntPtr list;
				Marshal.ThrowExceptionForHR(GetWirelessDevices(out list, 0));
				ArrayList devices = new ArrayList();
				try
				{
					for (IntPtr node = list; node != IntPtr.Zero; )
					{
						RDD device = (RDD)Marshal.PtrToStructure(node, typeof(RDD));
						devices.Add(new WirelessDevice(this, device));
						node = device.pNext;
					}
				}
				finally
				{
					FreeDeviceList(list);
				}
				return (WirelessDevice[])devices.ToArray(typeof(WirelessDevice));
			}
		}

		/// <summary>
		/// Sets the radio of the first device of the given type; 0 on success, else an HRESULT.
		/// </summary>
		internal int SetWirelessState(WirelessDeviceType type, WirelessState state)
		{
			IntPtr list;
			int result = GetWirelessDevices(out list, 0);
			if (result != 0)
				return result;
			try
			{
				for (IntPtr node = list; node != IntPtr.Zero; )
				{
					RDD device = (RDD)Marshal.PtrToStructure(node, typeof(RDD));
					if (device.DeviceType == type)
						return ChangeRadioState(node, state, SAVEACTION.RADIODEVICES_PRE_SAVE);
					node = device.pNext;
				}
				return E_FAIL;
			}
			finally
			{
				FreeDeviceList(list);
			}
		}
	}
}
