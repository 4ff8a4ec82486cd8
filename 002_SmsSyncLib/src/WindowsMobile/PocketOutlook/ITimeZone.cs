using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Time zones
	//=========================================================================
	[ComImport]
	[Guid("78B27290-5256-11d2-8F1B-0000F87A4335")]
	internal interface ITimeZone {
		// Dual like IAppointment. No member is called: the interface only types what
		// GetTimeZoneFromIndex hands out.
	}	// interface
}	// ns
