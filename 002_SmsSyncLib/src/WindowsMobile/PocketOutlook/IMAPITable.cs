using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Rows of a contents, hierarchy, recipient, attachment or stores table
	//=========================================================================
	[ComImport]
	[Guid("00020301-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMAPITable {
		/// <summary>
		/// SDK order up to QueryRows. A BOOKMARK is pointer-sized; rows come back as an SRowSet
		/// whose row values and the set itself are freed with MAPIFreeBuffer.
		/// </summary>
		void GetLastError(int hResult, int ulFlags, out IntPtr lppMAPIError);
		void Advise(int ulEventMask, nint lpAdviseSink, out int lpulConnection);
		void Unadvise(int ulConnection);
		void GetStatus(out int lpulTableStatus, out int lpulTableType);
		void SetColumns([MarshalAs(UnmanagedType.LPArray)] int[] lpPropTagArray, int ulFlags);
		void QueryColumns(int ulFlags, out IntPtr lpPropTagArray);
		void GetRowCount(int ulFlags, out int lpulCount);
		void SeekRow(nint bkOrigin, int lRowCount, nint lplRowsSought);
		void SeekRowApprox(int ulNumerator, int ulDenominator);
		void QueryPosition(out int lpulRow, out int lpulNumerator, out int lpulDenominator);
		void FindRow(nint lpRestriction, nint bkOrigin, int ulFlags);
		void Restrict(nint lpRestriction, int ulFlags);
		void CreateBookmark(out nint lpbkPosition);
		void FreeBookmark(nint bkPosition);
		void SortTable(nint lpSortCriteria, int ulFlags);
		void QuerySortOrder(out IntPtr lppSortCriteria);
		void QueryRows(int lRowCount, int ulFlags, out IntPtr lppRows);
	}	// interface
}	// ns
