using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Meeting attendees
	//=========================================================================
	[ComImport]
	[Guid("76065AE0-2347-11d2-8F18-0000F87A4335")]
	internal interface IRecipients {
		/// <summary>
		/// Dual like IAppointment: the slots follow IDispatch's in pimstore.h order. Item counts
		/// from 1.
		/// </summary>
		void Add([MarshalAs(UnmanagedType.BStr)] String pwszName, out IRecipient pRecip);
		void Item(Int32 iIndex, out IRecipient pRecip);
		void Remove(Int32 iIndex);
		void get_Count(out Int32 pnCount);
	}	// interface
}	// ns
