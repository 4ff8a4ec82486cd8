/*
 * Starts the app by running the sync form on the message loop, after subscribing a handler to the
 * domain's unhandled exceptions.
 */
using System;
using System.Windows.Forms;

namespace SmsSync2
{
    static class Program
    {
        [MTAThread]
        private static void Main()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            Application.Run(new SmsSyncForm());
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }
    }
}
