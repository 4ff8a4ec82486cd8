/*
 * Presents the phone's call log as a read-only IList over a native call-log handle. The
 * constructor opens the handle and counts entries by seeking; indexing seeks to a record and reads
 * it. The mutating IList members do nothing, and Dispose or the finalizer close the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.ComponentModel;
using SmsSyncLib.WindowsCE.Forms;
using SmsSyncLib.Data.WindowsCE;

namespace SmsSyncLib.WindowsMobile.Telephony
{
	/// <summary>
	/// Provides read-only access to the phone's call log.
	/// </summary>
	public class CallHistory: IList, IDisposable
	{
		/// <summary>
		/// Zero means closed; Close sets it, after which GetEntry and Seek throw
		/// ObjectDisposedException.
		/// </summary>
		int handle;
		int m_count;
		
		public CallHistory()
		{
			int res = 0;
			try
			{
				res = NativeMethods.PhoneOpenCallLog(out handle);
			}
			catch (MissingMethodException exc)
			{
				throw new PlatformNotSupportedException("Call History support requires a Windows Mobile phone enabled device", exc);
			}
			if (res != 0)
				throw new ExternalException("Error opening Call History");

			// A failed first read is taken as an empty log.
			if (GetEntry() == null)
			{
				m_count = 0;
				return;
			}

			// Seeking to the end returns the last record's index, so five entries give 4 + 1 = 5;
			// the log is then rewound for reading.
			m_count = Seek(CEDB_SEEK.END, 0) + 1;
			Seek(CEDB_SEEK.BEGINNING, 0);
		}

		internal void Close()
		{
			if (handle != 0)
			{
				int res = NativeMethods.PhoneCloseCallLog(handle);
				// On failure the exception leaves the handle and count as they were.
				if (res != 0)
					throw new Win32Exception(res, "Error closing Call Log");
				handle = 0;
				m_count = 0;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected void Dispose(bool disposing)
		{
			Close();
		}

		~CallHistory()
		{
			Dispose(false);
		}

		internal CallDetails GetEntry()
		{
			if (handle == 0)
				throw new ObjectDisposedException("CallHistory is closed");
			CALLLOGENTRY entry = new CALLLOGENTRY();
			// cbSize must hold the structure size before the native call; any nonzero result gives
			// null.
			entry.cbSize = Marshal.SizeOf(typeof(CALLLOGENTRY));
			int res = NativeMethods.PhoneGetCallLogEntry(handle, ref entry);
			if (res != 0)
				return null;
			return new CallDetails(entry);
		}

		internal int Seek(CEDB_SEEK seek, int iRecord)
		{
			if (handle == 0)
				throw new ObjectDisposedException("Call History closed");
			
			int actual;
			// The index actually reached comes back through actual and is what Seek returns.
			NativeMethods.PhoneSeekCallLog(handle, seek, iRecord, out actual);
			return actual;
		}

		/// <summary>
		/// Shows the Call History UI with the default filter set to AllCalls. On older
		/// platforms the call log application is brought up instead; on other platforms
		/// it does nothing.
		/// </summary>
		public void Show()
		{
			// Major version 5 and up use the filtered native view; older Pocket PC devices bring
			// the call log window forward, older Smartphones start clog.exe, and other platforms
			// do nothing.
			if (Environment.OSVersion.Version.Major >= 5)
			{
				this.Show (CallHistoryFilter.AllCalls);
				return;
			}

			switch (SystemSettingsHelper.Platform)
			{
				case WinCEPlatform.PocketPC:
				{
					SmsSyncLib.WindowsCE.Forms.NativeMethods.SetForegroundWindow(SmsSyncLib.WindowsCE.Forms.NativeMethods.FindWindow("MSClog", null));
					break;
				}
				case WinCEPlatform.Smartphone:
				{
					System.Diagnostics.Process.Start("\\Windows\\clog.exe", null);
					break;
				}
				default:
				{
					return;
				}
			}
		}

		/// <summary>
		/// Shows the Call History UI with a specified default filter. This method requires
		/// Windows Mobile 5.0.
		/// </summary>
		public void Show(CallHistoryFilter filter)
		{
			try
			{
				NativeMethods.PhoneShowCallLog(filter);
			}
			catch (MissingMethodException exc)
			{
				throw new PlatformNotSupportedException("Show() requires Windows Mobile 5.0", exc);
			}
		}

		#region IList Members

		void ICollection.CopyTo(Array array, int index)
		{
			int i = index;
			// Rewinds first, then copies entries in enumeration order starting at array position
			// index.
			Seek(CEDB_SEEK.BEGINNING, 0);
			foreach (CallDetails details in this)
			{
				array.SetValue(details, i);
				i++;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new CallHistoryEnumerator(this);
		}

		int IList.Add(object value)
		{
			// Add and the other mutating members leave the log unchanged; Add always returns 0.
			return 0;
		}

		void IList.Clear()
		{
			return;
		}

		bool IList.Contains(object value)
		{
			return false;
		}

		int IList.IndexOf(object value)
		{
			return -1;
		}

		void IList.Insert(int index, object value)
		{
			return;
		}

		void IList.Remove(object value)
		{
			return;
		}

		void IList.RemoveAt(int index)
		{
			return;
		}

		public int Count
		{
			get
			{
				return m_count;
			}
		}

		public CallDetails this[int index]
		{
			get
			{
				// When the seek does not land exactly on index, the indexer returns null instead
				// of throwing.
				int actual = Seek(CEDB_SEEK.BEGINNING, index);
				if (actual == index)
					return GetEntry();
				return null;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return this;
			}
		}

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return true;
			}
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			// Writes are ignored.
			set
			{
				return;
			}
		}

		#endregion
	}
}
