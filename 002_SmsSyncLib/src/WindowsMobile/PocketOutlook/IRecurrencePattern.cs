using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Recurrence of appointments and tasks
	//=========================================================================
	[ComImport]
	[Guid("38F47300-270F-11d2-8F18-0000F87A4335")]
	internal interface IRecurrencePattern {
		/// <summary>
		/// Dual like IAppointment: the slots follow IDispatch's in pimstore.h order. The pattern
		/// dates keep the names the callers use (PatternStartDateTime for PatternStartDate).
		/// </summary>
		void get_RecurrenceType(out RecurrenceType plRecType);
		void get_PatternStartDateTime(out DateTime pst);
		void get_StartTime(out DateTime pst);
		void get_EndTime(out DateTime pst);
		void get_PatternEndDateTime(out DateTime pst);
		void get_NoEndDateTime([MarshalAs(UnmanagedType.VariantBool)] out Boolean pfNoEndDate);
		void get_Occurrences(out Int32 plOccurrences);
		void get_Interval(out Int32 plInterval);
		void get_DayOfWeekMask(out DaysOfWeek plMask);
		void get_DayOfMonth(out Int32 plDay);
		void get_Instance(out WeekOfMonth plInstance);
		void get_Duration(out Int32 plDuration);
		void get_MonthOfYear(out Month plMask);

		void put_RecurrenceType(RecurrenceType lRecType);
		void put_PatternStartDateTime(DateTime st);
		void put_StartTime(DateTime st);
		void put_EndTime(DateTime st);
		void put_PatternEndDateTime(DateTime st);
		void put_NoEndDateTime([MarshalAs(UnmanagedType.VariantBool)] Boolean fNoEndDate);
		void put_Occurrences(Int32 lOccurrences);
		void put_Interval(Int32 lInterval);
		void put_DayOfWeekMask(DaysOfWeek lMask);
		void put_DayOfMonth(Int32 lDay);
		void put_Instance(WeekOfMonth lInstance);
		void put_Duration(Int32 lDuration);
		void put_MonthOfYear(Month lMask);
	}	// interface

	/// <summary>
	/// How often an item recurs. 4 is not used by the store.
	/// </summary>
	public enum RecurrenceType {
		NoRecurrence = -1,
		Daily        = 0,
		Weekly       = 1,
		Monthly      = 2,
		MonthByNumber = 3,
		Yearly       = 5,
		YearByNumber = 6
	}

	/// <summary>
	/// The week of the month of a ByNumber pattern; Last is the last one whatever its number.
	/// </summary>
	public enum WeekOfMonth {
		First        = 1,
		Second       = 2,
		Third        = 3,
		Fourth       = 4,
		Last         = 5
	}

	/// <summary>
	/// The month of a Yearly or YearByNumber pattern, counted from 1.
	/// </summary>
	public enum Month {
		January      = 1,
		February     = 2,
		March        = 3,
		April        = 4,
		May          = 5,
		June         = 6,
		July         = 7,
		August       = 8,
		September    = 9,
		October      = 10,
		November     = 11,
		December     = 12
	}
}	// ns
