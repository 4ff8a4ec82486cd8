/*
 * Declares the COM view of a Pocket Outlook task, together with the tags used to reach task-only
 * properties. Like the contact interface it is dual, so IDispatch's slots precede the first method
 * here. Each method's place in the list fixes which native function it calls. Booleans travel as
 * VARIANT_BOOL and dates as DATE values.
 */
using System;
using System.Runtime.InteropServices;
using SmsSyncLib.WindowsCE;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	//=========================================================================
	// Tasks
	//=========================================================================
	[ComImport]
	[Guid("37C78CE0-202C-11d2-8F18-0000F87A4335")]
	internal interface ITask {
		/// <summary>
		/// Dual like IAppointment: the slots follow IDispatch's in pimstore.h order.
		/// </summary>
		void ClearRecurrencePattern();
		/// <summary>
		/// The recurrence pattern comes back as its own COM object. In this interface the
		/// recurrence methods come before the getters, which the contact interface does not have.
		/// </summary>
		void GetRecurrencePattern(out IRecurrencePattern ppRecPattern);
		void get_IsRecurring([MarshalAs(UnmanagedType.VariantBool)] out Boolean pfIsRecurring);
		void get_Subject([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_Categories([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_StartDate(out DateTime pst);
		void get_DueDate(out DateTime pst);
		void get_DateCompleted(out DateTime pst);
		/// <summary>
		/// Importance, Sensitivity and ReminderOptions are marshaled as their underlying integers,
		/// so their enum members must carry the native numbers.
		/// </summary>
		void get_Importance(out Importance pdwPriority);
		void get_Complete([MarshalAs(UnmanagedType.VariantBool)] out Boolean pfCompleted);
		void get_Sensitivity(out Sensitivity plSensitivity);
		void get_TeamTask([MarshalAs(UnmanagedType.VariantBool)] out Boolean pfTeamTask);
		void get_Body([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_ReminderSet([MarshalAs(UnmanagedType.VariantBool)] out Boolean pfReminderSet);
		void get_ReminderSoundFile([MarshalAs(UnmanagedType.BStr)] out String ppwsz);
		void get_ReminderTime(out DateTime pst);
		void get_ReminderOptions(out ReminderOptions pdwOptions);

		/// <summary>
		/// The setter run has no IsRecurring or DateCompleted, which are get-only. It is therefore
		/// shorter than the getter run and does not pair with it line for line.
		/// </summary>
		void put_Subject([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_Categories([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_StartDate(DateTime st);
		void put_DueDate(DateTime st);
		void put_Importance(Importance dwPriority);
		void put_Complete([MarshalAs(UnmanagedType.VariantBool)] Boolean fCompleted);
		void put_Sensitivity(Sensitivity lSensitivity);
		void put_TeamTask([MarshalAs(UnmanagedType.VariantBool)] Boolean fTeamTask);
		void put_Body([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_ReminderSet([MarshalAs(UnmanagedType.VariantBool)] Boolean fReminderSet);
		void put_ReminderSoundFile([MarshalAs(UnmanagedType.BStr)] String pwsz);
		void put_ReminderTime(DateTime st);
		void put_ReminderOptions(ReminderOptions dwOptions);

		void Save();
		void Delete();
		/// <summary>
		/// SkipRecurrence sits between Delete and Copy, a slot that the contact interface lacks.
		/// </summary>
		void SkipRecurrence();
		void Copy(out ITask ppolCopy);
		void Display();
		void get_Oid(out Int32 poid);
		void put_BodyInk(ref CEBLOB pcebl);
		void get_BodyInk(out CEBLOB pcebl);
	}	// interface

	/// <summary>
	/// Task-only property tags: the property id in the high word, its CEVT type in the low word.
	/// Shared tags (Subject, Body, ...) are those of AppointmentProperty.
	/// </summary>
	public enum TaskProperty {
		/// <summary>
		/// Complete is 275054603, which is 0x1065000B: id 0x1065 in the high word and type 0x000B
		/// in the low word. The task item files in the tests store this tag in that same hex form.
		/// </summary>
		Complete     = 275054603,
		DateCompleted = 6553664,
		DueDate      = 6488128,
		Importance   = 6291475,
		RecurringRegenerating = 275185675,
		ReminderTime = 275120192,
		StartDate    = 6422592,
		TeamTask     = 6357003
	}
}	// ns
