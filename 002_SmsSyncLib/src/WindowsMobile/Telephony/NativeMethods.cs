/*
 * Declares the native entry points for Windows CE telephony: core TAPI line functions from
 * coredll.dll, extended cellular queries from cellcore.dll, call-log and dialing functions from
 * phone.dll, and LocalFree. The TAPI calls form a chain: lineInitializeEx yields an application
 * handle, lineOpen turns it into a line handle, the query and set functions take that line handle,
 * and lineClose then lineShutdown release the two handles in reverse order. The call-log functions
 * follow the same pattern with their own integer handle. Each function returns an int result code
 * rather than throwing.
 */
using System;
using System.Runtime.InteropServices;
using SmsSyncLib;

namespace SmsSyncLib.WindowsMobile.Telephony
{
    /// <summary>
    /// Results are passed back as raw codes, and SetLastError lets callers read the Win32 error
    /// through Marshal.GetLastWin32Error right after a call.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("coredll.dll", EntryPoint = "lineClose", SetLastError = true)]
        internal static extern int lineClose(IntPtr hLine);

        /// <summary>
        /// The caller supplies the byte[] buffer for the result. The array is marshaled as a
        /// pointer to its first element, so the native side writes straight into it.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "lineGetAddressCaps", SetLastError = true)]
        internal static extern int lineGetAddressCaps(IntPtr hLineApp, int dwDeviceID, int dwAddressID, int dwAPIVersion, int dwExtVersion, byte[] lpAddressCaps);

        /// <summary>
        /// A handle of type nint is the same native-sized integer as IntPtr, so a handle from
        /// lineOpen can be passed here unchanged.
        /// </summary>
        [DllImport("cellcore.dll", EntryPoint = "lineGetCurrentOperator", SetLastError = true)]
        internal static extern int lineGetCurrentOperator(nint hLine, byte[] currentOperator);

        [DllImport("cellcore.dll", EntryPoint = "lineGetCurrentSystemType", SetLastError = true)]
        internal static extern int lineGetCurrentSystemType(nint hLine, out LineSystemType lpdwCurrentSystemType);

        [DllImport("coredll.dll", EntryPoint = "lineGetDevCaps", SetLastError = true)]
        internal static extern int lineGetDevCaps(nint hLineApp, int dwDeviceID, int dwAPIVersion, int dwExtVersion, byte[] lpLineDevCaps);

        [DllImport("cellcore.dll", EntryPoint = "lineGetEquipmentState", SetLastError = true)]
        internal static extern int lineGetEquipmentState(nint hLine, out LineEquipmentState lpdwState, out int lpdwRadioSupport);

        [DllImport("cellcore.dll", EntryPoint = "lineGetGeneralInfo", SetLastError = true)]
        internal static extern int lineGetGeneralInfo(nint hLine, byte[] lpLineGeneralInfo);

        [DllImport("cellcore.dll", EntryPoint = "lineGetGPRSClass", SetLastError = true)]
        internal static extern int lineGetGPRSClass(nint hLine, out LineGprsClass lpdwClass);

        [DllImport("coredll.dll", EntryPoint = "lineGetLineDevStatus", SetLastError = true)]
        internal static extern int lineGetLineDevStatus(nint hLine, byte[] lpLineDevStatus);

        /// <summary>
        /// Reads one queued line message into the caller's struct, waiting up to dwTimeout
        /// milliseconds.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "lineGetMessage", SetLastError = true)]
        internal static extern int lineGetMessage(nint hLineApp, out LINEMESSAGE lpMessage, int dwTimeout);

        [DllImport("cellcore.dll", EntryPoint = "lineGetRadioPresence", SetLastError = true)]
        internal static extern int lineGetRadioPresence(nint hLine, out int lpdwRadioPresence);

        [DllImport("cellcore.dll", EntryPoint = "lineGetRegisterStatus", SetLastError = true)]
        internal static extern int lineGetRegisterStatus(nint hLine, out LineRegisterStatus lpdwRegisterStatus);

