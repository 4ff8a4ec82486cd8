/*
 * Drives SmsSyncForm through its controls for local backup and restore to My Documents or a
 * storage card, and checks the CSV files it writes and the messages it restores. Each test gets a
 * fresh Device and form and a unique file name; Dispose closes the form, deletes every CSV
 * starting with that name in both locations and removes the storage card folder only when the test
 * made it. PutMessages fills the device with three messages whose time, read flag, number and
 * quoted body the backup must render, and Backup sets the controls in order before pressing the
 * action.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SmsSync2;
using Xunit;

namespace SmsSync.Tests
{
    public class SmsSyncFormTests : IDisposable
    {
        /// <summary>
        /// Rooted path, so it resolves at the root of the current drive rather than under a working
        /// folder.
        /// </summary>
        private const string StorageCard = "/Storage Card";

        private readonly Device device = new Device();
        private readonly SmsSyncForm form = new SmsSyncForm();
        /// <summary>
        /// The GUID suffix keeps files from different tests apart; Dispose deletes by this prefix,
        /// which also catches the " again" copy.
        /// </summary>
        private readonly string name = "Test Messages " + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Set only by MakeStorageCard, so Dispose never removes a storage card folder the test did
        /// not create.
        /// </summary>
        private bool madeStorageCard;

        public SmsSyncFormTests()
        {
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            foreach (string folder in new string[] { MyDocuments, StorageCard })
                if (Directory.Exists(folder))
                    foreach (string file in Directory.GetFiles(folder, name + "*.csv"))
                        File.Delete(file);
            if (madeStorageCard)
                Directory.Delete(StorageCard, true);
            device.Dispose();
        }

        private static string MyDocuments
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal); }
        }

        private MenuItem Action
        {
            get { return Ui.Get<MenuItem>(form, "actionItemMenu"); }
        }

        private ComboBox Files
        {
            get { return Ui.Get<ComboBox>(form, "filesComboBox"); }
        }

        private static void RequireNoStorageCard()
        {
            // Fails when the folder already exists, since Dispose would otherwise remove a folder
            // this test does not own.
            Assert.False(Directory.Exists(StorageCard), StorageCard + " exists on this machine: the storage card tests make and remove it themselves, so move it away first.");
        }

        /// <summary>Gives the device an empty storage card, which the test removes again.</summary>
        private void MakeStorageCard()
        {
            RequireNoStorageCard();
            Directory.CreateDirectory(StorageCard);
            madeStorageCard = true;
        }

        private void PutMessages()
        {
            // The subject holds a comma, quotes and an escaped newline, so the CSV must quote it,
            // double the quotes and keep a real line break; flags 1 marks it read, while message 2
            // has no flags and comes out False.
            device.PutMessage("Inbox", 1, "subject Dinner, at \"Luigi's\"?\\nSay yes\nfrom +15550001\ntime 2024-05-01 18:30:00\nflags 1\n");
            device.PutMessage("Inbox", 2, "subject Unread\nfrom +15550002\ntime 2024-05-02 08:00:00\n");
            // A sent item has no from line; its number comes from the recipient address.
            device.PutMessage("Sent Items", 3, "subject Yes\ntime 2024-05-01 18:31:00\nflags 1\nrecipient\naddress +15550001\naddrtype SMS\ntype 1\n");
        }

        private static string Local(int year, int month, int day, int hour, int minute)
        {
            // Times in the files are UTC and the CSV shows local time, so expected text is
            // converted the same way; 18:30 UTC becomes 20:30 on a machine at UTC+2.
            return new DateTime(year, month, day, hour, minute, 0, DateTimeKind.Utc).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        }

        private void Backup(int location, string fileName)
        {
            // Backup is index 0 of the action list; location 0 is My Documents and 1 the storage
            // card.
            Ui.Get<ComboBox>(form, "actionComboBox").SelectedIndex = 0;
            Ui.Get<ComboBox>(form, "backupLocationCombo").SelectedIndex = location;
            Ui.Get<TextBox>(form, "newFileTextBox").Text = fileName;
            Action.PerformClick();
        }

        [Fact]
        public void OpensWithBackupToMyDocumentsAndTodaysName()
        {
            Assert.Equal("Backup", Ui.Get<ComboBox>(form, "actionComboBox").Text);
            Assert.Equal("My Documents Folder", Ui.Get<ComboBox>(form, "backupLocationCombo").Text);
            DateTime now = DateTime.Now;
            // The default name uses month, day and year without leading zeros.
            Assert.Equal("Text Messages " + now.Month + "-" + now.Day + "-" + now.Year, Ui.Get<TextBox>(form, "newFileTextBox").Text);
        }

        [Fact]
        public void BackupToMyDocumentsWritesEveryMessageAndOkReturnsToTheSettings()
        {
            PutMessages();
            Backup(0, name);

            string csv = File.ReadAllText(Path.Combine(MyDocuments, name + ".csv"));
            Assert.StartsWith("Folder,Number,Time,Read,Body\r\n", csv);
            Assert.Contains("Inbox,+15550001," + Local(2024, 5, 1, 18, 30) + ",True,\"Dinner, at \"\"Luigi's\"\"?\nSay yes\"\r\n", csv);
            Assert.Contains("Inbox,+15550002," + Local(2024, 5, 2, 8, 0) + ",False,Unread\r\n", csv);
            Assert.Contains("Sent Items,+15550001," + Local(2024, 5, 1, 18, 31) + ",True,Yes\r\n", csv);
            // After the run the progress panel stays up and the action button reads OK until
            // pressed.
            Assert.True(Ui.Get<ProgressPanel>(form, "progressPanel").Visible);
            Assert.Equal("OK", Action.Text);

            Action.PerformClick();
            Assert.True(Ui.Get<Panel>(form, "settingsPanel").Visible);
            Assert.Equal("Backup", Action.Text);
        }

        [Fact]
        public void StorageCardIsUsedWhenPresentAndRefusedWhenMissing()
        {
            RequireNoStorageCard();
            Ui.Get<ComboBox>(form, "backupLocationCombo").SelectedIndex = 1;
            // Without the folder, choosing the storage card is refused with a placeholder.
            Ui.AssertLocationRefused(form, "<No Storage Card>");

            MakeStorageCard();

            PutMessages();
            Backup(1, name);
            // Five lines: the header, three messages, and one more because the first body's quoted
            // line break splits its row in two for ReadAllLines.
            Assert.Equal(5, File.ReadAllLines(Path.Combine(StorageCard, name + ".csv")).Length);
        }

        [Fact]
        public void RestoreOntoAnEmptyDeviceGivesTheSameBackup()
        {
            PutMessages();
            Backup(0, name);
            // OK returns to the settings; disposing the device here leaves it without messages,
            // which the two Inbox files expected after restore rely on.
            Action.PerformClick();
            device.Dispose();

            Ui.Get<ComboBox>(form, "actionComboBox").SelectedIndex = 1;
            Assert.True(Files.Items.Contains(name));
            Files.SelectedItem = name;
            Action.PerformClick();
            Assert.Equal("OK", Action.Text);
            Assert.Equal(2, device.MessageFiles("Inbox").Length);
            Action.PerformClick();

            Backup(0, name + " again");
            // A second backup after the restore must match the first line for line, so the round
            // trip loses nothing.
            Assert.Equal(File.ReadAllLines(Path.Combine(MyDocuments, name + ".csv")), File.ReadAllLines(Path.Combine(MyDocuments, name + " again.csv")));
        }

        [Fact]
        public void RestoreIsRefusedWhereThereIsNoBackup()
        {
            MakeStorageCard();
            Ui.Get<ComboBox>(form, "actionComboBox").SelectedIndex = 1;
            Ui.Get<ComboBox>(form, "backupLocationCombo").SelectedIndex = 1;
            // An empty card offers no files and disables the action.
            Assert.Equal("<No Files Found>", Files.Text);
            Assert.False(Action.Enabled);
        }

        [Fact]
        public void BackupIsDisabledWhileTheFileNameIsEmpty()
        {
            Ui.Get<TextBox>(form, "newFileTextBox").Text = "";
            Assert.False(Action.Enabled);
            Ui.Get<TextBox>(form, "newFileTextBox").Text = name;
            Assert.True(Action.Enabled);
        }

        [Fact]
        public void ExitClosesTheProgram()
        {
            Ui.Get<MenuItem>(form, "exitMenu").PerformClick();
            Assert.False(form.Visible);
        }
    }
}
