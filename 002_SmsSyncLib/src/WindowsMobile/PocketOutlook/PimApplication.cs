using System;
using System.Diagnostics;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Class that controls display of the PocketOutlook Client
    /// </summary>
    /// <remarks>
    /// It is a static class.
    /// </remarks>
    public static class PimApplication
    {
        /// <summary>
        /// Every method starts this executable with a page argument and does not wait for it.
        /// </summary>
        private const string app = "poutlook.exe";
        static PimApplication()
        {
        }
        /// <summary>
        /// Launch Pocket Outlook and navigate to the default Calendar page
        /// </summary>
        public static void DisplayCalendar()
        {
            Process.Start(app, "calendar");
        }
        /// <summary>
        /// Launch Pocket Outlook and navigate to the indicated CalendarView
        /// </summary>
        /// <param name="view"></param>
        public static void DisplayCalendar(CalendarView view)
        {
            // The view's numeric value is added as one character, not as digits. A value of 100
            // gives "calendar -vd".
            Process.Start(app, "calendar -v" + (char)(int)view);
        }
        /// <summary>
        /// Launch Pocket Outlook and navigate to the appointment indicated
        /// by the time specified.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="date"></param>
        public static void DisplayCalendar(CalendarView view, DateTime date)
        {
            // The date is sent as eight digits (year, month, day) with no separators, and the time
            // of day is dropped.
            Process.Start(app, "calendar -v" + (char)(int)view + " -d" + date.ToString("yyyyMMdd"));
        }
        /// <summary>
        /// Launch Pocket Outlook and navigate to the Contacts page.
        /// </summary>
        public static void DisplayContacts()
        {
            Process.Start(app, "contacts");
        }
        /// <summary>
        /// Launch Pocket Outlook and navigate to the Task page.
        /// </summary>
        public static void DisplayTasks()
        {
            Process.Start(app, "tasks");
        }
    }
}
