using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using SmsSyncLib;
using SmsSyncLib.WindowsMobile.PocketOutlook;

namespace WindowsMobileSmsSync.SyncLib
{
    /// <summary>
    /// Writes the SMS messages of the device's Inbox and Sent Items as CSV text: a header row, then
    /// one row a message with its folder, the other party's number, time, read state and body.
    /// </summary>
    public class MessageBackup
    {
        /// <summary>The format of the time column, read back by <see cref="MessageRestore"/>.</summary>
        internal const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>Raised as messages are read, and last when the run is complete or stopped.</summary>
        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        // Where the run stores the backup: the online account and its title, or a file when the
        // account is null.
        private OnlineStorageAccount account;
        private string target;

        /// <summary>Writes the backup to the given file.</summary>
        public void BackupToFile(string filename)
        {
            this.account = null;
            this.target = filename;
            Run();
        }

        /// <summary>Uploads the backup to the online account under the given title.</summary>
        public void BackupOnline(OnlineStorageAccount account, string title)
        {
            this.account = account;
            this.target = title;
            Run();
        }

        private void Run()
        {
            int progress = 0;
            int maximum = 0;
            try
            {
                SmsAccount sms = Utilities.MessageStore.SmsAccount;
                // The folders are listed first so that the progress bar knows its end.
                List<SmsMessage> received = new List<SmsMessage>(sms.Inbox);
                List<SmsMessage> sent = new List<SmsMessage>(sms.SentItems);
                maximum = received.Count + sent.Count;

                StringBuilder csv = new StringBuilder("Folder,Number,Time,Read,Body\r\n");
                foreach (SmsMessage m in received)
                {
                    AddRow(csv, sms.Inbox.Name, m.From.Address, m);
                    OnStatusChanged(new StatusChangedEventArgs("Reading message " + (++progress) + " of " + maximum, progress, maximum, false));
                }
                foreach (SmsMessage m in sent)
                {
                    AddRow(csv, sms.SentItems.Name, m.To[0].Address, m);
                    OnStatusChanged(new StatusChangedEventArgs("Reading message " + (++progress) + " of " + maximum, progress, maximum, false));
                }

                if (account == null)
                {
                    File.WriteAllText(target, csv.ToString());
                }
                else
                {
                    account.UploadBackup(target, csv.ToString());
                }
                OnStatusChanged(new StatusChangedEventArgs("Backed up " + maximum + " messages.", progress, maximum, true));
            }
            catch (Exception ex)
            {
                OnStatusChanged(new StatusChangedEventArgs("Backup failed: " + ex.Message, progress, maximum, true));
            }
        }

        private static void AddRow(StringBuilder csv, string folder, string number, SmsMessage m)
        {
            csv.Append(Quote(folder)).Append(',').Append(Quote(number)).Append(',');
            csv.Append(m.DeliveryTime.ToString(TimeFormat, CultureInfo.InvariantCulture)).Append(',');
            csv.Append(m.Read).Append(',').Append(Quote(m.Body)).Append("\r\n");
            // The row holds all the backup needs, so the native message can be let go.
            m.Dispose();
        }

        /// <summary>
        /// Quotes a field as RFC 4180 asks: only when it holds a comma, quote or line break, with
        /// its quotes doubled.
        /// </summary>
        private static string Quote(string field)
        {
            if (field.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
            {
                return field;
            }
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }

        private void OnStatusChanged(StatusChangedEventArgs e)
        {
            EventHandler<StatusChangedEventArgs> handler = StatusChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
