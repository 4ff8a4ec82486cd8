/*
 * Public enums and the event delegate used with connections: priorities, connection statuses, and
 * a handler that receives only the event arguments, with no sender.
 */
using System;

namespace SmsSyncLib.WindowsMobile.Net
{
	[Flags]
	public enum ConnectionPriority {
		LowPriorityBackground   = 0x00000008,
		ExternalInteractive     = 0x00000020,
		IdleBackground          = 0x00000080,
		HighPriorityBackground  = 0x00000200,
		UserIdle                = 0x00000800,
		UserBackground          = 0x00002000,
		UserInteractive         = 0x00008000,
		Voice                   = 0x00020000
	}

	/// <summary>
	/// Statuses group by their upper bits: 0x10s are connected, 0x20s disconnected or failed, 0x40s
	/// waiting to connect, and 0x80s waiting to disconnect. For example, ConnectionFailed (0x21)
	/// &amp; 0xF0 is 0x20.
	/// </summary>
	public enum ConnectionStatus {
		Unknown                 = 0x00,
		Connected               = 0x10,
		Suspended               = 0x11,
		Disconnected            = 0x20,
		ConnectionFailed        = 0x21,
		ConnectionCancelled     = 0x22,
		ConnectionDisabled      = 0x23,
		NoPathToDestination     = 0x24,
		WaitingForPath          = 0x25,
		WaitingForPhone         = 0x26,
		PhoneOff                = 0x27,
		ExclusiveConflict       = 0x28,
		NoResources             = 0x29,
		ConnectionLinkFailed    = 0x2A,
		AuthenticationFailed    = 0x2B,
		WaitingConnection       = 0x40,
		WaitingForResource      = 0x41,
		WaitingForNetwork       = 0x42,
		WaitingDisconnection    = 0x80,
		WaitingConnectionAbort  = 0x81
	}

	public delegate void ConnectionStatusChangedEventHandler(ConnectionStatusChangedEventArgs e);
}	// ns
