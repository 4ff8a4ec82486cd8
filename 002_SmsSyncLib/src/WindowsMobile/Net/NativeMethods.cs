using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.WindowsMobile.Net
{
	/// <summary>
	/// Exposes methods from the native Connection Manager API.
	/// </summary>
	internal static class NativeMethods
	{
		//=====================================================================
		// Provide an interface to managed code.
		//=====================================================================
		[DllImport("cellcore.dll", SetLastError=true)]
		internal extern static Int32 ConnMgrConnectionStatus(IntPtr hConnection, out ConnectionStatus pdwStatus);

		[DllImport("cellcore.dll", SetLastError=true)]
		internal extern static Int32 ConnMgrEnumDestinations(Int32 Index, out CONNMGR_DESTINATION_INFO pDestInfo);

		/// <summary>
		/// The handle returned in phConnection stays open until it is passed to
		/// ConnMgrReleaseConnection.
		/// </summary>
		[DllImport("cellcore.dll", SetLastError=true)]
		internal extern static Int32 ConnMgrEstablishConnection(ref CONNMGR_CONNECTIONINFO pConnInfo, out IntPtr phConnection);

		[DllImport("cellcore.dll", SetLastError=true)]
		internal extern static Int32 ConnMgrEstablishConnectionSync(
			ref CONNMGR_CONNECTIONINFO pConnInfo, out IntPtr phConnection,
			Int32 dwTimeout, out ConnectionStatus pdwStatus);

		[DllImport("cellcore.dll", SetLastError=true)]
		internal extern static Int32 ConnMgrMapConRef (ConnMgrConRefType e, String szConRef, out Guid pGUID);

		[DllImport("cellcore.dll", SetLastError=true)]
		internal extern static Int32 ConnMgrMapURL(String pwszURL, out Guid pguid, ref Int32 pdwIndex);

		[DllImport("cellcore.dll", SetLastError=true)]
		internal extern static Int32 ConnMgrReleaseConnection(IntPtr hConnection, Int32 lCache);

		[DllImport("cellcore.dll", SetLastError=true)]
		internal extern static Int32 ConnMgrSetConnectionPriority(IntPtr hConnection,
			ConnectionPriority dwPriority);

		/// <summary>
		/// A given string yields one message number system-wide. That number can go into uMsg of
		/// CONNMGR_CONNECTIONINFO together with hWnd.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint="RegisterWindowMessage", SetLastError=true)]
		internal extern static Int32 RegisterWindowMessage(String lpString);
	}	// class

	/// <summary>
	/// The layout must match the native struct field for field, and cbSize holds its size.
	/// bExclusive and bDisabled are Int32 to match four-byte BOOL fields. The optional fields are
	/// read only when their CONNMGR_PARAM bit is set in dwParams.
	/// </summary>
	internal struct CONNMGR_CONNECTIONINFO
	{
		public Int32 cbSize;

		public CONNMGR_PARAM dwParams;

		public CONNMGR_FLAG dwFlags;

		public ConnectionPriority dwPriority;

		public Int32 bExclusive;

		public Int32 bDisabled;

		public Guid guidDestNet;

		public IntPtr hWnd;
		public Int32 uMsg;
		public UInt32 lParam;

		public UInt32 ulMaxCost;
		public UInt32 ulMinRcvBw;
		public UInt32 ulMaxConnLatency;
	}

	/// <summary>
	/// szDescription is an inline array of 128 characters, and fSecure crosses as a four-byte BOOL.
	/// </summary>
	internal struct CONNMGR_DESTINATION_INFO
	{
		public Guid guid;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
		public String szDescription;

		[MarshalAs(UnmanagedType.Bool)]
		public Boolean fSecure;
	}

	[Flags]
	internal enum CONNMGR_FLAG
	{
		PROXY_WAP = 0x00000002, // lParam contains handle to a valid WAP connection
		PROXY_HTTP = 0x00000001, // lParam contains a pointer to a valid WinInet handle
		PROXY_SOCKS4 = 0x00000004, // lParam is ignored, use system default SOCKS4 parameters
		PROXY_SOCKS5 = 0x00000008, // lParam contains a pointer to a null terminated string with SOCKS param
		SUSPEND_AWARE = 0x00000010,
		REGISTERED_HOME = 0x00000020, // Set this flag to indicate if the network is your home network.
		NO_ERROR_MSGS = 0x00000040, // Do not display any fail-to-connect error msg boxes
	}

	[Flags]
	internal enum CONNMGR_PARAM
	{
		GUIDDESTNET = 0x00000001, // guidDestNet is valid
		MAXCOST = 0x00000002, // ulMaxCost is valid
		MINRCVBW = 0x00000004, // ulMinRcvBw is valid
		MAXCONNLATENCY = 0x00000008, // ulMaxConnLatency is valid
	}

	/// <summary>
	/// NAP is 0 and PROXY is 1 by declaration order, so reordering changes the values sent.
	/// </summary>
	internal enum ConnMgrConRefType {
		NAP,
		PROXY
	}

	//=========================================================================
	// RADIODEVICES.H
	//=========================================================================
	internal struct RDD {
		/// <summary>
		/// pNext links the nodes of a native list. Each node and its name strings are native memory
		/// reached by pointer, not managed copies.
		/// </summary>
		internal IntPtr pszDeviceName;
		internal IntPtr pszDisplayName;
		internal WirelessState dwState;
		internal WirelessState dwDesired;
		internal WirelessDeviceType DeviceType;
		internal IntPtr pNext;
	}	// struct
}	// ns
