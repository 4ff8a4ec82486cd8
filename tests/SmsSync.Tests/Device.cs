using System;
using System.IO;
using System.Text;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SmsSync.Tests
{
    /// <summary>
    /// The device stand-in keeps its state under the folder that SMSSYNC_DEVICE names and reads it
    /// again on every access. Tests share one device for the process, emptied of messages for each.
    /// </summary>
    internal sealed class Device : IDisposable
    {
        internal const string PhoneNumber = "+15550100";

        internal static readonly string Folder = Path.Combine(Path.GetTempPath(), "smssync-device-" + Guid.NewGuid().ToString("N"));

        static Device()
        {
            // The device runs the program: its GetModuleFileName names SmsSync2.exe, whose
            // SmsSync2.exe.config the library's ConfigurationManager reads.
            Environment.SetEnvironmentVariable("SMSSYNC_PROGRAM", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmsSync2.exe"));
            // The device's programs (poutlook.exe, iexplore.exe, autoprof.exe) are the stand-ins of stubs/programs.
            string programs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/programs"));
            Environment.SetEnvironmentVariable("PATH", programs + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        internal Device()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "phone-number"), PhoneNumber + "\n");
            Environment.SetEnvironmentVariable("SMSSYNC_DEVICE", Folder);
            // An MMS store and one e-mail account, there before the library first logs on.
            Directory.CreateDirectory(Path.Combine(Folder, "mms"));
            Directory.CreateDirectory(Path.Combine(Folder, "mail", "Work"));
            File.WriteAllText(Path.Combine(Folder, "mail", "Work", "account"), "transport IMAP4\n");
            Clear();
        }

        private static void Clear()
        {
            foreach (string file in Directory.GetFiles(Folder, "*.msg", SearchOption.AllDirectories))
                File.Delete(file);
            foreach (string file in Directory.GetFiles(Folder, "*.item", SearchOption.AllDirectories))
                File.Delete(file);
            foreach (string name in new string[] { "outgoing-sms", "outgoing-email", "dialogs", "infrared", "poutlook", "browser", "meetings" })
                File.Delete(Path.Combine(Folder, name));
        }

        /// <summary>
        /// What the stand-ins recorded in a device file, once it has the given lines: the device's
        /// programs record on their own time.
        /// </summary>
        internal static string Recorded(string name, int lines)
        {
            string path = Path.Combine(Folder, name);
            for (int i = 0; i < 50 && (!File.Exists(path) || File.ReadAllLines(path).Length < lines); i++)
                System.Threading.Thread.Sleep(100);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        /// <summary>Puts a message file on the device the way the README tells a user to.</summary>
        internal void PutMessage(string folder, int id, string text)
        {
            string path = Path.Combine(Folder, "sms", folder);
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, id + ".msg"), text, new UTF8Encoding(false));
        }

        internal string[] MessageFiles(string folder)
        {
            string path = Path.Combine(Folder, "sms", folder);
            return Directory.Exists(path) ? Directory.GetFiles(path, "*.msg") : new string[0];
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
