using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.Net
{
	/// <summary>
	/// Switches the device's radios through the radio device functions of ossvcs.dll.
	/// </summary>
	internal class WirelessManager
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
