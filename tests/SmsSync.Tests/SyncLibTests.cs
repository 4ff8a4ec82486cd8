/*
 * Calls MessageBackup and MessageRestore directly on a temporary CSV file and records every
 * StatusChanged event they raise, to check the order of progress reports and how failures end.
 * Each test gets a fresh Device and a unique file under the temp folder, both cleared in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WindowsMobileSmsSync.SyncLib;
using Xunit;

namespace SmsSync.Tests
{
    public class SyncLibTests : IDisposable
    {
        private readonly Device device = new Device();
        private readonly List<StatusChangedEventArgs> statuses = new List<StatusChangedEventArgs>();
        /// <summary>
        /// GUID name so tests never share the file; File.Delete ignores it if it was never written.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");

        public void Dispose()
        {
            File.Delete(file);
            device.Dispose();
        }

        /// <summary>
        /// Kept in arrival order, so the last entry is the final status.
        /// </summary>
        private void Record(object sender, StatusChangedEventArgs e)
        {
            statuses.Add(e);
        }

        [Fact]
        public void BackupReportsEachMessageThenCompletion()
        {
            device.PutMessage("Inbox", 1, "subject One\nfrom +15550001\ntime 2024-05-01 18:30:00\n");
            device.PutMessage("Sent Items", 2, "subject Two\ntime 2024-05-01 18:31:00\nrecipient\naddress +15550001\ntype 1\n");
            MessageBackup backup = new MessageBackup();
            backup.StatusChanged += new EventHandler<StatusChangedEventArgs>(this.Record);
            backup.BackupToFile(file);

            // Two messages give one event each, then a completion event with progress and maximum
            // both at 2.
            Assert.Equal(3, statuses.Count);
            Assert.False(statuses[0].isComplete);
            Assert.False(statuses[1].isComplete);
            Assert.True(statuses[2].isComplete);
            Assert.Equal(2, statuses[2].progress);
            Assert.Equal(2, statuses[2].maximum);
        }

        [Fact]
        public void BackupToAMissingFolderEndsWithTheError()
        {
            MessageBackup backup = new MessageBackup();
            backup.StatusChanged += new EventHandler<StatusChangedEventArgs>(this.Record);
            // The file path is used as a folder that does not exist, so writing fails; the run
            // still ends with a completion event whose status begins "Backup failed".
            backup.BackupToFile(Path.Combine(file, "backup.csv"));

            Assert.True(statuses[statuses.Count - 1].isComplete);
            Assert.StartsWith("Backup failed", statuses[statuses.Count - 1].status);
        }

        [Fact]
        public void RestoreStopsAtARowOfAnUnknownFolder()
        {
            // The first row is stored; the second names a folder with no counterpart, so the
            // restore stops there and reports that folder's name.
            File.WriteAllText(file, "Folder,Number,Time,Read,Body\r\nInbox,+1,2024-05-01 18:30:00,True,Kept\r\nPostbox,+2,2024-05-01 18:30:00,True,Lost\r\n");
            MessageRestore restore = new MessageRestore();
            restore.StatusChanged += new EventHandler<StatusChangedEventArgs>(this.Record);
            restore.RestoreFromFile(file);

            Assert.Single(device.MessageFiles("Inbox"));
            Assert.True(statuses[statuses.Count - 1].isComplete);
            Assert.Contains("Postbox", statuses[statuses.Count - 1].status);
        }
    }
}
