using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// The call request that PhoneMakeCall takes (phone.h). Set cbSize to Marshal.SizeOf of this
	/// struct; dwFlags is PMCF_DEFAULT (1) or PMCF_PROMPTBEFORECALLING (2).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	internal struct PHONEMAKECALLINFO
	{
		public int cbSize;
		public int dwFlags;
		public string pszDestAddress;
		public string pszAppName;
		public string pszCalledParty;
		public string pszComment;
	}
}
