/*
 * Gives managed code an account's MAPI message store: its properties, change notifications,
 * entry-id comparison, and opening folders or messages by entry id. After IUnknown come
 * IMAPIProp's slots, then the store's own methods in native order, stopping at OpenEntry. Nothing
 * may be inserted before or between them.
 */
using System;
using System.Runtime.InteropServices;

using SmsSyncLib.Runtime.InteropServices.ComTypes;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// A message store (one per account)
	//=========================================================================
	[ComImport]
	[Guid("00020306-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMsgStore {
		/// <summary>
		/// Flat: IMAPIProp's methods, then IMsgStore's own in SDK order up to OpenEntry.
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
		/// <summary>
		/// Advise returns a connection number in lpulConnection, and that same number is what
		/// Unadvise needs to stop the notifications.
		/// </summary>
		void Advise(int cbEntryID, [MarshalAs(UnmanagedType.LPArray)] byte[] lpEntryID, int ulEventMask, nint lpAdviseSink, out int lpulConnection);
		void Unadvise(int ulConnection);
		/// <summary>
		/// Each entry id is passed as a byte array with its length given separately, so each count
		/// must match its array's length.
		/// </summary>
		void CompareEntryIDs(int cbEntryID1, [MarshalAs(UnmanagedType.LPArray)] byte[] lpEntryID1, int cbEntryID2, [MarshalAs(UnmanagedType.LPArray)] byte[] lpEntryID2, int ulFlags, out int lpulResult);
		/// <summary>
		/// As with the folder's OpenEntry, the object comes back as a raw pointer, and lpulObjType
		/// tells what kind it is.
		/// </summary>
		void OpenEntry(int cbEntryID, [MarshalAs(UnmanagedType.LPArray)] byte[] lpEntryID, nint lpInterface, int ulFlags, out int lpulObjType, out IntPtr lppUnk);
	}	// interface
}	// ns
