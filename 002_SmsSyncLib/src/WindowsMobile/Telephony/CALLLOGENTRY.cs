using System;
using System.Runtime.InteropServices;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// One call-log record as PhoneGetCallLogEntry fills it (phone.h). FILETIME is two 4-byte
	/// halves, so on 64-bit the first string pointer falls at offset 32 and the struct is 64 bytes.
	/// The strings are allocated by the call log and released with LocalFree by the reader.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct CALLLOGENTRY
	{
		public int cbSize;
		public FILETIME ftStartTime;
		public FILETIME ftEndTime;
		public int iom;
		/// <summary>
		/// Bit fields fOutgoing (bit 0), fConnected (bit 1), fEnded (bit 2) and fRoam (bit 3).
		/// </summary>
		public int flags;
		public int cidt;
		public IntPtr pszNumber;
		public IntPtr pszName;
		public IntPtr pszNameType;
		public IntPtr pszNote;
	}
}
