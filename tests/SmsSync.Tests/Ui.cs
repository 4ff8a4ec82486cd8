using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SmsSync.Tests
{
    /// <summary>Reaches a form's controls and handlers, as a user reaches them on the screen.</summary>
    internal static class Ui
    {
        internal static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        internal static void Call(object form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        /// <summary>
        /// Acts on the next window that opens and fits, from inside the modal loop that shows it,
        /// as a user answers a dialog.
        /// </summary>
        internal static Timer WhenShown(Func<Form, bool> fits, Action<Form> act)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && fits(f));
                if (shown != null)
                {
                    timer.Dispose();
                    act(shown);
                }
            };
            timer.Start();
            return timer;
        }

        internal static bool IsMessageBox(Form form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }
    }
}
