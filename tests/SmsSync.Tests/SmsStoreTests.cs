using System;
using System.Linq;
using SmsSyncLib.WindowsMobile.PocketOutlook;
using Xunit;

namespace SmsSync.Tests
{
    public class SmsStoreTests : IDisposable
    {
        private readonly Device device = new Device();

        private static SmsAccount Account
        {
            get { return Utilities.MessageStore.SmsAccount; }
        }

        public void Dispose()
        {
            device.Dispose();
        }

        [Fact]
        public void PhoneNumberIsTheCellularLineAddress()
        {
            Assert.Equal(Device.PhoneNumber, Account.PhoneNumber);
        }

        [Fact]
        public void ReadsInboxAndSentItemsWithNumberBodyTimeAndReadState()
        {
            device.PutMessage("Inbox", 1, "class IPM.SMSText\nsubject See you at 8\\nBring the map\nfrom +15550001\ntime 2024-05-01 18:30:00\nflags 1\n");
            device.PutMessage("Inbox", 2, "subject Unread one\nfrom +15550002\ntime 2024-05-02 08:00:00\nflags 0\n");
            device.PutMessage("Sent Items", 3, "subject Sure\ntime 2024-05-01 18:31:00\nflags 1\nrecipient\naddress +15550001\naddrtype SMS\ntype 1\n");

            SmsMessage[] inbox = Account.Inbox.OrderBy(m => m.Body).ToArray();
            Assert.Equal(2, inbox.Length);
            Assert.Equal("See you at 8\nBring the map", inbox[0].Body);
            Assert.Equal("+15550001", inbox[0].From.Address);
            Assert.Equal(new DateTime(2024, 5, 1, 18, 30, 0, DateTimeKind.Utc), inbox[0].DeliveryTime.ToUniversalTime());
            Assert.True(inbox[0].Read);
            Assert.False(inbox[1].Read);

            SmsMessage sent = Account.SentItems.Single();
            Assert.Equal("Sure", sent.Body);
            Assert.Equal("+15550001", sent.To[0].Address);
        }

        [Fact]
        public void EmptyStoreGivesNoMessages()
        {
            Assert.Empty(Account.Inbox);
            Assert.Empty(Account.SentItems);
        }

        [Fact]
        public void StoredMessageIsFoundInItsFolderAndOnDisk()
        {
            DateTime time = new DateTime(2023, 12, 24, 20, 15, 30, DateTimeKind.Local);
            SmsMessage message = new SmsMessage();
            message.Body = "Merry, \"merry\"";
            message.From = new Recipient("+15550003");
            message.Read = false;
            message.DeliveryTime = time;
            message.Update();
            message.MoveTo(Account.Inbox);

            Assert.Single(device.MessageFiles("Inbox"));
            Assert.Empty(device.MessageFiles("Drafts"));
            SmsMessage found = Account.Inbox.Single();
            Assert.Equal("Merry, \"merry\"", found.Body);
            Assert.Equal("+15550003", found.From.Address);
            Assert.Equal(time, found.DeliveryTime);
            Assert.False(found.Read);
        }

        [Fact]
        public void MoveAndDeleteActOnTheFolderTheMessageIsIn()
        {
            device.PutMessage("Inbox", 7, "subject Move me\nfrom +15550004\ntime 2024-01-01 00:00:00\n");

            SmsMessage message = Account.Inbox.Single();
            message.MoveTo(Account.DeletedItems);
            Assert.Empty(Account.Inbox);
            Assert.Single(device.MessageFiles("Deleted Items"));

            SmsMessage moved = Account.DeletedItems.Single();
            Assert.Equal("Move me", moved.Body);
            moved.Delete();
            Assert.Empty(Account.DeletedItems);
            Assert.Empty(device.MessageFiles("Deleted Items"));
        }
    }
}
