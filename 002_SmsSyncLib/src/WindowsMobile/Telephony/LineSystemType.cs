using System;

namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// The cellular systems a line is using (LINESYSTEMTYPE_* in extapi.h); several may be set.
	/// </summary>
	[Flags]
	public enum LineSystemType
	{
		/// <summary>No system.</summary>
		None = 0x0000,
		/// <summary>IS-95A.</summary>
		IS95A = 0x0001,
		/// <summary>IS-95B.</summary>
		IS95B = 0x0002,
		/// <summary>1xRTT packet.</summary>
		OneXRttPacket = 0x0004,
		/// <summary>GSM.</summary>
		Gsm = 0x0008,
		/// <summary>GPRS.</summary>
		Gprs = 0x0010,
		/// <summary>EDGE.</summary>
		Edge = 0x0020,
		/// <summary>1xEV-DO packet.</summary>
		OneXEvdoPacket = 0x0040,
		/// <summary>1xEV-DV packet.</summary>
		OneXEvdvPacket = 0x0080,
		/// <summary>UMTS.</summary>
		Umts = 0x0100,
		/// <summary>HSDPA.</summary>
		Hsdpa = 0x0200,
	}
}