        /// <summary>
        /// lpdwAPIVersion is passed by ref: it goes in as the requested version and comes back as
        /// the negotiated one. The params object is a class, so it is marshaled as a pointer to its
        /// fields.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "lineInitializeEx", SetLastError = true)]
        internal static extern int lineInitializeEx(out IntPtr lphLineApp, IntPtr hInstance, IntPtr lpfnCallback, IntPtr lpszFriendlyAppName, out int lpdwNumDevs, ref int lpdwAPIVersion, LINEINITIALIZEEXPARAMS lpLineInitializeExParams);

        /// <summary>
        /// On success, lphLine receives the line handle that the cellcore.dll functions below take.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "lineOpen", SetLastError = true)]
        internal static extern int lineOpen(nint hLineApp, int dwDeviceID, out nint lphLine, int dwAPIVersion, int dwExtVersion, nint dwCallbackInstance, int dwPrivileges, int dwMediaModes, nint lpCallParams);

        [DllImport("cellcore.dll", EntryPoint = "lineRegister", SetLastError = true)]
        internal static extern int lineRegister(nint hLine, int dwRegisterMode, string lpszOperator, int dwOperatorFormat);

        [DllImport("cellcore.dll", EntryPoint = "lineSetEquipmentState", SetLastError = true)]
        internal static extern int lineSetEquipmentState(nint hLine, LineEquipmentState dwState);

        [DllImport("coredll.dll", EntryPoint = "lineShutdown", SetLastError = true)]
        internal static extern int lineShutdown(nint hLineApp);

        /// <summary>
        /// Frees a block that native code allocated for the caller.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "LocalFree", CharSet = CharSet.Unicode)]
        internal static extern IntPtr LocalFree(IntPtr hMem);

        [DllImport("phone.dll", EntryPoint = "PhoneCloseCallLog")]
        internal static extern int PhoneCloseCallLog(int handle);
        [DllImport("phone.dll", EntryPoint = "PhoneGetCallLogEntry")]
        internal static extern int PhoneGetCallLogEntry(int handle, ref CALLLOGENTRY pentry);
        [DllImport("phone.dll", EntryPoint = "PhoneMakeCall")]
        internal static extern int PhoneMakeCall(ref PHONEMAKECALLINFO ppmci);
        /// <summary>
        /// Gives the handle used by seek and get calls; PhoneCloseCallLog must receive it when
        /// reading is done.
        /// </summary>
        [DllImport("phone.dll", EntryPoint = "PhoneOpenCallLog")]
        internal static extern int PhoneOpenCallLog(out int handle);
        [DllImport("phone.dll", EntryPoint = "PhoneSeekCallLog")]
        internal static extern int PhoneSeekCallLog(int handle, SmsSyncLib.Data.WindowsCE.CEDB_SEEK seek, int iRecord, out int piRecord);
        [DllImport("phone.dll", EntryPoint = "PhoneShowCallLog")]
        internal static extern int PhoneShowCallLog(CallHistoryFilter iCallLogFilter);

        /// <summary>
        /// A C# struct has sequential layout by default, so the fields map in the order declared.
        /// </summary>
        internal struct LINEMESSAGE
        {
            public nint hDevice;

            public int dwMessageID;

            public int dwCallbackInstance;

            public int dwParam1;


            public int dwParam2;
            public int dwParam3;

        };

        [StructLayout(LayoutKind.Sequential)]

        internal class LINEINITIALIZEEXPARAMS
        {
            /// <summary>
            /// Tells lineInitializeEx to signal line events through hEvent rather than a callback.
            /// </summary>
            private const int LINEINITIALIZEEXOPTION_USEEVENT = 0x2;
            public int dwTotalSize;

            public int dwNeededSize;
            public int dwUsedSize;
            public int dwOptions;
            public IntPtr hEvent;
            public int dwCompletionKey;
            public LINEINITIALIZEEXPARAMS(IntPtr hEvent)
            {

                this.hEvent = hEvent;
                // The native side reads dwTotalSize to learn how large the structure it was given
                // is, so it must match the marshaled size of this class.
                this.dwTotalSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(NativeMethods.LINEINITIALIZEEXPARAMS));
                this.dwOptions = LINEINITIALIZEEXOPTION_USEEVENT;
            }
        }
    }
}
