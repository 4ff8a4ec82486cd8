/*
 * Runs the program's online backup and restore against a local Python server that the OnlineServer
 * fixture starts once for all tests of OnlineTests, on the port taken from the program's
 * OnlineStorageUrl setting. Each test builds its own device, shows a fresh SmsSyncForm switched to
 * the online location, and uses a new random e-mail, because accounts and backups on the shared
 * server outlive each test. Account dialogs are answered by Answer subclasses started before the
 * link that opens them; they fill the fields, press OK and report whether a message box refused.
 * Results are then read from the form's controls, from separate OnlineStorageAccount sessions or
 * from files in the server's data folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using SmsSync2;
using SmsSyncLib;
using SmsSyncLib.WindowsMobile.PocketOutlook;
using Xunit;

namespace SmsSync.Tests
{
    /// <summary>The online storage stand-in, on the port that the program's settings name.</summary>
    public sealed class OnlineServer : IDisposable
    {
        /// <summary>
        /// A new folder per fixture, passed to the server and removed with it in Dispose; tests
        /// also read files the server writes there.
        /// </summary>
        internal readonly string Data = Path.Combine(Path.GetTempPath(), "smssync-server-" + Guid.NewGuid().ToString("N"));
        private readonly Process process;

        public OnlineServer()
        {
            new Device().Dispose();
            // Uri.Port gives the scheme's default port when the URL names none.
            int port = new Uri(SmsSyncLib.Configuration.ConfigurationManager.AppSettings["OnlineStorageUrl"]).Port;
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder until the script is found; the first step only drops
            // the trailing separator, and past the drive root GetDirectoryName returns null so
            // Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "stubs/server/server.py")))
                root = Path.GetDirectoryName(root);
            // Both paths are quoted because they can hold spaces; the port goes in bare.
            ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs/server/server.py") + "\" " + port + " \"" + Data + "\"");
            // Redirecting standard output requires UseShellExecute to be off.
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
            // The server prints its first line once it holds the port, and ends when another
            // server holds it.
            if (process.StandardOutput.ReadLine() == null)
                throw new InvalidOperationException("The online storage stand-in could not listen on port " + port + ": another server holds it.");
        }

        public void Dispose()
        {
            // Kill then WaitForExit so the server has let go of the folder before it is deleted
            // recursively.
            process.Kill();
            process.WaitForExit();
            Directory.Delete(Data, true);
        }
    }

    /// <summary>
    /// xUnit creates one OnlineServer for the whole class and hands that same instance to each
    /// test's constructor.
    /// </summary>
    public class OnlineTests : IClassFixture<OnlineServer>, IDisposable
    {
        private readonly OnlineServer server;
        private readonly Device device = new Device();
        private readonly SmsSyncForm form = new SmsSyncForm();
        /// <summary>
        /// Unique per test so an account made by one test never collides with another's on the
        /// shared server.
        /// </summary>
        private readonly string email = Guid.NewGuid().ToString("N") + "@example.com";

        public OnlineTests(OnlineServer server)
        {
            this.server = server;
            form.Show();
            // Index 2 of the location list is the online location, the one that shows "<Not Logged
            // In>" when no account is set.
            Ui.Get<ComboBox>(form, "backupLocationCombo").SelectedIndex = 2;
        }

        public void Dispose()
        {
            form.Dispose();
            device.Dispose();
        }

        private MenuItem Action
        {
            get { return Ui.Get<MenuItem>(form, "actionItemMenu"); }
        }

        private ComboBox Files
        {
            get { return Ui.Get<ComboBox>(form, "filesComboBox"); }
        }

        /// <summary>
        /// Answers the account dialog that the link opens; returns whether the dialog refused with
        /// a message and stayed open (it is then cancelled).
        /// </summary>
        private bool UseAccountDialog(string link, string email, string password)
        {
            AccountAnswer answer = new AccountAnswer(email, password);
            // Started before the link is invoked, because the dialog appears while the link
            // handler runs and must find the answer waiting.
            answer.Start();
            Ui.Call(form, link);
            return answer.Refused;
        }

        private sealed class AccountAnswer : Answer
        {
            private readonly string email;
            private readonly string password;
            /// <summary>
            /// Set by Act and read only after the link call has returned.
            /// </summary>
            internal bool Refused;

            internal AccountAnswer(string email, string password)
            {
                this.email = email;
                this.password = password;
            }

            protected override bool Fits(Form form)
            {
                // Only the account dialog fits, so any other form that opens is left alone.
                return form is OnlineAccountForm;
            }

            protected override void Act(Form dialog)
            {
                Ui.Get<TextBox>(dialog, "emailTextBox").Text = email;
                Ui.Get<TextBox>(dialog, "passwordTextBox").Text = password;
                MessageBoxAnswer box = new MessageBoxAnswer();
                // Message boxes raised while OK is handled are answered by box.
                using (box.Start())
                    Ui.Get<MenuItem>(dialog, "okMenu").PerformClick();
                // A box alone is not enough: the dialog must still be showing with no
                // DialogResult, so a box shown on success while the dialog closes is not counted
                // as a refusal.
                Refused = box.Shown && dialog.Visible && dialog.DialogResult == DialogResult.None;
                if (Refused)
                    Ui.Get<MenuItem>(dialog, "cancelMenu").PerformClick();
            }
        }

        /// <summary>Asks for a password reminder and cancels the dialog.</summary>
        private sealed class ForgotAnswer : Answer
        {
            private readonly string email;

            internal ForgotAnswer(string email)
            {
                this.email = email;
            }

            protected override bool Fits(Form form)
            {
                return form is OnlineAccountForm;
            }

            protected override void Act(Form dialog)
            {
                Ui.Get<TextBox>(dialog, "emailTextBox").Text = email;
                // Any message box the forgot-password handler raises is answered; the dialog is
                // then cancelled, so no login takes place.
                using (new MessageBoxAnswer().Start())
                    Ui.Call(dialog, "forgotLink_Click");
                Ui.Get<MenuItem>(dialog, "cancelMenu").PerformClick();
            }
        }

        [Fact]
        public void CreatedAccountIsShownAndTheSameEmailIsRefusedAgain()
        {
            Assert.False(UseAccountDialog("createLink_Click", email, "secret"));
            Assert.Equal(email, Ui.Get<Label>(form, "onlineAccountLabel").Text);

            // A second create with the same e-mail is refused even with a different password.
            Assert.True(UseAccountDialog("createLink_Click", email, "other"));
        }

        [Fact]
        public void AccountWithAnEmptyEmailOrPasswordIsRefused()
        {
            Assert.True(UseAccountDialog("createLink_Click", "", ""));
            // An e-mail with an empty password is refused in the dialog, and the library's Login
            // also returns false for it.
            Assert.True(UseAccountDialog("createLink_Click", email, ""));
            Assert.False(new OnlineStorageAccount().Login(email, ""));
        }

        [Fact]
        public void LoginShowsTheAccountAndItsBackupsAndAWrongPasswordIsRefused()
        {
            OnlineStorageAccount account = new OnlineStorageAccount();
            // The account and a backup are made directly through the library, bypassing the form;
            // the backup name holds a comma and quotes to check it survives listing.
            Assert.True(account.RegisterAccount(email, "secret"));
            account.UploadBackup("Old, \"first\" backup", "Folder,Number,Time,Read,Body\r\n");

            // A wrong password is refused and leaves the label without the address.
            Assert.True(UseAccountDialog("loginLink_Click", email, "wrong"));
            Assert.NotEqual(email, Ui.Get<Label>(form, "onlineAccountLabel").Text);

            Assert.False(UseAccountDialog("loginLink_Click", email, "secret"));
            Assert.Equal(email, Ui.Get<Label>(form, "onlineAccountLabel").Text);
            // Index 1 is the restore action, which fills the file list from the account's backups.
            Ui.Get<ComboBox>(form, "actionComboBox").SelectedIndex = 1;
            Assert.Equal("Old, \"first\" backup", Files.Text);
            Assert.True(Action.Enabled);
        }

        [Fact]
        public void ForgotPasswordIsRecordedByTheServer()
        {
            new ForgotAnswer(email).Start();
            // The forgot answer is armed before the login link opens the dialog; the server
            // records the e-mail as a line of forgotten.txt.
            Ui.Call(form, "loginLink_Click");

            Assert.Contains(email, File.ReadAllLines(Path.Combine(server.Data, "forgotten.txt")));
        }

        [Fact]
        public void BackupOnlineAppearsInTheAccountsList()
        {
            device.PutMessage("Inbox", 1, "subject Hi\nfrom +15550001\ntime 2024-05-01 18:30:00\n");
            Assert.False(UseAccountDialog("createLink_Click", email, "secret"));
            Ui.Get<TextBox>(form, "newFileTextBox").Text = "Phone backup";
            Action.PerformClick();
            // The action button reading OK marks a finished run.
            Assert.Equal("OK", Action.Text);

            OnlineStorageAccount again = new OnlineStorageAccount();
            // A separate session logging in with the same credentials sees the upload, and the
            // stored subject appears as the last field of a CSV row.
            Assert.True(again.Login(email, "secret"));
            Assert.Contains("Phone backup", again.FilesOnAccount);
            Assert.Contains(",Hi\r\n", again.GetBackup("Phone backup"));
        }

        [Fact]
        public void RestoreOnlineStoresEveryMessageOfALongBackup()
        {
            StringBuilder csv = new StringBuilder("Folder,Number,Time,Read,Body\r\n");
            string[] bodies = new string[300];
            // Each body mixes a non-ASCII degree sign, a comma, quotes and fifty é, so encoding,
            // CSV quoting and size are tested together.
            for (int i = 0; i < bodies.Length; i++)
                bodies[i] = "n\u00b0" + i + ", \"quoted\" " + new string('\u00e9', 50);
            foreach (string body in bodies)
                csv.Append("Inbox,+15550001,2024-05-01 18:30:00,True,\"" + body.Replace("\"", "\"\"") + "\"\r\n");
            OnlineStorageAccount account = new OnlineStorageAccount();
            Assert.True(account.RegisterAccount(email, "secret"));
            account.UploadBackup("Long", csv.ToString());
            // Guards that the payload really is large: over 30000 characters once URL-encoded.
            Assert.True(UriEncoder.UrlEncode(csv.ToString()).Length > 30000);

            Assert.False(UseAccountDialog("loginLink_Click", email, "secret"));
            Ui.Get<ComboBox>(form, "actionComboBox").SelectedIndex = 1;
            Files.SelectedItem = "Long";
            Action.PerformClick();

            Assert.Equal("OK", Action.Text);
            List<string> stored = new List<string>();
            foreach (SmsMessage m in OutlookSession.MessageStore.SmsAccount.Inbox)
                stored.Add(m.Body);
            // The store's enumeration order is not relied on; both lists are sorted ordinally
            // before comparing.
            stored.Sort(StringComparer.Ordinal);
            Array.Sort(bodies, StringComparer.Ordinal);
            Assert.Equal(bodies, stored);
        }

        [Fact]
        public void BeforeLoginTheOnlineLocationIsNotOffered()
        {
            // onlineAccount is static, so a login from an earlier test would carry into this form;
            // it is reset here to a new account that has not logged in.
            typeof(SmsSyncForm).GetField("onlineAccount", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new OnlineStorageAccount());
            // Switching away and back makes the location list raise its selection change again
            // with the reset account.
            Ui.Get<ComboBox>(form, "backupLocationCombo").SelectedIndex = 0;
            Ui.Get<ComboBox>(form, "backupLocationCombo").SelectedIndex = 2;
            Ui.AssertLocationRefused(form, "<Not Logged In>");
        }
    }
}
