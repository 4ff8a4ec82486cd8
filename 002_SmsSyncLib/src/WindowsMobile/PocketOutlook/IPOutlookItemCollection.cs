using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Item collections
	//=========================================================================
	[ComImport]
	[Guid("F06748C0-21A5-11d2-8F18-0000F87A4335")]
	internal interface IPOutlookItemCollection {
		/// <summary>
		/// Dual like IAppointment: the slots follow IDispatch's in pimstore.h order. Item counts
		/// from 1; items come back as IDispatch pointers.
		/// </summary>
		void Add([MarshalAs(UnmanagedType.IDispatch)] out Object ppolItem);
		void get_Count(out Int32 pnCount);
		void Find([MarshalAs(UnmanagedType.BStr)] String pwszRestriction, [MarshalAs(UnmanagedType.IDispatch)] out Object ppItem);
		void FindNext([MarshalAs(UnmanagedType.IDispatch)] out Object ppItem);
		void Item(Int32 iIndex, [MarshalAs(UnmanagedType.IDispatch)] out Object ppolItem);
		void Remove(Int32 iIndex);
	}	// interface
}	// ns
