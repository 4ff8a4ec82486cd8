/*
 * Declares the native appointment COM interface: getters and setters for the appointment's fields,
 * recurrence, recipients and ink body, plus save, send, delete and copy. Methods are matched to
 * the native interface by position, so declaration order is the contract. Failures raise
 * COMException, except Save, which returns its HRESULT. Strings cross as BSTR, flags as
 * VARIANT_BOOL, and times as OLE dates.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using SmsSyncLib.WindowsCE;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Appointments
	//=========================================================================
	[ComImport]
	[Guid("5B43F691-202C-11d2-8F18-0000F87A4335")]
	internal interface IAppointment {
		void ClearRecurrencePattern();
		void GetRecurrencePattern(out IRecurrencePattern ppRecPattern);
		/// <summary>
		/// VariantBool converts between the native -1/0 truth values and true/false in both
		/// directions.
		/// </summary>
		void get_IsRecurring([MarshalAs(UnmanagedType.VariantBool)] out Boolean pfIsRecurring);
		void get_Subject([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Location([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Categories([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		/// <summary>
		/// DateTime crosses as an OLE automation date, so get_Start, get_End, put_Start and put_End
		/// exchange times with no DateTime.Kind information.
		/// </summary>
		void get_Start(out DateTime pst);
		void get_Duration(out Int32 pnLen);
		void get_End(out DateTime pst);
		void get_AllDayEvent([MarshalAs(UnmanagedType.VariantBool)] out Boolean pfAllDay);
		void get_BusyStatus(out BusyStatus pnState);
		void get_Sensitivity(out Sensitivity plSensitivity);
		void get_Body([MarshalAs(UnmanagedType.BStr)] out String pwsz);
		void get_Recipients(out IRecipients pRecipients);
		void get_MeetingStatus(out MeetingStatus pnStatus);
		void get_ReminderSet([MarshalAs(UnmanagedType.VariantBool)] out Boolean pfReminderSet);
		void get_ReminderSoundFile([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_ReminderMinutesBeforeStart(out Int32 plMinutes);
		void get_ReminderOptions(out ReminderOptions pdwOptions);

		void put_Subject([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Location([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Categories([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Start(DateTime st);
		void put_Duration(Int32 nLen);
		void put_End(DateTime st);
		void put_AllDayEvent([MarshalAs(UnmanagedType.VariantBool)] Boolean fAllDay);
		void put_BusyStatus(BusyStatus nState);
		void put_Sensitivity(Sensitivity lSensitivity);
		void put_Body([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_ReminderSet([MarshalAs(UnmanagedType.VariantBool)] Boolean fReminderSet);
		void put_ReminderSoundFile([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_ReminderMinutesBeforeStart(Int32 lMinutes);
		void put_ReminderOptions(ReminderOptions dwOptions);

		//=====================================================================
		// Save returns its HRESULT as a 32-bit integer instead of throwing.
		//=====================================================================
		[MethodImplAttribute(MethodImplOptions.PreserveSig)]
		int Save();
		/// <summary>
		/// Unlike Save, these calls throw COMException when the native call fails.
		/// </summary>
		void Send();
		void Delete();
		void Cancel();
		void Copy(out IAppointment ppolCopy);
		void Display();

		/// <summary>
		/// The Oid read here is what IPOutlookApp.GetItemFromOid takes to fetch this appointment
		/// again.
		/// </summary>
		void get_Oid(out Int32 poid);

		void put_BodyInk(ref CEBLOB pcebl);
		void get_BodyInk(out CEBLOB pcebl);

		void get_Application(out IPOutlookApp polApp);
	}	// interface

	/// <summary>
	/// Values 0 to 3 are the native busy codes read and written by get_BusyStatus and
	/// put_BusyStatus.
	/// </summary>
	public enum BusyStatus {
		Free         = 0,
		Tentative    = 1,
		Busy         = 2,
		OutOfOffice  = 3
	}

	/// <summary>
	/// The view codes are sparse (97 to 121), so use Enum.IsDefined, not a range check, to tell
	/// whether a number is a known view.
	/// </summary>
	public enum CalendarView {
		Agenda       = 97,
		Day          = 100,
		Lunar        = 108,
		Month        = 109,
		Week         = 119,
		Year         = 121
	}

	/// <summary>
	/// Days combine bitwise: Monday through Friday is 0x02 | 0x04 | 0x08 | 0x10 | 0x20 = 0x3E,
	/// which is 62.
	/// </summary>
	[Flags]
	public enum DaysOfWeek {
		Sunday       = 0x0000001,
		Monday       = 0x0000002,
		Tuesday      = 0x0000004,
		Wednesday    = 0x0000008,
		Thursday     = 0x0000010,
		Friday       = 0x0000020,
		Saturday     = 0x0000040
	}

	/// <summary>
	/// Body, Categories, FolderCategories, DoNotSynchronize, Recent and SourceId share values with
	/// ContactProperty. The values are native identifiers, not indexes, so none of them may change.
	/// </summary>
	public enum AppointmentProperty {
		AllDayEvent  = 4456459,
		AttendeesCriticalChange = 5439552,
		Body         = 270467103,
		BodyInk      = 1966080,
		BusyStatus   = 4522003,
		Categories   = 270336031,
		Duration     = 272629779,
		End          = 272826432,
		FolderCategories = 270139423,
		GlobalObjectId = 4653121,
		DoNotSynchronize = 269484051,
		IsRecurring  = 2228235,
		Location     = 4259871,
		MeetingOrganizerName = 5308447,
		MeetingOwnerCriticalChange = 5374016,
		MeetingStatus = 5242899,
		RecurringDayOfMonth = 272171027,
		RecurringDayOfWeekMask = 272105491,
		RecurringDuration = 272302099,
		RecurringEndTime = 271843392,
		RecurringInstance = 272236563,
		RecurringInterval = 272039955,
		RecurringMonthOfYear = 272367635,
		RecurringNoEnd = 271908875,
		RecurringOccurrences = 271974419,
		RecurringPatternEndDate = 271712320,
		RecurringPatternStartDate = 271646784,
		RecurringStartTime = 271777856,
		RecurringTimeZone  = 4718657,
		RecurringType = 271581203,
		ReminderMinutesBeforeStart = 4587539,
		ReminderOptions = 2752531,
		ReminderSet  = 2621451,
		ReminderSoundFile = 2687007,
		Recent       = 270270475,
		Sensitivity  = 2162707,
		SourceId     = 1769491,
		Start        = 272760896,
		Subject      = 2097183
	}
}
