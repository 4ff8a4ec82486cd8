// Stand-in for the .NET Compact Framework's Microsoft.WindowsCE.Forms.MessageWindow: a hidden window
// whose messages reach an overridable WndProc, built on Windows Forms' NativeWindow. The messages
// that the device's stand-ins post to a window (pimstore's item notifications) come in here too.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    /// <summary>
    /// A hidden window that receives window messages.
    /// </summary>
    public class MessageWindow : IDisposable
    {
        // Windows Forms posts messages and sets window captions in its internal XplatUI class (X11
        // under Mono); NativeWindow offers neither.
        private static readonly Type xplatUI = typeof(NativeWindow).Assembly.GetType("System.Windows.Forms.XplatUI");
        private static readonly Type msgType = typeof(NativeWindow).Assembly.GetType("System.Windows.Forms.Msg");

        private readonly Window window;

        private delegate void PostCallback(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam);

        // Kept in a field so that the collector leaves the delegate that native code calls.
        private static readonly PostCallback post = new PostCallback(Post);

        [DllImport("pimstore.dll")]
        private static extern void PimSetPoster(PostCallback post);

        /// <summary>
        /// Gives the Pocket Outlook stand-in the way into Windows Forms' message queue; without it
        /// (no stand-in on the library path) nothing posts.
        /// </summary>
        static MessageWindow()
        {
            try
            {
                PimSetPoster(post);
            }
            catch (DllNotFoundException)
            {
            }
        }

        /// <summary>
        /// Creates the window on the calling thread, whose message loop then delivers its messages.
        /// </summary>
        public MessageWindow()
        {
            this.window = new Window(this);
            CreateParams cp = new CreateParams();
            // Mono's X11 window needs a caption, if only an empty one.
            cp.Caption = "";
            this.window.CreateHandle(cp);
        }

        /// <summary>Gets the window's handle.</summary>
        public IntPtr Hwnd
        {
            get { return this.window.Handle; }
        }

        /// <summary>Sets the window's caption.</summary>
        public string Text
        {
            set { CallXplatUI("Text", new Type[] { typeof(IntPtr), typeof(string) }, this.Hwnd, value); }
        }

        /// <summary>
        /// Handles a message; the default handling is the system's.
        /// </summary>
        protected virtual void WndProc(ref Message m)
        {
            System.Windows.Forms.Message message = System.Windows.Forms.Message.Create(m.HWnd, m.Msg, m.WParam, m.LParam);
            this.window.DefWndProc(ref message);
            m.Result = message.Result;
        }

        /// <summary>Stops the window's messages from reaching WndProc.</summary>
        public void Dispose()
        {
            // Mono's X11 driver cannot destroy a window that no Control owns (it takes every
            // window for a Control's), so the handle is let go and the hidden window stays.
            this.window.ReleaseHandle();
        }

        /// <summary>
        /// Puts a message in the queue of the thread that owns m.HWnd and returns at once.
        /// </summary>
        public static void PostMessage(ref Message m)
        {
            CallXplatUI("PostMessage", new Type[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) },
                m.HWnd, Enum.ToObject(msgType, m.Msg), m.WParam, m.LParam);
        }

        private static void Post(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            Message m = Message.Create(hWnd, msg, wparam, lparam);
            PostMessage(ref m);
        }

        private static void CallXplatUI(string name, Type[] types, params object[] args)
        {
            xplatUI.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic, null, types, null).Invoke(null, args);
        }

        /// <summary>
        /// The native window; it hands each message to its MessageWindow's WndProc.
        /// </summary>
        private sealed class Window : NativeWindow
        {
            private readonly MessageWindow owner;

            internal Window(MessageWindow owner)
            {
                this.owner = owner;
            }

            protected override void WndProc(ref System.Windows.Forms.Message m)
            {
                Message message = Message.Create(m.HWnd, m.Msg, m.WParam, m.LParam);
                this.owner.WndProc(ref message);
                m.Result = message.Result;
            }
        }
    }
}
