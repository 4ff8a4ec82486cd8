using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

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
        /// The chosen location can't be had: backing up and restoring both show its placeholder,
        /// and neither can be started.
        /// </summary>
        internal static void AssertLocationRefused(object form, string placeholder)
        {
            Assert.Equal(placeholder, Get<TextBox>(form, "newFileTextBox").Text);
            Assert.False(Get<MenuItem>(form, "actionItemMenu").Enabled);
            Get<ComboBox>(form, "actionComboBox").SelectedIndex = 1;
            Assert.Equal(placeholder, Get<ComboBox>(form, "filesComboBox").Text);
            Assert.False(Get<MenuItem>(form, "actionItemMenu").Enabled);
        }
    }

    /// <summary>
    /// Acts on the next window that opens and fits, from inside the modal loop that shows it, as a
    /// user answers a dialog.
    /// </summary>
    internal abstract class Answer
    {
        private Timer timer;

        internal Timer Start()
        {
            timer = new Timer();
            timer.Interval = 50;
            timer.Tick += new EventHandler(this.Tick);
            timer.Start();
            return timer;
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form shown in Application.OpenForms)
            {
                if (shown.Visible && Fits(shown))
                {
                    timer.Dispose();
                    Act(shown);
                    return;
                }
            }
        }

        protected abstract bool Fits(Form form);

        protected abstract void Act(Form form);
    }

    /// <summary>Closes the next message box, noting that one was shown.</summary>
    internal sealed class MessageBoxAnswer : Answer
    {
        internal bool Shown;

        protected override bool Fits(Form form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }

        protected override void Act(Form form)
        {
            Shown = true;
            form.Close();
        }
    }
}
