using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Main Pocket Outlook object
	//=========================================================================
	[ComImport]
	[Guid("203CF477-20BE-11d2-8F18-0000F87A4335")]
	internal interface IPOutlookApp {
		/// <summary>
		/// Dual, so the slots follow IDispatch's in the native order, which declaration order gives.
		/// The parameterless members still hold their slots, so the methods after them keep their
		/// positions. Reordering shifts every call after the change.
		/// </summary>
		void Logon(IntPtr hWnd);
		void Logoff();
		void get_Version([MarshalAs(UnmanagedType.BStr)] out String ppwszVersion);
		void GetDefaultFolder(FolderType olFolder, out IFolder ppIFolder);
		void CreateItem(ItemType olItem, out Object ppPOutlookItem);
		void GetItemFromOid(Int32 oid, out Object ppPOutlookItem);
		void get_HomeCity();
		void put_HomeCity();
		void get_VisitingCity();
		void put_VisitingCity();
		void get_CurrentCityIndex();
		void put_CurrentCityIndex();
		void ReceiveFromInfrared();
		void get_OutlookCompatible(out Boolean pfCompat);
		void GetTimeZoneFromIndex(Int32 cTimezone, out ITimeZone ppTz);
		void GetTimeZoneInformationFromIndex();
		void get_Application();
		void SysFreeString();
		void VariantTimeToSystemTime();
		void SystemTimeToVariantTime();
		/// <summary>
		/// PreserveSig returns the HRESULT instead of throwing, so check it before reading
		/// rgPropIDs. The names are an array of string pointers, one a property.
		/// </summary>
		[PreserveSig]
		Int32 GetIDsFromNames(Int32 cPropNames, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] String[] rgszPropNames, Int32 ulFlags, out Int32 rgPropIDs);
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
