/*
 * Device tests that write input files into Device.Folder, call the library, and read back what it
 * returned or the files it wrote there. Call history, platform and radios are driven by input
 * files; key presses, ActiveSync, power, sound and Bluetooth are checked through the files they
 * leave. Where a test asserts a file's whole contents, it deletes that file before acting. Dispose
 * removes the platform file before ending the device, so a written platform never carries into
 * another test.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using SmsSyncLib.WindowsCE.Forms;
using SmsSyncLib.WindowsMobile.Configuration.Providers;
using SmsSyncLib.WindowsMobile.Forms;
using SmsSyncLib.WindowsMobile.Net;
using SmsSyncLib.WindowsMobile.Status;
using SmsSyncLib.WindowsMobile.Telephony;
using Xunit;

namespace SmsSync.Tests
{
    /// <summary>
    /// The library's telephony, device, configuration and radio classes on the device stand-in.
    /// </summary>
    public class DeviceTests : IDisposable
    {
        private readonly Device device = new Device();

        public void Dispose()
        {
            // File.Delete does not throw when the file is absent, so tests that never write a
            // platform file pass through here too.
            File.Delete(DeviceFile("platform"));
            device.Dispose();
        }

        private static string DeviceFile(string name)
        {
            return Path.Combine(Device.Folder, name);
        }

        [Fact]
        public void CallLogGivesEachCallByIndexAndEnumerationAndShowsItsScreen()
        {
            // By the assertions, field three 1, 0 and 2 reads as incoming, missed and outgoing,
            // and caller id 2 and 1 as available and blocked. Flags 6 read as connected and ended,
            // and 15 also make the third call report roaming.
            File.WriteAllText(DeviceFile("calls"),
                "2024-05-01 18:30:00|2024-05-01 18:35:10|1|6|2|+15550001|Ann Lee|w|Lunch\n" +
                "2024-05-02 09:00:00|2024-05-02 09:00:00|0|0|1||||\n" +
                "2024-05-03 10:00:00|2024-05-03 10:01:00|2|15|2|+15550003|Bob||\n");
            // Deleted first so the file afterwards holds only the lines written by the two Show
            // calls below.
            File.Delete(DeviceFile("call-log-screen"));
            using (CallHistory calls = new CallHistory())
            {
                Assert.Equal(3, calls.Count);
                CallDetails first = calls[0];
                // Times are compared after conversion to UTC, so the check holds in any local time
                // zone.
                Assert.Equal(new DateTime(2024, 5, 1, 18, 30, 0, DateTimeKind.Utc), first.StartTime.ToUniversalTime());
                Assert.Equal(new DateTime(2024, 5, 1, 18, 35, 10, DateTimeKind.Utc), first.EndTime.ToUniversalTime());
                Assert.Equal(CallType.Incoming, first.CallType);
                Assert.False(first.Outgoing);
                Assert.True(first.Connected && first.Ended && !first.Roaming);
                Assert.Equal(CallerIdType.Available, first.CallerIdType);
                Assert.Equal("+15550001", first.Number);
                Assert.Equal("Ann Lee", first.Name);
                Assert.Equal("w", first.NameType);
                Assert.Equal("Lunch", first.Note);
                CallDetails missed = calls[1];
                Assert.Equal(CallType.Missed, missed.CallType);
                Assert.Equal(CallerIdType.Blocked, missed.CallerIdType);
                // An empty number field comes back as null, not as an empty string.
                Assert.Null(missed.Number);
                Assert.Equal("Bob", calls[2].Name);
                Assert.True(calls[2].Outgoing && calls[2].Roaming);
                // Indexing past the last call gives null rather than throwing.
                Assert.Null(calls[3]);
                calls.Show();
                calls.Show(CallHistoryFilter.Missed);
            }
            // Each Show call appends one line, and the plain call and the Missed filter write
            // different values.
            Assert.Equal(new string[] { "1", "2" }, File.ReadAllLines(DeviceFile("call-log-screen")));

            ArrayList numbers = new ArrayList();
            using (CallHistory calls = new CallHistory())
                foreach (CallDetails call in calls)
                    numbers.Add(call.CallType + " " + call.Number);
            // Enumeration yields the calls in file order; the missed call's null number
            // concatenates as nothing, leaving Missed with a trailing space.
            Assert.Equal(new object[] { "Incoming +15550001", "Missed ", "Outgoing +15550003" }, numbers.ToArray());
        }

        [Fact]
        public void EmptyCallLogGivesNoCalls()
        {
            // An empty file gives zero calls, an empty enumeration and null at index 0.
            File.WriteAllText(DeviceFile("calls"), "");
            using (CallHistory calls = new CallHistory())
            {
                Assert.True(calls.Count == 0);
                Assert.Empty(calls);
                Assert.Null(calls[0]);
            }
        }

        [Fact]
        public void DeviceGivesItsIdentityAndPlatformAndRecordsPhoneKeys()
        {
            // GetUniqueID must give the same result for the same input, change when one character
            // changes, and not be the empty GUID.
            Guid id = MobileDevice.GetUniqueID("abcd");
            Assert.Equal(id, MobileDevice.GetUniqueID("abcd"));
            Assert.NotEqual(id, MobileDevice.GetUniqueID("abce"));
            Assert.NotEqual(Guid.Empty, id);

            // Each read of Platform follows the file: rewriting it switches Smartphone to
            // PocketPC, and deleting it gives WinCEGeneric. The oem value keeps its spaces up to
            // the line end.
            File.WriteAllText(DeviceFile("platform"), "type SmartPhone\nversion 6.5\noem Stand-in Phone 2\n");
            Assert.Equal(WinCEPlatform.Smartphone, SystemSettingsHelper.Platform);
            Assert.Equal(new Version(6, 5), MobileDevice.PlatformVersion);
            Assert.Equal("Stand-in Phone 2", MobileDevice.OemInfo);
            File.WriteAllText(DeviceFile("platform"), "type PocketPC\n");
            Assert.Equal(WinCEPlatform.PocketPC, SystemSettingsHelper.Platform);
            File.Delete(DeviceFile("platform"));
            Assert.Equal(WinCEPlatform.WinCEGeneric, SystemSettingsHelper.Platform);

            // Deleted so the file holds only these three calls' events; each call writes two lines
            // for one key, differing only in the last field.
            File.Delete(DeviceFile("key-events"));
            MobileDevice.Talk();
            MobileDevice.EndCall();
            MobileDevice.VoiceDial();
            Assert.Equal(new string[] { "114 0 0", "114 0 2", "115 0 0", "115 0 2", "135 0 0", "135 0 2" }, File.ReadAllLines(DeviceFile("key-events")));
            // The hardware buttons are keys of their own, told apart from Enter and from each other.
            Assert.NotEqual(System.Windows.Forms.Keys.Return, MobileKeys.App1);
            Assert.NotEqual(MobileKeys.App1, MobileKeys.App5);
        }

        [Fact]
        public void NotificationPumpEndsWhenItsQueueQuits()
        {
            // The device's queue holds only WM_QUIT, so the pump ends at once and Dispose returns.
            NotificationWindow window = NotificationWindow.Create(true);
            // Dispose runs on its own background thread, so a pump that never ends shows up as
            // Join timing out after five seconds, and the stuck thread cannot keep the test
            // process alive.
            Thread dispose = new Thread(new ThreadStart(window.Dispose));
            dispose.IsBackground = true;
            dispose.Start();
            Assert.True(dispose.Join(5000));
        }

        [Fact]
        public void SpeakerPhoneReadsBackWhatWasSet()
        {
            // Setting true and then false rules out a getter that returns a constant.
            MobileDevice.SpeakerPhone = true;
            Assert.True(MobileDevice.SpeakerPhone);
            MobileDevice.SpeakerPhone = false;
            Assert.False(MobileDevice.SpeakerPhone);
        }

        [Fact]
        public void ActiveSyncAndPowerAreRecordedOnTheDevice()
        {
            // Both record files are deleted first, so each holds only this test's lines, appended
            // in call order.
            File.Delete(DeviceFile("activesync"));
            File.Delete(DeviceFile("power"));
            MobileDevice.ActiveSyncStart();
            MobileDevice.ActiveSyncStop();
            MobileDevice.PowerOff();
            MobileDevice.SoftReset();
            Assert.Equal(new string[] { "start", "stop" }, File.ReadAllLines(DeviceFile("activesync")));
            Assert.Equal(new string[] { "poweroff", "reboot" }, File.ReadAllLines(DeviceFile("power")));
        }

        [Fact]
        public void ProfileSetsTheDeviceSound()
        {
            MobileDevice.SetProfile("Vibrate");
            // The sound file is rewritten rather than appended, so it holds one line after each
            // call; the lowercase name off is taken too.
            Assert.Equal(new string[] { "0 2 |" }, File.ReadAllLines(DeviceFile("sound")));
            MobileDevice.SetProfile("off");
            Assert.Equal(new string[] { "0 3 |" }, File.ReadAllLines(DeviceFile("sound")));
        }

        [Fact]
        public void BluetoothModeReadsBackEachModeFromTheKeptConfiguration()
        {
            // Counting down leaves 0 as the last mode set, which the tab-separated Bluetooth
            // BtMode line in the config file must then show.
            for (int mode = 2; mode >= 0; mode--)
            {
                Bluetooth.Mode = mode;
                Assert.Equal(mode, Bluetooth.Mode);
            }
            Assert.Contains("Bluetooth\tBtMode\t0", File.ReadAllLines(DeviceFile("config")));
        }

        [Fact]
        public void RadiosAreListedAndSwitched()
        {
            // Each line holds a type number, a state and name|display name; 1 reads as WiFi, and
            // state 1 as On and 0 as Off.
            File.WriteAllText(DeviceFile("radios"), "1 1 WLAN1|Wi-Fi\n2 1 Cellular|Phone\n3 0 BTHUB|Bluetooth\n");
            WirelessDevice[] devices = new WirelessManager().Devices;
            Assert.Equal(3, devices.Length);
            Assert.Equal(WirelessDeviceType.WiFi, devices[0].DeviceType);
            Assert.Equal("WLAN1", devices[0].DeviceName);
            Assert.Equal("Wi-Fi", devices[0].DisplayName);
            Assert.Equal(WirelessState.On, devices[1].RadioState);
            Assert.Equal(WirelessState.Off, devices[2].RadioState);

            // Setting RadioState writes through to the device, so a new WirelessManager reads the
            // changed states while the untouched cellular radio stays on.
            devices[2].RadioState = WirelessState.Discoverable;
            devices[0].RadioState = WirelessState.Off;
            devices = new WirelessManager().Devices;
            Assert.Equal(WirelessState.Discoverable, devices[2].RadioState);
            Assert.Equal(WirelessState.Off, devices[0].RadioState);
            Assert.Equal(WirelessState.On, devices[1].RadioState);
        }
    }
}
