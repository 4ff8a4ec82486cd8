/*
 * Exposes a stored MAPI message to managed code: its properties, its attachments and recipients,
 * and submitting it. The ten slots after IUnknown repeat IMAPIProp's exactly as in the folder and
 * store interfaces, so a change to that shared prefix has to be made in all three. OpenProperty
 * alone keeps its HRESULT as the return value; the void methods throw instead.
 */
using System;
using System.Runtime.InteropServices;

using SmsSyncLib.Runtime.InteropServices.ComTypes;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// A stored message
	//=========================================================================
	[ComImport]
	[Guid("00020307-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMessage {
		/// <summary>
		/// Flat: IMAPIProp's methods first, then IMessage's own, in SDK order. Attachments are
		/// handed out as IMAPIProp, which is all of IAttach.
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
		void GetAttachmentTable(int ulFlags, out IMAPITable lppTable);
		/// <summary>
		/// OpenAttach takes the interface id as an IntPtr while CreateAttach takes an nint. Both
		/// are pointer-sized, so the vtable is the same either way.
		/// </summary>
		void OpenAttach(int ulAttachmentNum, IntPtr lpInterface, int ulFlags, out IMAPIProp lppAttach);
		void CreateAttach(nint lpInterface, int ulFlags, out int lpulAttachmentNum, out IMAPIProp lppAttach);
		void DeleteAttach(int ulAttachmentNum, nint ulUIParam, nint lpProgress, int ulFlags);
		void GetRecipientTable(int ulFlags, out IMAPITable lppTable);
		/// <summary>
		/// lpMods points at a native recipient list that the caller assembles and keeps alive for
		/// the call.
		/// </summary>
		void ModifyRecipients(int ulFlags, IntPtr lpMods);
		/// <summary>
		/// SubmitMessage is the last slot declared, so nothing after it can be called through this
		/// interface.
		/// </summary>
		void SubmitMessage(int ulFlags);
	}	// interface
}	// ns
