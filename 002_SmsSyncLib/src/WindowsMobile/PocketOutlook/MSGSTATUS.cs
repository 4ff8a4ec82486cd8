using System;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// Bits of PR_MSG_STATUS that tell how much of a message has been downloaded and which body
	/// properties it has (cemapi.h MSGSTATUS_ values).
	/// </summary>
	[Flags]
	internal enum MSGSTATUS {
		HEADERONLY       = 0x00010000,
		PARTIAL          = 0x00020000,
		HAS_PR_BODY_HTML = 0x40000000
	}
}	// ns
