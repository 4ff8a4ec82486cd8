using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Folders
	//=========================================================================
	[ComImport]
	[Guid("05058F20-20BE-11d2-8F18-0000F87A4335")]
	internal interface IFolder {
		/// <summary>
		/// Dual like IAppointment: the slots follow IDispatch's in pimstore.h order. Items travel
		/// as IDispatch pointers, so they are marshaled as IDispatch, not as VARIANTs.
		/// </summary>
		void get_Items(out IPOutlookItemCollection ppolItems);
		void get_DefaultItemType(out ItemType polItem);
		void get_Application(out IPOutlookApp polApp);
		void AddItemToInfraredFolder(ItemType olItem, [MarshalAs(UnmanagedType.IDispatch)] Object polItem);
		void SendToInfrared();
		void ReceiveFromInfrared(out IPOutlookItemCollection ppItems);
	}	// interface

	/// <summary>
	/// Which item changes a folder reports to the store's message window.
	/// </summary>
	[Flags]
	public enum PimFolderNotification {
		Remote       = 1,	// Changes made by other processes
		Local        = 2,	// Changes made by this process
		All          = 3
	}
}	// ns
