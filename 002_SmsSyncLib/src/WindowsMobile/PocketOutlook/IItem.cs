using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Generic item and folder access (Windows Mobile 5.0 and later)
	//=========================================================================
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("FB8998D0-38F0-4d12-AC56-4EC8FCE9F3D5")]
	internal interface IItem {
		/// <summary>
		/// IUnknown-based, so the slots follow IUnknown directly. GetProps returns one block of
		/// CEPROPVALs allocated on hHeap (CEDB_ALLOWREALLOC in ulFlags) that the caller frees.
		/// </summary>
		void GetProps([MarshalAs(UnmanagedType.LPArray)] Int32[] rgPropID, UInt32 ulFlags, UInt16 cProps, ref IntPtr prgVals, ref Int32 pcbBuffer, IntPtr hHeap);
		void SetProps(UInt32 ulFlags, UInt16 cProps, IntPtr rgVals);
		void Save();
		void Delete();
		void Display(IntPtr hwndParent);
		void Edit(IntPtr hwndParent);
		void Copy(out IItem ppolCopy);
		void get_Oid(out Int32 poid);
		void OpenProperty(Int32 propID, UInt32 dwMode, out SmsSyncLib.Runtime.InteropServices.ComTypes.IStream ppStream);
		void get_DefaultItemType(out ItemType polItem);
		void get_Application(out IPOutlookApp polApp);
		void get_Parent(out IFolder ppIFolder);
		void AddCategory([MarshalAs(UnmanagedType.LPWStr)] String pszwCategory);
		void RemoveCategory([MarshalAs(UnmanagedType.LPWStr)] String pszwCategory);
	}	// interface

	/// <summary>
	/// The kinds of item CreateItem makes, with the values of pimstore.h.
	/// </summary>
	public enum ItemType {
		Appointment  = 1,
		Contact      = 2,
		Task         = 3
	}
}	// ns
