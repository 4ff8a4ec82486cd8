/*
 * Checks the SMS account reached through OutlookSession: its phone number against the device's
 * line, and moving and deleting a message between folders, with each result checked both in the
 * account's folders and in the device's message files.
 */
using System;
using System.Collections.Generic;
using SmsSyncLib.WindowsMobile.PocketOutlook;
using Xunit;

namespace SmsSync.Tests
{
    public class SmsStoreTests : IDisposable
    {
        private readonly Device device = new Device();

        private static SmsAccount Account
        {
            get { return OutlookSession.MessageStore.SmsAccount; }
        }

        public void Dispose()
        {
            device.Dispose();
        }

        private static SmsMessage Only(SmsMessageFolder folder)
        {
            // Fails the test unless the folder holds exactly one message.
            List<SmsMessage> messages = new List<SmsMessage>(folder);
            Assert.Single(messages);
            return messages[0];
        }

        [Fact]
        public void PhoneNumberIsTheCellularLineAddress()
        {
            Assert.Equal(Device.PhoneNumber, Account.PhoneNumber);
        }

        [Fact]
        public void MoveAndDeleteActOnTheFolderTheMessageIsIn()
        {
            // A single Inbox message numbered 7 whose subject becomes the SMS body.
            device.PutMessage("Inbox", 7, "subject Move me\nfrom +15550004\ntime 2024-01-01 00:00:00\n");

            SmsMessage message = Only(Account.Inbox);
            // After MoveTo the message is gone from Inbox and its file sits in Deleted Items; it
            // is read again from there before Delete.
            message.MoveTo(Account.DeletedItems);
            Assert.Empty(Account.Inbox);
            Assert.Single(device.MessageFiles("Deleted Items"));

            SmsMessage moved = Only(Account.DeletedItems);
            Assert.Equal("Move me", moved.Body);
            moved.Delete();
            Assert.Empty(Account.DeletedItems);
            Assert.Empty(device.MessageFiles("Deleted Items"));
        }
    }
}
