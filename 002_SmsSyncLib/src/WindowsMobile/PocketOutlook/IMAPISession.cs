using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// The messaging session MAPILogonEx opens
	//=========================================================================
	[ComImport]
	[Guid("00020300-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMAPISession {
		/// <summary>
		/// SDK order up to OpenEntry, which finds a folder or message by entry id in any store.
		/// </summary>
		void GetLastError(int hResult, int ulFlags, out IntPtr lppMAPIError);
		void GetMsgStoresTable(int ulFlags, out IMAPITable lppTable);
		void OpenMsgStore(nint ulUIParam, int cbEntryID, [MarshalAs(UnmanagedType.LPArray)] byte[] lpEntryID, nint lpInterface, int ulFlags, out IMsgStore lppMDB);
		void OpenAddressBook(nint ulUIParam, nint lpInterface, int ulFlags, out IntPtr lppAdrBook);
		void OpenProfileSection(nint lpUID, nint lpInterface, int ulFlags, out IntPtr lppProfSect);
		void GetStatusTable(int ulFlags, out IMAPITable lppTable);
		void OpenEntry(int cbEntryID, [MarshalAs(UnmanagedType.LPArray)] byte[] lpEntryID, nint lpInterface, int ulFlags, out int lpulObjType, out IntPtr lppUnk);
	}	// interface
}	// ns
