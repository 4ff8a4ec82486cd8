using System;
using System.Runtime.InteropServices;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// One call from the phone's call log, copied out of a CALLLOGENTRY.
	/// </summary>
	public class CallDetails
	{
		/// <summary>
		/// Copies the record; its strings belong to the caller of PhoneGetCallLogEntry, so each
		/// is released with LocalFree once read.
		/// </summary>
		internal CallDetails(CALLLOGENTRY entry)
		{
			StartTime = FromFileTime(entry.ftStartTime);
			EndTime = FromFileTime(entry.ftEndTime);
			CallType = (CallType)entry.iom;
			Outgoing = (entry.flags & 1) != 0;
			Connected = (entry.flags & 2) != 0;
			Ended = (entry.flags & 4) != 0;
			Roaming = (entry.flags & 8) != 0;
			CallerIdType = (CallerIdType)entry.cidt;
			Number = TakeString(entry.pszNumber);
			Name = TakeString(entry.pszName);
			NameType = TakeString(entry.pszNameType);
			Note = TakeString(entry.pszNote);
		}

		static DateTime FromFileTime(FILETIME time)
		{
			return DateTime.FromFileTime(((long)time.dwHighDateTime << 32) | (uint)time.dwLowDateTime);
		}

		static string TakeString(IntPtr ptr)
		{
			if (ptr == IntPtr.Zero)
				return null;
			string value = Marshal.PtrToStringUni(ptr);
			NativeMethods.LocalFree(ptr);
			return value;
		}

		/// <summary>Gets the local time the call started.</summary>
		public DateTime StartTime { get; }

		/// <summary>Gets the local time the call ended.</summary>
		public DateTime EndTime { get; }

		/// <summary>Gets whether the call was missed, incoming or outgoing.</summary>
		public CallType CallType { get; }

		/// <summary>Gets whether the call was placed from this phone.</summary>
		public bool Outgoing { get; }

		/// <summary>Gets whether the call was connected.</summary>
		public bool Connected { get; }

		/// <summary>Gets whether the call ended rather than being dropped.</summary>
		public bool Ended { get; }

		/// <summary>Gets whether the call was made while roaming.</summary>
		public bool Roaming { get; }

		/// <summary>Gets whether the caller's number was shown.</summary>
		public CallerIdType CallerIdType { get; }

		/// <summary>Gets the other party's phone number.</summary>
		public string Number { get; }

		/// <summary>Gets the other party's name.</summary>
		public string Name { get; }

		/// <summary>Gets the kind of number, such as "w" for work or "h" for home.</summary>
		public string NameType { get; }

		/// <summary>Gets the name of the note attached to the call.</summary>
		public string Note { get; }
	}

	/// <summary>
	/// The direction of a call (IOM in phone.h).
	/// </summary>
	public enum CallType
	{
		/// <summary>A missed incoming call.</summary>
		Missed = 0,
		/// <summary>An answered incoming call.</summary>
		Incoming = 1,
		/// <summary>A call placed from this phone.</summary>
		Outgoing = 2,
	}

	/// <summary>
	/// Whether the caller's identity was known (CALLERIDTYPE in phone.h).
	/// </summary>
	public enum CallerIdType
	{
		/// <summary>The network gave no number.</summary>
		Unavailable = 0,
		/// <summary>The caller withheld the number.</summary>
		Blocked = 1,
		/// <summary>The number is known.</summary>
		Available = 2,
	}
}
