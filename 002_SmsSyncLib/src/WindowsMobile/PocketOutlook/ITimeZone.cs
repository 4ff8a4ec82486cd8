using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Time zones
	//=========================================================================
	[ComImport]
	[Guid("78B27290-5256-11d2-8F1B-0000F87A4335")]
	internal interface ITimeZone {
		/// <summary>
		/// Dual like IAppointment: the slots follow IDispatch's in pimstore.h order. Biases are
		/// in minutes.
		/// </summary>
		void get_Bias(out Int32 plBias);
		void get_SupportsDST([MarshalAs(UnmanagedType.VariantBool)] out Boolean pfSupportsDST);
		void get_IsStandardAbsoluteDate([MarshalAs(UnmanagedType.VariantBool)] out Boolean pfAbsolute);
		void get_IsDaylightAbsoluteDate([MarshalAs(UnmanagedType.VariantBool)] out Boolean pfAbsolute);
		void get_StandardBias(out Int32 plBias);
		void get_StandardName([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_StandardDate(out DateTime pDate);
		void get_StandardDayOfWeekMask(out Int32 plMask);
		void get_StandardInstance(out Int32 plInstance);
		void get_StandardMonthOfYear(out Int32 plMonth);
		void get_DaylightBias(out Int32 plBias);
		void get_DaylightName([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_DaylightDate(out DateTime pDate);
		void get_DaylightDayOfWeekMask(out Int32 plMask);
		void get_DaylightInstance(out Int32 plInstance);
		void get_DaylightMonthOfYear(out Int32 plMonth);
		void get_Application(out IPOutlookApp polApp);
	}	// interface
}	// ns
