using System.Reflection;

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
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, System.EventArgs.Empty });
        }
    }
}
