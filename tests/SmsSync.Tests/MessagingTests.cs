/*
 * Drives the Pocket Outlook message classes against the message files kept under Device.Folder,
 * checking both the objects the store returns and the files and records it writes. Each test gets
 * its own Device through the field and disposes it in Dispose, while Store and Work are read
 * afresh from OutlookSession on every use. DeviceFile, Files and Id map between relative paths,
 * stored .msg names and item ids, so assertions can compare the API's view with the disk. Tests
 * that change shared settings, the registry or the mms folder put them back in finally blocks, so
 * later tests start from the same device.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using SmsSyncLib.WindowsMobile.PocketOutlook;
using SmsSyncLib.WindowsMobile.PocketOutlook.MessageInterception;
using Xunit;

namespace SmsSync.Tests
{
    public class MessagingTests : IDisposable
    {
        /// <summary>
        /// Full registry path, in the form Registry.SetValue takes; the cleanup in
        /// SmsGoesToEachRecipientAndItsCopyToSentItems opens the same key through a relative path
        /// under CurrentUser, so the two must stay in step.
        /// </summary>
        private const string InboxSettings = @"HKEY_CURRENT_USER\Software\Microsoft\Inbox\Settings";

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own Device and Dispose
        /// ends it.
        /// </summary>
        private readonly Device device = new Device();

        /// <summary>
        /// Read on each access rather than held in a field, so a test always sees OutlookSession's
        /// current store.
        /// </summary>
        private static MessageStore Store
        {
            get { return OutlookSession.MessageStore; }
        }

        /// <summary>
        /// Looked up by account name each time; AccountsAreReachedThroughOneStore shows this gives
        /// the same object as index 0.
        /// </summary>
        private static EmailAccount Work
        {
            get { return Store.EmailAccounts["Work"]; }
        }

        public void Dispose()
        {
            device.Dispose();
        }

        private static string DeviceFile(string path)
        {
            // Forward-slash paths such as "mail/Work/Sent Items" are joined as they stand;
            // Path.Combine returns a rooted second argument alone, so callers pass relative paths.
            return Path.Combine(Device.Folder, path);
        }

        private static string[] Files(string folder)
        {
            // Directory.GetFiles throws DirectoryNotFoundException when the folder is absent, and
            // its order is not guaranteed, so callers only compare empty or one-element results.
            string[] files = Directory.GetFiles(DeviceFile(folder), "*.msg");
            // Strips the directory part in place, so ".../Sent Items/3.msg" becomes "3.msg".
            for (int i = 0; i < files.Length; i++)
                files[i] = Path.GetFileName(files[i]);
            return files;
        }

        private static string Id(Message message)
        {
            // The entry id is read as UTF-8 text and its last '/' segment is the message number;
            // for the id MimeMessage builds with 7 this gives "7", which is also the .msg file
            // name.
            string[] parts = Encoding.UTF8.GetString(message.ItemId.entryId).Split('/');
            return parts[parts.Length - 1];
        }

        /// <summary>
        /// Takes the non-generic IEnumerable so both an array of folders and Work.Folders fit; each
        /// item is cast to MessageFolder and the names keep enumeration order.
        /// </summary>
        private static string[] Names(IEnumerable folders)
        {
            List<string> names = new List<string>();
            foreach (MessageFolder folder in folders)
                names.Add(folder.Name);
            return names.ToArray();
        }

        [Fact]
        public void AccountsAreReachedThroughOneStore()
        {
            Assert.Equal("SMS", Store.SmsAccount.Name);
            Assert.Equal("MMS", Store.MmsAccount.Name);
            // Assert.Same checks that lookup by name and by index give one shared account object,
            // not two copies.
            Assert.Same(Work, Store.EmailAccounts[0]);
            Assert.Equal("Work", Store.EmailAccounts[0].Name);

            // With the mms folder renamed, a store built afterwards finds no MMS account but still
            // exactly one e-mail account; the finally block renames it back even if an assertion
            // fails, so Dispose and later tests see the folder.
            Directory.Move(DeviceFile("mms"), DeviceFile("mms-away"));
            try
            {
                // A new store is built here instead of using Store, so the account list is read
                // while the folder is away.
                MessageStore withoutMms = new MessageStore();
                Assert.Null(withoutMms.MmsAccount);
                Assert.Single(withoutMms.EmailAccounts);
            }
            finally
            {
                Directory.Move(DeviceFile("mms-away"), DeviceFile("mms"));
            }
        }

        [Fact]
        public void SmsGoesToEachRecipientAndItsCopyToSentItems()
        {
            // The constructor's address is the first recipient and a second is added after, so
            // Send must write one record per address.
            SmsMessage message = new SmsMessage("+15550001", "Hi\nthere");
            message.To.Add(new Recipient("+15550002"));
            message.MessageClass = SmsMessageClass.Class0;
            message.RequestDeliveryReport = true;
            // SaveSent set to 1 is what makes Send keep a copy in Sent Items; the value is deleted
            // in finally so no other test sends with it on.
            Registry.SetValue(InboxSettings, "SaveSent", 1);
            try
            {
                Store.SmsAccount.Send(message);
            }
            finally
            {
                Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Inbox\Settings", true).DeleteValue("SaveSent");
            }

            // Each recipient gets its own block with a rising id (1, then 2), the class and report
            // flag written as 0 and 1, the newline in the body escaped as backslash-n, and a blank
            // line closing the block.
            Assert.Equal("id 1\nto +15550001\nclass 0\nreport 1\ntext Hi\\nthere\n\nid 2\nto +15550002\nclass 0\nreport 1\ntext Hi\\nthere\n\n",
                File.ReadAllText(DeviceFile("outgoing-sms")));
            // Only one copy is saved however many recipients there are; it keeps both addresses in
            // order and the unescaped body.
            SmsMessage sent = Assert.Single(new List<SmsMessage>(Store.SmsAccount.SentItems));
            Assert.Equal("Hi\nthere", sent.Body);
            Assert.True(sent.RequestDeliveryReport);
            Assert.Equal(2, sent.To.Count);
            Assert.Equal("+15550001", sent.To[0].Address);
            Assert.Equal("+15550002", sent.To[1].Address);
        }

        [Fact]
        public void SmsWithoutRecipientSendsNothing()
        {
            SmsMessage message = new SmsMessage();
            message.Body = "To nobody";
            message.Send();
            // A message with no recipient is dropped without creating the outgoing-sms record at
            // all.
            Assert.False(File.Exists(DeviceFile("outgoing-sms")));
        }

        [Fact]
        public void EmailAccountKeepsItsPropertiesAndFolders()
        {
            Assert.Equal("IMAP4", Work.Transport);
            // The Properties indexer writes through and reads back the same value.
            Work.Properties[AccountProperty.IncomingServer] = "imap.example.com";
            Assert.Equal("imap.example.com", Work.Properties[AccountProperty.IncomingServer]);
            // The five folder properties return folders named in exactly this order.
            Assert.Equal(new string[] { "Inbox", "Outbox", "Sent Items", "Drafts", "Deleted Items" },
                Names(new MessageFolder[] { Work.Inbox, Work.Outbox, Work.SentItems, Work.Drafts, Work.DeletedItems }));

            Work.Folders.AddNew("Projects");
            // Adding a name that already exists returns null instead of a second folder.
            Assert.Null(Work.Folders.AddNew("Inbox"));
            // Enumeration comes back sorted by name, so the new "Projects" lands at index 4
            // between "Outbox" and "Sent Items".
            Assert.Equal(new string[] { "Deleted Items", "Drafts", "Inbox", "Outbox", "Projects", "Sent Items" },
                Names(Work.Folders));
            Assert.Equal("Projects", Work.Folders[4].Name);
            // Removal takes the folder object found by name; afterwards that lookup gives null and
            // the count is back to the five standard folders.
            Work.Folders.Remove(Work.Folders["Projects"]);
            Assert.Null(Work.Folders["Projects"]);
            Assert.Equal(5, Work.Folders.Count);
        }

        [Fact]
        public void ComposedEmailIsStoredWithAllItsParts()
        {
            EmailMessage message = new EmailMessage();
            message.Subject = "Plan";
            message.BodyText = "First line\r\nSecond line";
            message.To.Add(new Recipient("Ann", "ann@example.com"));
            message.CC.Add(new Recipient("Bob", "bob@example.com"));
            message.Bcc.Add(new Recipient("carl@example.com"));
            message.Importance = Importance.High;
            message.Sensitivity = Sensitivity.Private;
            // Update stores the message; reading it back through a new EmailMessage on the same
            // ItemId checks every part survives, including the CRLF in the body and a Bcc
            // recipient with no display name.
            message.Update();

            EmailMessage stored = new EmailMessage(message.ItemId);
            Assert.Equal("Plan", stored.Subject);
            Assert.Equal("First line\r\nSecond line", stored.BodyText);
            Assert.Equal("Ann", stored.To[0].Name);
            Assert.Equal("ann@example.com", stored.To[0].Address);
            Assert.Equal(1, stored.CC.Count);
            Assert.Equal("bob@example.com", stored.CC[0].Address);
            Assert.Equal(1, stored.Bcc.Count);
            Assert.Equal("carl@example.com", stored.Bcc[0].Address);
            Assert.Equal(Importance.High, stored.Importance);
            Assert.Equal(Sensitivity.Private, stored.Sensitivity);
        }

        [Fact]
        public void SentEmailIsRecordedAndMovedToSentItems()
        {
            EmailMessage message = new EmailMessage();
            message.Subject = "Report";
            message.To.Add(new Recipient("ann@example.com"));
            // Sending through Work leaves exactly one file in Sent Items named after the item id,
            // nothing in Drafts, and a record that opens with the account and id lines.
            Work.Send(message);

            Assert.Equal(new string[] { Id(message) + ".msg" }, Files("mail/Work/Sent Items"));
            Assert.Empty(Files("mail/Work/Drafts"));
            string record = File.ReadAllText(DeviceFile("outgoing-email"));
            Assert.StartsWith("account Work\nid " + Id(message) + "\n", record);
            Assert.Contains("subject Report\n", record);
            Assert.Contains("address ann@example.com\n", record);
        }

        [Fact]
        public void EmailSentFromAnUnknownAccountNameGoesFromTheAccountItIsIn()
        {
            EmailMessage message = new EmailMessage();
            message.To.Add(new Recipient("ann@example.com"));
            // An account name that matches nothing does not stop the send; the copy still ends in
            // Work's Sent Items.
            message.Send("No such account");
            Assert.Single(Files("mail/Work/Sent Items"));
        }

        [Fact]
        public void EmailMovesBetweenFoldersAndIsDeleted()
        {
            EmailMessage message = new EmailMessage();
            message.Subject = "Keep";
            // Update files a new message under Drafts, which is why Drafts is checked empty after
            // the move.
            message.Update();
            message.MoveTo(Work.Inbox);
            Assert.Empty(Files("mail/Work/Drafts"));
            // The same ItemId still opens the message after MoveTo, so the move keeps its id.
            Assert.Equal("Keep", new EmailMessage(message.ItemId).Subject);
            Assert.Single(Files("mail/Work/Inbox"));

            message.Delete();
            Assert.Empty(Files("mail/Work/Inbox"));
        }

        [Fact]
        public void AttachmentsAreStoredAndReadBack()
        {
            byte[] data = new byte[1000];
            // The byte cast wraps, so data runs 0 to 255 and starts again at 0, a pattern that
            // shows any reordered or dropped byte.
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)i;
            // Both source files sit inside the device folder and go away with it.
            File.WriteAllBytes(DeviceFile("photo.jpg"), data);
            File.WriteAllText(DeviceFile("notes.txt"), "Notes");
            EmailMessage message = new EmailMessage();
            message.Attachments.Add(new Attachment(DeviceFile("photo.jpg")));
            message.Attachments.Add(new Attachment(DeviceFile("notes.txt")));
            message.Update();

            EmailMessage stored = new EmailMessage(message.ItemId);
            Assert.Equal(2, stored.Attachments.Count);
            // Attachments keep the order they were added in; Name drops the directory and Length
            // counts bytes, 5 for "Notes".
            Assert.Equal("photo.jpg", stored.Attachments[0].Name);
            Assert.Equal(1000, stored.Attachments[0].Length);
            Assert.Equal("notes.txt", stored.Attachments[1].Name);
            Assert.Equal(5, stored.Attachments[1].Length);
            using (StreamReader reader = new StreamReader(stored.Attachments[1].AttachmentData))
                Assert.Equal("Notes", reader.ReadToEnd());
            string copy = DeviceFile("copy.jpg");
            // File.Delete ignores a missing file, so the copy always starts absent and Save must
            // create it.
            File.Delete(copy);
            stored.Attachments[0].Save(copy);
            Assert.Equal(data, File.ReadAllBytes(copy));
            // An attachment built from a path, not read from a stored message, has no Properties.
            Assert.Null(new Attachment(DeviceFile("notes.txt")).Properties);
        }

        /// <summary>A received e-mail kept only as MIME text, its bytes in hex.</summary>
        private static EmailMessage MimeMessage(int id, byte[] mime)
        {
            // The Inbox folder may not exist yet on a fresh device, so it is made before the file
            // is written.
            Directory.CreateDirectory(DeviceFile("mail/Work/Inbox"));
            // The file holds a fixed prefix, a space, then the MIME bytes as one hex run:
            // BitConverter gives dash-separated pairs and the dashes are removed.
            File.WriteAllText(DeviceFile("mail/Work/Inbox/" + id + ".msg"), "81030102 " + BitConverter.ToString(mime).Replace("-", "") + "\n");
            // The item id names mail/Work/ plus the number, in the same layout Id splits, so the
            // EmailMessage reads the file just written.
            return new EmailMessage(new ItemId(Encoding.UTF8.GetBytes("\0\0\0\0SMSMmail/Work/" + id)));
        }

        [Fact]
        public void MimeTextGivesTheBodyInItsCharset()
        {
            // "Grüße" in UTF-8, its ü split between two base64 lines.
            EmailMessage base64 = MimeMessage(7, Encoding.ASCII.GetBytes("Content-Type: text/plain; charset=utf-8\r\n"
                + "Content-Transfer-Encoding: base64\r\n\r\nR3LD\r\nvMOf\r\nZQ==\r\n"));
            // Decoding must join the base64 lines before turning bytes into text, since the two
            // bytes of ü arrive on different lines.
            Assert.Equal("Grüße", base64.BodyText);

            // Code page 28591 is ISO-8859-1, matching the declared charset, so é and è are single
            // bytes that only come out right if the charset is honored.
            byte[] latin1 = Encoding.GetEncoding(28591).GetBytes("Content-Type: text/plain; charset=iso-8859-1\r\n\r\nCafé crème\r\n");
            // Without a transfer encoding the body keeps its trailing CRLF.
            Assert.Equal("Café crème\r\n", MimeMessage(8, latin1).BodyText);
        }

        [Fact]
        public void RegisteredConditionIsReadBackOnItsProperty()
        {
            // CreateSubKey opens or makes the key; the finally block closes it and removes the
            // whole SmsSyncTests tree so nothing is left under the current user.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\SmsSyncTests\Condition");
            try
            {
                // Register writes the condition into the key and Read fills a fresh, empty
                // condition from there; only Property is checked.
                new MessageCondition(MessageProperty.Subject, "Hi").Register(key);
                MessageCondition read = new MessageCondition();
                read.Read(key);
                Assert.Equal(MessageProperty.Subject, read.Property);
            }
            finally
            {
                key.Close();
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\SmsSyncTests");
            }
        }

        [Fact]
        public void MmsMessageIsReadMovedAndDeleted()
        {
            Directory.CreateDirectory(DeviceFile("mms/Inbox"));
            // One "name value" line per field plus a recipient block; flags 1 is read back as Read
            // true.
            File.WriteAllText(DeviceFile("mms/Inbox/5.msg"), "subject Photo\nfrom +15550009\ntime 2024-03-02 10:00:00\nflags 1\n"
                + "recipient\naddress +15550100\naddrtype MMS\ntype 1\n");
            byte[] id = Encoding.UTF8.GetBytes("\0\0\0\0SMSMmms/5");

            MmsMessage message = new MmsMessage(new ItemId(id));
            Assert.Equal("Photo", message.Subject);
            Assert.Equal("+15550009", message.From.Address);
            Assert.Equal(1, message.To.Count);
            Assert.Equal("+15550100", message.To[0].Address);
            // Compared after ToUniversalTime, so the time in the file is taken as UTC whatever the
            // machine's zone.
            Assert.Equal(new DateTime(2024, 3, 2, 10, 0, 0, DateTimeKind.Utc), message.DeliveryTime.ToUniversalTime());
            Assert.True(message.Read);

            message.MoveTo(Store.MmsAccount.DeletedItems);
            // Moving into the MMS Deleted Items folder keeps the file name 5.msg.
            Assert.Equal(new string[] { "5.msg" }, Files("mms/Deleted Items"));
            message.Delete();
            Assert.Empty(Files("mms/Deleted Items"));
        }
    }
}
