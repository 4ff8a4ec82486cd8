using System;
using System.Runtime.InteropServices;

using SmsSyncLib.Runtime.InteropServices.ComTypes;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Property access of every MAPI object (stores, folders, messages,
	// attachments)
	//=========================================================================
	[ComImport]
	[Guid("00020303-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMAPIProp {
		/// <summary>
		/// SDK order. Tag arrays are {count, tags...}; values are SPropValue arrays that the caller
		/// frees with MAPIFreeBuffer. OpenProperty returns its HRESULT so a missing property just
		/// gives no stream.
		/// </summary>
		void GetLastError(int hResult, int ulFlags, out IntPtr lppMAPIError);
		void SaveChanges(int ulFlags);
		void GetProps([MarshalAs(UnmanagedType.LPArray)] int[] lpPropTagArray, uint ulFlags, out uint lpcValues, out IntPtr lppPropArray);
		void GetPropList(int ulFlags, out IntPtr lppPropTagArray);
		[PreserveSig]
		int OpenProperty(int ulPropTag, nint lpiid, int ulInterfaceOptions, int ulFlags, out IStream lppUnk);
		void SetProps(int cValues, IntPtr lpPropArray, nint lppProblems);
		void DeleteProps([MarshalAs(UnmanagedType.LPArray)] int[] lpPropTagArray, nint lppProblems);
		void CopyTo(int ciidExclude, nint rgiidExclude, nint lpExcludeProps, nint ulUIParam, nint lpProgress, nint lpInterface, nint lpDestObj, int ulFlags, nint lppProblems);
		void CopyProps(nint lpIncludeProps, nint ulUIParam, nint lpProgress, nint lpInterface, nint lpDestObj, int ulFlags, nint lppProblems);
		void GetNamesFromIDs(ref IntPtr lppPropTags, nint lpPropSetGuid, int ulFlags, out int lpcPropNames, out IntPtr lpppPropNames);
		void GetIDsFromNames(int cPropNames, nint lppPropNames, int ulFlags, out IntPtr lppPropTags);
	}	// interface
}	// ns
