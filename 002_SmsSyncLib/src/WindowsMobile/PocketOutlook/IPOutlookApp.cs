using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Main Pocket Outlook object
	//=========================================================================
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("203CF477-20BE-11d2-8F18-0000F87A4335")]
	internal interface IPOutlookApp {
		/// <summary>
		/// IUnknown-based, so the slots follow IUnknown directly in declaration order. The
		/// parameterless city members still hold their slots, so the methods after them keep their
		/// positions. Reordering shifts every call after the change.
		/// </summary>
		void CreateItem(ItemType olItem, out Object ppPOutlookItem);
		void get_CurrentCityIndex();
		void get_HomeCity();
		void get_OutlookCompatible(out Boolean pfCompat);
		void get_Version([MarshalAs(UnmanagedType.BStr)] out String ppwszVersion);
		void get_VisitingCity();
		void GetDefaultFolder(FolderType olFolder, out IFolder ppIFolder);
		/// <summary>
		/// PreserveSig returns the HRESULT instead of throwing, so check it before reading
		/// rgPropIDs.
		/// </summary>
		[PreserveSig]
		Int32 GetIDsFromNames(Int32 cPropNames, [MarshalAs(UnmanagedType.LPWStr)] String rgszPropNames, Int32 ulFlags, out Int32 rgPropIDs);
		void GetItemFromOid(Int32 oid, out Object ppPOutlookItem);
		void GetTimeZoneFromIndex(Int32 cTimezone, out ITimeZone ppTz);
		void Logoff();
		void Logon(IntPtr hWnd);
		void put_CurrentCityIndex();
		void put_HomeCity();
		void put_VisitingCity();
		void ReceiveFromInfrared();
	}	// interface

	/// <summary>
	/// Backed by short, so values above 32767 will not fit.
	/// </summary>
	internal enum FolderType : short {
		Calendar     = 9,
		Contact      = 10,
		Task         = 13,
		Infrared     = 102
	}
}	// ns
