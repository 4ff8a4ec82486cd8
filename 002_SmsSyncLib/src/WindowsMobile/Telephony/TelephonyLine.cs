using System;

namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// A TAPI line device, read through the TelephonyLineCollection that found it.
	/// </summary>
	public class TelephonyLine
	{
		IntPtr lineApp;
		int deviceId;

		internal TelephonyLine(IntPtr lineApp, int deviceId)
		{
			this.lineApp = lineApp;
			this.deviceId = deviceId;
		}

		/// <summary>
		/// Gets the line's first address: for the cellular line, the phone's own number.
		/// </summary>
		public string Address
		{
			get
			{
				byte[] caps = TelephonyLineCollection.GetStructure(lineApp, deviceId, true);
				// LINEADDRESSCAPS: dwAddressSize at 16, dwAddressOffset at 20.
				return TelephonyLineCollection.GetString(caps, 16);
			}
		}
	}
}
