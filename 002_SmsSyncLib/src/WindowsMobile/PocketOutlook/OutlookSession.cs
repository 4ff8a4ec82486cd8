using System;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// The device's stores as the library's own classes use them: the messaging accounts and the
	/// Pocket Outlook folders.
	/// </summary>
	public static class OutlookSession
	{
		/// <summary>Gets the messaging accounts (SMS, MMS and e-mail).</summary>
		public static MessageStore MessageStore
		{
			get { return Utilities.MessageStore; }
		}

		/// <summary>Gets the Pocket Outlook contacts folder.</summary>
		public static ContactFolder Contacts
		{
			get { return Utilities.PoomStore.Contacts; }
		}

		/// <summary>Gets the Pocket Outlook calendar folder.</summary>
		public static AppointmentFolder Appointments
		{
			get { return Utilities.PoomStore.Appointments; }
		}

		/// <summary>Gets the Pocket Outlook tasks folder.</summary>
		public static TaskFolder Tasks
		{
			get { return Utilities.PoomStore.Tasks; }
		}
	}
}
