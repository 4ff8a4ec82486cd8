using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Meeting attendee
	//=========================================================================
	[ComImport]
	[Guid("7E136BE0-5240-11d2-8F1B-0000F87A4335")]
	internal interface IRecipient {
		/// <summary>
		/// Dual like IAppointment. Declared flat through IPOlRecipient (Resolve) and IRecipient2
		/// (type and status, Windows Mobile 6), whose objects answer this IID too; callers use
		/// those last four slots only on OS 5.2 or later.
		/// </summary>
		void put_Address([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void get_Address([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Name([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Application(out IPOutlookApp polApp);
		void Resolve([MarshalAs(UnmanagedType.VariantBool)] Boolean fShowDialog, [MarshalAs(UnmanagedType.VariantBool)] out Boolean pfResolved);
		void put_Type(RecipientType rtType);
		void put_Status(RecipientStatus rsStatus);
		void get_Type(out RecipientType prtType);
		void get_Status(out RecipientStatus prsStatus);
	}	// interface
}	// ns
