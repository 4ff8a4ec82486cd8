/*
 * Gives managed code a MAPI folder's property, table, message and subfolder operations through a
 * plain IUnknown-based vtable. Calls go by slot position: the runtime supplies IUnknown's three
 * slots first, then come the methods in the order written here. The list must therefore mirror the
 * native inheritance chain exactly, with no gaps or extra entries. Methods declared void throw on
 * a failing HRESULT. OpenProperty and CreateFolder instead return the HRESULT as an int for the
 * caller to test. Parameters typed nint are passed as bare pointer-sized values with no
 * marshaling, so the caller builds, keeps alive and frees any structure behind them.
 */
using System;
using System.Runtime.InteropServices;

using SmsSyncLib.Runtime.InteropServices.ComTypes;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// A message folder
	//=========================================================================
	[ComImport]
	[Guid("0002030C-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMAPIFolder {
		/// <summary>
		/// Flat: IMAPIProp's, then IMAPIContainer's, then IMAPIFolder's own methods in SDK order,
		/// up to DeleteFolder. Entry lists are ENTRYLIST buffers.
		/// </summary>
		void GetLastError(int hResult, int ulFlags, out IntPtr lppMAPIError);
		void SaveChanges(int ulFlags);
		/// <summary>
		/// The tag array is handed over as a pointer to its first element. The values come back as
		/// a count plus a native array pointer that the runtime does not free.
		/// </summary>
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
		void GetContentsTable(int ulFlags, out IMAPITable lppTable);
		void GetHierarchyTable(int ulFlags, out IMAPITable lppTable);
		/// <summary>
		/// The opened object arrives as a raw interface pointer, not a wrapper, so the caller
		/// converts it and releases it itself.
		/// </summary>
		void OpenEntry(int cbEntryID, [MarshalAs(UnmanagedType.LPArray)] byte[] lpEntryID, nint lpInterface, int ulFlags, out int lpulObjType, out IntPtr lppUnk);
		void SetSearchCriteria(nint lpRestriction, nint lpContainerList, int ulSearchFlags);
		void GetSearchCriteria(int ulFlags, out IntPtr lppRestriction, out IntPtr lppContainerList, out int lpulSearchState);
		void CreateMessage(nint lpInterface, int ulFlags, out IMessage lppMessage);
		/// <summary>
		/// The message list is a native ENTRYLIST buffer that the caller builds and keeps alive for
		/// the call.
		/// </summary>
		void CopyMessages(IntPtr lpMsgList, nint lpInterface, IMAPIFolder lpDestFolder, nint ulUIParam, nint lpProgress, int ulFlags);
		void DeleteMessages(IntPtr lpMsgList, nint ulUIParam, nint lpProgress, int ulFlags);
		[PreserveSig]
		int CreateFolder(int ulFolderType, [MarshalAs(UnmanagedType.LPWStr)] string lpszFolderName, [MarshalAs(UnmanagedType.LPWStr)] string lpszFolderComment, nint lpInterface, uint ulFlags, out IMAPIFolder lppFolder);
		void CopyFolder(int cbEntryID, [MarshalAs(UnmanagedType.LPArray)] byte[] lpEntryID, nint lpInterface, IMAPIFolder lpDestFolder, [MarshalAs(UnmanagedType.LPWStr)] string lpszNewFolderName, nint ulUIParam, nint lpProgress, int ulFlags);
		void DeleteFolder(int cbEntryID, [MarshalAs(UnmanagedType.LPArray)] byte[] lpEntryID, nint ulUIParam, nint lpProgress, int ulFlags);
	}	// interface
}	// ns
