/*
 * Small helper checks, each against its own Device: elapsed time from a stopped stopwatch, the
 * version digit of new GUIDs, the entry assembly and its app settings, and a debug log file kept
 * beside the library.
 */
using System;
using System.IO;
using System.Threading;
using SmsSyncLib;
using SmsSyncLib.Diagnostics;
using SmsSyncLib.Reflection;
using Xunit;

namespace SmsSync.Tests
{
    /// <summary>
    /// The library's timing, GUID, entry assembly, settings and debug log helpers.
    /// </summary>
    public class HelperTests : IDisposable
    {
        private readonly Device device = new Device();

        public void Dispose()
        {
            device.Dispose();
        }

        [Fact]
        public void StopwatchMeasuresElapsedTime()
        {
            Stopwatch watch = Stopwatch.StartNew();
            Thread.Sleep(50);
            watch.Stop();
            Assert.False(watch.IsRunning);
            // Sleeping 50 ms sets the floor, and the 5000 ms ceiling leaves room for a slow
            // machine.
            Assert.InRange(watch.ElapsedMilliseconds, 50, 5000);
        }

        [Fact]
        public void NewGuidsAreRandomAndDistinct()
        {
            Guid first = GuidHelper.NewGuid();
            Assert.NotEqual(first, GuidHelper.NewGuid());
            // Index 14 of the hyphenated form is the version digit, which is 4 for a random GUID.
            Assert.Equal('4', first.ToString()[14]);
        }

        [Fact]
        public void EntryAssemblyIsTheProgramAndItsSettingsAreRead()
        {
            // The entry assembly must be SmsSync2, and its configuration must supply
            // OnlineStorageUrl.
            Assert.Equal("SmsSync2", AssemblyHelper.GetEntryAssembly().GetName().Name);
            Assert.Equal("http://127.0.0.1:8767/", SmsSyncLib.Configuration.ConfigurationManager.AppSettings["OnlineStorageUrl"]);
        }

        [Fact]
        public void DebugLogIsWrittenAndCleared()
        {
            string log = Path.Combine(Path.GetDirectoryName(typeof(DebugHelper).Assembly.Location), "DebugLog.txt");
            // Cleared first so the file holds only these two lines; the int is written as its
            // text, and the final clear deletes the file rather than emptying it.
            DebugHelper.ClearLog();
            DebugHelper.WriteLine("first");
            DebugHelper.WriteLine(42);
            Assert.Equal(new string[] { "first", "42" }, File.ReadAllLines(log));
            DebugHelper.ClearLog();
            Assert.False(File.Exists(log));
        }
    }
}
