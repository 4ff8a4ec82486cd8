/*
 * Creates hidden message windows that turn a posted notification message into a Changed event,
 * either on the caller's thread or on one shared background thread running its own GetMessage
 * loop. With a custom pump, the first Create starts that thread, which makes the first window.
 * Later calls post a create request to the first listed window and poll the static newWindow slot
 * until the pump fills it. Disposing the last listed window posts WM_QUIT and waits for the loop
 * to end.
 */
using System;
using System.Collections;
using System.Threading;
using Microsoft.WindowsCE.Forms;

namespace SmsSyncLib.WindowsMobile.Status
{
    internal class NotificationWindow : MessageWindow, IDisposable
    {
        private const int WM_CHANGEEVENT = 0x8002;
        // Message for creating new notification windows.
        private const int WM_CREATENOTIFICATIONWINDOW = 0x8003;
        // Message for notifications.
        public const int WM_NOTIFICATION = 0x8001;
        private const string WindowPrefix = "Notifications_";
        private const int WM_QUIT = 0x0012;

        public event ChangeEventHandler Changed;

        private static NotificationWindow newWindow = null;

        private static bool pumping = false;

        private static Thread pumpThread = null;

        private static ArrayList windows = new ArrayList();

        public static NotificationWindow Create(bool useCustomMessagePump)
        {
            NotificationWindow window = null;
            // Serializes calls to Create so one caller at a time uses the shared newWindow slot.
            lock (typeof(NotificationWindow))
            {
                if (!useCustomMessagePump)
                    window = new NotificationWindow();
                else
                {
                    // Cleared so the poll below waits for the window made for this call, not one
                    // left from an earlier call.
                    newWindow = null;
                    if (pumpThread == null)
                    {
                        pumpThread = new Thread(new ThreadStart(MessagePump));
                        pumpThread.Start();
                        while (newWindow == null)
                            Thread.Sleep(100);
                        window = newWindow;
                    }
                    else
                    {
                        Message m = new Message();
                        m.Msg = WM_CREATENOTIFICATIONWINDOW;
                        // windows[0] is the pump's first window, so the request lands in the pump
                        // thread's queue.
                        m.HWnd = (IntPtr)windows[0];
                        MessageWindow.PostMessage(ref m);
                        while (newWindow == null)
                            Thread.Sleep(100);
                        window = newWindow;
                    }
                    newWindow = null;
                }
            }
            return window;
        }

        public void Dispose()
        {
            // Only shut down the message pump thread if the last Notification object has been disposed.
            if (windows.Contains(Hwnd))
            {
                // The pump is stopped before the handle is removed, because StopMessagePump posts
                // to windows[0].
                if (windows.Count == 1)
                    StopMessagePump();
                windows.Remove(Hwnd);
            }
            base.Dispose();
            GC.SuppressFinalize(this);
        }

        ~NotificationWindow()
        {
            Dispose();
        }

        private static void MessagePump()
        {
            newWindow = new NotificationWindow();
            windows.Add(newWindow.Hwnd);
            pumping = true;
            WindowsCE.Forms.NativeMethods.MSG msg;
            // GetMessage returns false on WM_QUIT, which ends the loop and clears pumping.
            while (WindowsCE.Forms.NativeMethods.GetMessage(out msg, IntPtr.Zero, 0, 0))
            {
                // Intercepted rather than dispatched, so the new window is built on this thread
                // and served by this loop.
                if (msg.message == WM_CREATENOTIFICATIONWINDOW)
                {
                    newWindow = new NotificationWindow();
                    windows.Add(newWindow.Hwnd);
                }
                else
                    WindowsCE.Forms.NativeMethods.DispatchMessage(ref msg);
            }
            pumping = false;
        }

        public void SetWindowName(string windowName)
        {
            // For example, "Battery" gives the caption "Notifications_Battery".
            Text = WindowPrefix + windowName;
        }
        protected static void StopMessagePump()
        {
            if (pumping)
            {

                Message m = new Message();
                m.HWnd = (IntPtr)windows[0];
                m.Msg = WM_QUIT;
                MessageWindow.PostMessage(ref m);
                while (pumping)
                    Thread.Sleep(100);
                pumpThread = null;
            }
        }

        protected override void WndProc(ref Message msg)
        {
            switch (msg.Msg)
            {
                case WM_NOTIFICATION:
                    // Reposting defers the Changed handlers to a later dispatch; only WParam
                    // reaches ChangeEventArgs.
                    Message m = Message.Create(Hwnd, WM_CHANGEEVENT, msg.WParam, msg.LParam);
                    MessageWindow.PostMessage(ref m);
                    break;
                case WM_CHANGEEVENT:
                    if (Changed != null)
                        Changed(this, new ChangeEventArgs(msg.WParam));
                    break;
            }
            base.WndProc(ref msg);
        }
    }
}
