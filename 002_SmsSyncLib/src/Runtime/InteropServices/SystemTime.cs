/*
 * Mirrors the native SYSTEMTIME layout as eight 16-bit fields in 16 bytes. It converts to a
 * DateTime of a chosen kind, and it can apply itself as the device clock through coredll's
 * SetSystemTime.
 */
using System;
using System.Runtime.InteropServices;

namespace SmsSyncLib.Runtime.InteropServices
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct SYSTEMTIME
    {
        internal short year;
        internal short month;
        internal short dayOfWeek;
        internal short day;
        internal short hour;
        internal short minute;
        internal short second;
        internal short millisecond;

        internal DateTime ToDateTime(System.DateTimeKind kind)
        {
            // An all-zero date and time maps to DateTime.MinValue instead of throwing; dayOfWeek
            // and millisecond are dropped in every case.
            if (this.year == 0 && this.month == 0 && this.day == 0 && this.hour == 0 && this.minute == 0 && this.second == 0)
            {
                return DateTime.MinValue;
            }
            return new DateTime(year, month, day, hour, minute, second, kind);
        }

        [DllImport("coredll.dll", EntryPoint = "SetSystemTime")]
        private static extern bool SetSystemTime(ref SYSTEMTIME lpSystemTime);

        internal void SetAsSystemTime()
        {
            // Win32 SetSystemTime reads the fields as UTC.
            SetSystemTime(ref this);
        }
    }
}
