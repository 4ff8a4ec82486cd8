/*
 * Declares P/Invoke entry points into aygshell, pimstore, coredll and ossvcs, with the structs and
 * flag enums they take. They cover contact picking, file opening, window lookup, full-screen
 * control, speaker mode, ring tones and the device ID. C# structs default to sequential layout, so
 * field order is the native layout and fields cannot be reordered or dropped. For entry points
 * marked SetLastError, read Marshal.GetLastWin32Error right after the call, before any other call
 * can overwrite it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SmsSyncLib.WindowsMobile.Forms
{
	/// <summary>
	/// Provides access to native unmanaged methods.
	/// </summary>
	internal static class NativeMethods
	{
	    [DllImport("aygshell.dll")]
	    internal static extern int ActiveSyncStart();

	    [DllImport("aygshell.dll")]
	    internal static extern int ActiveSyncStop();

	    /// <summary>
	    /// Set cbSize to Marshal.SizeOf of this struct before calling ChooseContact. The four
	    /// string fields go out as pointers to wide strings, and the bstr fields come back as
	    /// IntPtr values to be read with Marshal.PtrToStringBSTR.
	    /// </summary>
	    internal struct CHOOSECONTACT {
	        public int cbSize;
	        public IntPtr hwndOwner;
	        public CCF dwFlags;
	        [MarshalAs(UnmanagedType.LPWStr)]
	        public string lpstrTitle;
	        [MarshalAs(UnmanagedType.LPWStr)]
	        public string lpstrChoosePropertyText;
	        [MarshalAs(UnmanagedType.LPWStr)]
	        public string lpstrRestrictContacts;
	        [MarshalAs(UnmanagedType.LPWStr)]
	        public string lpstrIncrementalFilter;
	        public int    cRequiredProperties;
	        public IntPtr rgpropidRequiredProperties;
	        public int    oidContactID;
	        public IntPtr bstrContactName;
	        public int    propidSelected;
	        public IntPtr bstrPropertyValueSelected;
	    }

	    /// <summary>
	    /// The flags combine bitwise; for example, CHOOSECONTACTONLY | RETURNCONTACTNAME is 0x000A.
	    /// </summary>
	    [Flags]
	    internal enum CCF {
	        DEFAULT                      = 0x0000,
	        HIDENEW                      = 0x0001,
	        CHOOSECONTACTONLY            = 0x0002,
	        CHOOSEPROPERTYONLY           = 0x0004,
	        RETURNCONTACTNAME            = 0x0008,
	        RETURNPROPERTYVALUE          = 0x0010,
	        FILTERREQUIREDPROPERTIES     = 0x0020,
	        NOUIONSINGLEORNOMATCH        = 0x0040,
	        NOUI                         = 0x0080,
	        ENABLEGAL                    = 0x0100,
	        ALLOWNEWCONTACTSELECTION     = 0x0200,
	        INCLUDESIM                   = unchecked((int) 0x8000)
	    }

	    [DllImport("pimstore.dll", SetLastError=true)]
		internal static extern int ChooseContact(ref CHOOSECONTACT lpcc);

		internal enum EWX {
			POWEROFF = 8,
			REBOOT   = 2,
		}

		[DllImport("aygshell.dll", SetLastError=true)]
		internal static extern bool ExitWindowsEx(EWX uFlags, int dwReserved);

		[DllImport("coredll.dll")]
		internal static extern IntPtr FindWindow(string className, string windowName);

		[DllImport("coredll.dll", SetLastError=true)]
		internal static extern bool FreeLibrary(IntPtr hLibModule);

		[DllImport("coredll.dll")]
		internal static extern IntPtr GetCapture();

		/// <summary>
		/// pcbDeviceIDOutput is both input and output: set it to the size of pbDeviceIDOutput
		/// before the call, and after the call it holds the number of bytes written. The ID depends
		/// on the application data passed, so passing the same bytes gives the same ID.
		/// </summary>
		[DllImport("coredll.dll", SetLastError=true)]
		internal static extern int GetDeviceUniqueID(byte[]pbApplicationData, int cbApplictionData, int dwDeviceIDVersion,
			byte[] pbDeviceIDOutput, ref int pcbDeviceIDOutput);

		[DllImport("aygshell.dll")]
		internal static extern bool GetOpenFileNameEx(ref OPENFILENAMEEX lpofnex);

		/// <summary>
		/// Imported by export ordinal instead of by name; SetSpeakerMode below uses the next
		/// ordinal.
		/// </summary>
		[DllImport("ossvcs.dll", EntryPoint="#217")]
		internal static extern int GetSpeakerMode(out int mode);

		internal enum GW {
			HWNDFIRST  = 0,
			HWNDLAST   = 1,
			HWNDNEXT   = 2,
			HWNDPREV   = 3,
			OWNER      = 4,
			CHILD      = 5,
		}

		[DllImport("coredll.dll")]
		internal static extern IntPtr GetWindow(IntPtr hWnd, GW uCmd);

		/// <summary>
		/// Pass the StringBuilder's capacity in characters as nMaxCount. The return value is the
		/// number of characters copied, and it is 0 for a window with no text.
		/// </summary>
		[DllImport("coredll.dll")]
		internal static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder lpString, int nMaxCount);

		[DllImport("coredll.dll", SetLastError=true)]
		internal static extern IntPtr LoadIcon(IntPtr hInstance, int lpIconName);

		/// <summary>
		/// A module loaded here stays loaded until its handle is passed to FreeLibrary; LoadIcon
		/// and LoadString take that handle as hInstance.
		/// </summary>
		[DllImport("coredll.dll", SetLastError=true)]
		internal static extern IntPtr LoadLibraryExW(string lpLibFileName, IntPtr hFile, int dwFlags);

		[DllImport("coredll.dll", SetLastError=true)]
		internal static extern IntPtr LoadString(IntPtr hInstance, int uID, byte[] lpBuffer, int cchBufferMax);

		//=====================================================================
		// Open File Name
		//=====================================================================
		internal struct OPENFILENAMEEX {
			/// <summary>
			/// Set to Marshal.SizeOf(typeof(OPENFILENAMEEX)) before calling GetOpenFileNameEx.
			/// </summary>
			public int       lStructSize;
			public IntPtr    hwndOwner;
			internal IntPtr  hInstance;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string    lpstrFilter;
			internal IntPtr  lpstrCustomFilter;
			internal int     nMaxCustFilter;
			public int       FilterIndex;
			/// <summary>
			/// This is a raw pointer, not a string, because the dialog writes the chosen path into
			/// it. The caller allocates nMaxFile characters, passes the pointer, and reads the path
			/// back with Marshal.PtrToStringUni.
			/// </summary>
			public IntPtr    lpstrFile;
			public int       nMaxFile;
			internal IntPtr  lpstrFileTitle;
			internal int     nMaxFileTitle;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string    lpstrInitialDir;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string    lpstrTitle;
			public int       Flags;
			public short     nFileOffset;
			public short     nFileExtension;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string    lpstrDefExt;
			internal int     lCustData;
			internal int     lpfnHook;
			internal int     lpTemplateName;
			public OFN_SORTORDER dwSortOrder;
			public OFN_EXFLAG    ExFlags;
		}

		[Flags]
		internal enum OFN_EXFLAG {
			DETAILSVIEW                              = 0x00000001,
			THUMBNAILVIEW                            = 0x00000002,
			NOFILECREATE                             = 0x00000200,
			LOCKDIRECTORY                            = 0x00000100,
			HIDEDRMPROTECTED                         = 0x00010000,
			HIDEDRMFORWARDLOCKED                     = 0x00020000
		}

		/// <summary>
		/// The sort keys use 0 to 3 and ASCENDING is a separate bit, so NAME combined with
		/// ASCENDING is 0x8002, with no overlap.
		/// </summary>
		public enum OFN_SORTORDER {
		  AUTO                                       = 0x00000000,
		  NAME                                       = 0x00000002,
		  DATE                                       = 0x00000001,
		  SIZE                                       = 0x00000003,
		  ASCENDING                                  = 0x00008000
		}

		[DllImport("coredll.dll")]
		internal static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		[DllImport("ossvcs.dll", EntryPoint="#218")]
		internal static extern int SetSpeakerMode(int mode);

		[DllImport("coredll.dll")]
		internal static extern bool SetWindowText(IntPtr hWnd, string lpString);

		/// <summary>
		/// Each SHOW and HIDE pair is two separate bits, so one call can change several items at
		/// once; for example, HIDETASKBAR | HIDESIPBUTTON is 0x000A.
		/// </summary>
		[Flags]
		internal enum SHFS {
			SHOWTASKBAR        = 0x0001,
			HIDETASKBAR        = 0x0002,
			SHOWSIPBUTTON      = 0x0004,
			HIDESIPBUTTON      = 0x0008,
			SHOWSTARTICON      = 0x0010,
			HIDESTARTICON      = 0x0020
		}

		[DllImport("aygshell.dll", SetLastError=true)]
		internal static extern bool SHFullScreen(IntPtr hwnd, SHFS state);

		[DllImport("aygshell.dll", SetLastError=true)]
		internal static extern int SndSetSound(SND_EVENT seSoundEvent, ref SNDFILEINFO pSoundFileInfo,
			[MarshalAs(UnmanagedType.Bool)] bool fSuppressUI);

		internal enum SND_EVENT {
			ALL                        = 0x0000,
			RINGTONELINE1              = 0x0001,
			RINGTONELINE2              = 0x0002,
			KNOWNCALLERRINGTONELINE1   = 0x0003,
			ROAMINGRINGTONELINE1       = 0x0004,
			RINGTONELINEVOIP           = 0x0005,
		}

		/// <summary>
		/// ByValTStr with CharSet.Unicode places each string inline as a fixed 260-character
		/// buffer. The struct therefore has a fixed size, and a longer string is cut to fit.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)] internal struct SNDFILEINFO {
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
			public string	szPathName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
			public string	szDisplayName;
			public SND_SOUNDTYPE sstType;
		}

		internal enum SND_SOUNDTYPE {
			ON                          = 0x0000,
			FILE                        = 0x0001,
			VIBRATE                     = 0x0002,
			NONE                        = 0x0003,
			DISABLE                     = 0x0004,
		}
	}	// class
}	// ns
