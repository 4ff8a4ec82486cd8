using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// The device's TAPI lines, open from construction until Dispose.
	/// </summary>
	public class TelephonyLineCollection : IDisposable
	{
		internal const int ApiVersion = 0x00020000;

		IntPtr lineApp;
		int deviceCount;

		/// <summary>
		/// Initializes TAPI for this application and learns how many line devices there are.
		/// </summary>
		public TelephonyLineCollection()
		{
			int version = ApiVersion;
			int res = NativeMethods.lineInitializeEx(out lineApp, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, out deviceCount, ref version, new NativeMethods.LINEINITIALIZEEXPARAMS(IntPtr.Zero));
			if (res != 0)
				throw new ExternalException("Error initializing TAPI", res);
		}

		/// <summary>
		/// Gets the line whose device name is "Cellular Line", or null when the device has none.
		/// </summary>
		public TelephonyLine CellularLine
		{
			get
			{
				for (int id = 0; id < deviceCount; id++)
				{
					byte[] caps = GetStructure(lineApp, id, false);
					// LINEDEVCAPS: dwLineNameSize at 32, dwLineNameOffset at 36.
					if (GetString(caps, 32) == "Cellular Line")
						return new TelephonyLine(lineApp, id);
				}
				return null;
			}
		}

		/// <summary>
		/// Reads the line's address caps (address 0) or its device caps, variable-length structures,
		/// growing the buffer until dwNeededSize (at 4) fits in dwTotalSize (at 0).
		/// </summary>
		internal static byte[] GetStructure(IntPtr lineApp, int deviceId, bool addressCaps)
		{
			byte[] buffer = new byte[1024];
			while (true)
			{
				BitConverter.GetBytes(buffer.Length).CopyTo(buffer, 0);
				int res;
				if (addressCaps)
					res = NativeMethods.lineGetAddressCaps(lineApp, deviceId, 0, ApiVersion, 0, buffer);
				else
					res = NativeMethods.lineGetDevCaps(lineApp, deviceId, ApiVersion, 0, buffer);
				if (res != 0)
					throw new ExternalException("TAPI call failed", res);
				int needed = BitConverter.ToInt32(buffer, 4);
				if (needed <= buffer.Length)
					return buffer;
				buffer = new byte[needed];
			}
		}

		/// <summary>
		/// Reads the UTF-16 string whose byte size and offset are at sizeField and sizeField + 4.
		/// </summary>
		internal static string GetString(byte[] structure, int sizeField)
		{
			int size = BitConverter.ToInt32(structure, sizeField);
			int offset = BitConverter.ToInt32(structure, sizeField + 4);
			return Encoding.Unicode.GetString(structure, offset, size).TrimEnd('\0');
		}

		/// <summary>
		/// Shuts TAPI down for this application; the lines it gave out can no longer be read.
		/// </summary>
		public void Dispose()
		{
			if (lineApp != IntPtr.Zero)
			{
				NativeMethods.lineShutdown(lineApp);
				lineApp = IntPtr.Zero;
			}
		}
	}
}
