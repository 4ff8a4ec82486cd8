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
		DateTime startTime;
		DateTime endTime;
		CallType callType;
		bool outgoing;
		bool connected;
		bool ended;
		bool roaming;
		CallerIdType callerIdType;
		string number;
		string name;
		string nameType;
		string note;

		/// <summary>
		/// Copies the record; its strings belong to the caller of PhoneGetCallLogEntry, so each
		/// is released with LocalFree once read.
		/// </summary>
		internal CallDetails(CALLLOGENTRY entry)
		{
			this.startTime = FromFileTime(entry.ftStartTime);
			this.endTime = FromFileTime(entry.ftEndTime);
			this.callType = (CallType)entry.iom;
			this.outgoing = (entry.flags & 1) != 0;
			this.connected = (entry.flags & 2) != 0;
			this.ended = (entry.flags & 4) != 0;
			this.roaming = (entry.flags & 8) != 0;
			this.callerIdType = (CallerIdType)entry.cidt;
			this.number = TakeString(entry.pszNumber);
			this.name = TakeString(entry.pszName);
			this.nameType = TakeString(entry.pszNameType);
			this.note = TakeString(entry.pszNote);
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
		public DateTime StartTime
		{
			get { return startTime; }
		}

		/// <summary>Gets the local time the call ended.</summary>
		public DateTime EndTime
		{
			get { return endTime; }
		}

		/// <summary>Gets whether the call was missed, incoming or outgoing.</summary>
		public CallType CallType
		{
			get { return callType; }
		}

		/// <summary>Gets whether the call was placed from this phone.</summary>
		public bool Outgoing
		{
			get { return outgoing; }
		}

		/// <summary>Gets whether the call was connected.</summary>
		public bool Connected
		{
			get { return connected; }
		}

		/// <summary>Gets whether the call ended rather than being dropped.</summary>
		public bool Ended
		{
			get { return ended; }
		}

		/// <summary>Gets whether the call was made while roaming.</summary>
		public bool Roaming
		{
			get { return roaming; }
		}

		/// <summary>Gets whether the caller's number was shown.</summary>
		public CallerIdType CallerIdType
		{
			get { return callerIdType; }
		}

		/// <summary>Gets the other party's phone number.</summary>
		public string Number
		{
			get { return number; }
		}

		/// <summary>Gets the other party's name.</summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>Gets the kind of number, such as "w" for work or "h" for home.</summary>
		public string NameType
		{
			get { return nameType; }
		}

		/// <summary>Gets the name of the note attached to the call.</summary>
		public string Note
		{
			get { return note; }
		}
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
