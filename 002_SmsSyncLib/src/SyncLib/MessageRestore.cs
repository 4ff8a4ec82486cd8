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
    /// Stores the messages of a backup that <see cref="MessageBackup"/> wrote back on the device,
    /// each in the SMS folder its row names.
    /// </summary>
    public class MessageRestore
    {
        /// <summary>Raised as messages are stored, and last when the run is complete or stopped.</summary>
        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        // Where the run reads the backup: the online account and its title, or a file when the
        // account is null.
        private OnlineStorageAccount account;
        private string source;

        /// <summary>Restores the backup held in the given file.</summary>
        public void RestoreFromFile(string filename)
        {
            this.account = null;
            this.source = filename;
            Run();
        }

        /// <summary>Restores the backup stored on the online account under the given title.</summary>
        public void RestoreFromOnline(OnlineStorageAccount account, string title)
        {
            this.account = account;
            this.source = title;
            Run();
        }

        private void Run()
        {
            int progress = 0;
            int maximum = 0;
            try
            {
                string text = account == null ? File.ReadAllText(source) : account.GetBackup(source);
                List<string[]> rows = Parse(text);
                // The first row is the header.
                maximum = Math.Max(rows.Count - 1, 0);
                SmsAccount sms = Utilities.MessageStore.SmsAccount;
                SmsMessageFolder[] folders = { sms.Inbox, sms.SentItems };

                for (int i = 1; i < rows.Count; i++)
                {
                    string[] row = rows[i];
                    SmsMessageFolder folder = null;
                    foreach (SmsMessageFolder f in folders)
                    {
                        if (f.Name == row[0])
                        {
                            folder = f;
                        }
                    }
                    if (folder == null)
                    {
                        throw new FormatException("Unknown folder \"" + row[0] + "\" in row " + (i + 1) + ".");
                    }

                    using (SmsMessage m = new SmsMessage())
                    {
                        m.Body = row[4];
                        // The number is the sender of a received message and the recipient of
                        // any other.
                        if (folder == sms.Inbox)
                        {
                            m.From = new Recipient(row[1]);
                        }
                        else
                        {
                            m.To.Add(new Recipient(row[1]));
                        }
                        m.Read = bool.Parse(row[3]);
                        m.DeliveryTime = DateTime.ParseExact(row[2], MessageBackup.TimeFormat, CultureInfo.InvariantCulture);
                        m.Update();
                        m.MoveTo(folder);
                    }
                    OnStatusChanged(new StatusChangedEventArgs("Restoring message " + (++progress) + " of " + maximum, progress, maximum, false));
                }

                OnStatusChanged(new StatusChangedEventArgs("Restored " + maximum + " messages.", progress, maximum, true));
            }
            catch (Exception ex)
            {
                OnStatusChanged(new StatusChangedEventArgs("Restore failed: " + ex.Message, progress, maximum, true));
            }
        }

        /// <summary>
        /// Splits RFC 4180 CSV text into rows of fields. Quoted fields may hold commas, doubled
        /// quotes and line breaks; blank lines give no row.
        /// </summary>
        private static List<string[]> Parse(string text)
        {
            List<string[]> rows = new List<string[]>();
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            // A line break appended at the end closes the last row like any other.
            text += "\n";
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append(c);
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    if (fields.Count > 0 || field.Length > 0)
                    {
                        fields.Add(field.ToString());
                        rows.Add(fields.ToArray());
                    }
                    fields.Clear();
                    field.Length = 0;
                }
                else
                {
                    field.Append(c);
                }
            }
            return rows;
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
