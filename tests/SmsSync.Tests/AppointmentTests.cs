/*
 * Exercises the Pocket Outlook appointment, task and folder wrappers end to end, against a device
 * whose stored items the tests read as text files and whose mails, browser calls and dialogs they
 * read back as recorded output. Each test creates or changes items through OutlookSession and
 * writes them with Add or Update. It then reopens them by ItemId, or lists the folder, to check
 * what was stored. Some tests also read the device files or the recorded output directly. The
 * folders are reached statically, so a test that changes shared folder settings resets them before
 * it finishes.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using SmsSyncLib.WindowsMobile.PocketOutlook;
using Xunit;

namespace SmsSync.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and calls Dispose after it, so device and events
    /// never carry over from one test to the next.
    /// </summary>
    public class AppointmentTests : IDisposable
    {
        private readonly Device device = new Device();
        /// <summary>
        /// Filled by the three item-event handlers, in the order the events arrive.
        /// </summary>
        private readonly ArrayList events = new ArrayList();
        /// <summary>
        /// Held in a field so the parameterless setter helpers below can be passed to Assert.Throws
        /// as plain method groups.
        /// </summary>
        private Recurrence pattern;

        public void Dispose()
        {
            device.Dispose();
        }

        /// <summary>
        /// Copies any enumerable into an ArrayList, which gives tests a fixed snapshot they can
        /// index and count.
        /// </summary>
        private static ArrayList Listed(IEnumerable items)
        {
            ArrayList list = new ArrayList();
            foreach (object item in items)
                list.Add(item);
            return list;
        }

        /// <summary>
        /// Adds an appointment with a fixed 90-minute slot, 9:00 to 10:30. It returns the same
        /// instance so callers can keep changing it or read its ItemId. The meeting test's DTSTART
        /// time of 090000 comes from the start set here.
        /// </summary>
        private static Appointment Added(string subject)
        {
            Appointment appointment = new Appointment();
            appointment.Subject = subject;
            appointment.Start = new DateTime(2024, 5, 1, 9, 0, 0);
            appointment.End = new DateTime(2024, 5, 1, 10, 30, 0);
            OutlookSession.Appointments.Items.Add(appointment);
            return appointment;
        }

        [Fact]
        public void AddedAppointmentIsListedWithItsFieldsAndStoredOnTheDevice()
        {
            Appointment appointment = new Appointment();
            appointment.Subject = "Dentist";
            appointment.Location = "1 Main St";
            appointment.Start = new DateTime(2024, 5, 1, 9, 0, 0);
            appointment.End = new DateTime(2024, 5, 1, 9, 15, 0);
            appointment.AllDayEvent = true;
            appointment.Body = "Bring the card";
            appointment.ReminderSet = true;
            appointment.ReminderMinutesBeforeStart = 15;
            appointment.ReminderSound = true;
            appointment.ReminderVibrate = true;
            appointment.BusyStatus = BusyStatus.OutOfOffice;
            appointment.Sensitivity = Sensitivity.Private;
            OutlookSession.Appointments.Items.Add(appointment);

            // The item is read back by listing the folder, not from the instance just added, so
            // every assertion checks what was actually stored.
            Appointment listed = (Appointment)Listed(OutlookSession.Appointments.Items)[0];
            Assert.Equal(appointment.ItemId.poomId, listed.ItemId.poomId);
            Assert.Equal("Dentist", listed.Subject);
            Assert.Equal("1 Main St", listed.Location);
            Assert.Equal(new DateTime(2024, 5, 1, 9, 0, 0), listed.Start);
            Assert.Equal(new DateTime(2024, 5, 1, 9, 15, 0), listed.End);
            // Duration is derived, not set: End 9:15 minus Start 9:00 gives 15 minutes.
            Assert.Equal(TimeSpan.FromMinutes(15), listed.Duration);
            Assert.True(listed.AllDayEvent);
            Assert.Equal("Bring the card", listed.Body);
            Assert.True(listed.ReminderSet);
            Assert.Equal(15, listed.ReminderMinutesBeforeStart);
            // ReminderLed was never set, so it must read false while the two flags that were set
            // read true.
            Assert.True(listed.ReminderSound && listed.ReminderVibrate && !listed.ReminderLed);
            Assert.Equal(BusyStatus.OutOfOffice, listed.BusyStatus);
            Assert.Equal(Sensitivity.Private, listed.Sensitivity);
            // Each stored appointment is a file named after its oid. The subject line is the tag
            // in hex, a space, then the value.
            string file = Path.Combine(Device.Folder, "pim.vol", "Calendar", appointment.ItemId.poomId + ".item");
            Assert.Contains("0020001F Dentist\n", File.ReadAllText(file));
        }

        [Fact]
        public void ExtendedPropertiesAndInkBodyRoundTrip()
        {
            Appointment appointment = Added("Review");
            DateTime when = new DateTime(2024, 4, 30, 8, 0, 0, DateTimeKind.Utc);
            // Checked before the setter, so the test also proves that the default is false.
            Assert.False(appointment.DoNotSynchronize);
            appointment.DoNotSynchronize = true;
            appointment.Recent = true;
            appointment.MeetingOrganizerName = "Ann";
            appointment.AttendeesCriticalChange = when;
            appointment.GlobalObjectId = new byte[] { 4, 5, 6 };
            appointment.Properties.Add("Room", typeof(int));
            appointment.Properties["Room"] = 12;
            appointment.BodyInk = new byte[] { 9, 8, 7 };
            // All of these values persist only through this Update; the freshly opened Appointment
            // below reads them back from the store.
            appointment.Update();

            Appointment opened = new Appointment(appointment.ItemId);
            Assert.True(opened.DoNotSynchronize);
            Assert.True(opened.Recent);
            Assert.Equal("Ann", opened.MeetingOrganizerName);
            // DateTime equality compares ticks and ignores Kind, so this check passes whether or
            // not the Utc kind survives storage.
            Assert.Equal(when, opened.AttendeesCriticalChange);
            Assert.Equal(new byte[] { 4, 5, 6 }, opened.GlobalObjectId);
            Assert.Equal(12, opened.Properties["Room"]);
            Assert.Equal(new byte[] { 9, 8, 7 }, opened.BodyInk);
        }

        [Fact]
        public void AppointmentOpenedByItemIdIsChangedSavedCopiedAndDeleted()
        {
            ItemId id = Added("Lunch").ItemId;

            Appointment opened = new Appointment(id);
            opened.Location = "Cafe";
            opened.Update();
            // The copy is taken after Update, so it carries Cafe. Making it through
            // PimItem.FromItemId also shows that the generic lookup yields an Appointment.
            Appointment copy = ((Appointment)PimItem.FromItemId(id)).Copy();
            // Deleting the original leaves the copy as the only listed item, with an oid different
            // from the original's.
            opened.Delete();

            ArrayList listed = Listed(OutlookSession.Appointments.Items);
            Assert.Single(listed);
            Assert.Equal(copy.ItemId.poomId, ((Appointment)listed[0]).ItemId.poomId);
            Assert.Equal("Lunch", copy.Subject);
            Assert.Equal("Cafe", copy.Location);
            Assert.NotEqual(id.poomId, copy.ItemId.poomId);
        }

        [Fact]
        public void AttendeesAreReadBackAndMeetingRequestsAreMailed()
        {
            Appointment meeting = Added("Planning");
            meeting.Location = "Room 4";
            meeting.Recipients.Add(new Recipient("Ann Lee", "ann@example.org"));
            // This recipient has no display name, so the mail shows an empty quoted name before
            // its address.
            meeting.Recipients.Add(new Recipient("bob@example.org"));
            meeting.Recipients[0].Type = (RecipientType)1;
            meeting.Recipients[1].Type = (RecipientType)2;
            meeting.Recipients[1].Status = (RecipientStatus)3;
            // Send turns the item into a meeting, which the MeetingStatus check below reads back.
            meeting.Send();

            Appointment opened = new Appointment(meeting.ItemId);
            Assert.Equal(2, opened.Recipients.Count);
            Assert.Equal("Ann Lee", opened.Recipients[0].Name);
            Assert.Equal("ann@example.org", opened.Recipients[0].Address);
            Assert.Equal((RecipientType)1, opened.Recipients[0].Type);
            Assert.Equal("bob@example.org", opened.Recipients[1].Address);
            Assert.Equal((RecipientType)2, opened.Recipients[1].Type);
            Assert.Equal((RecipientStatus)3, opened.Recipients[1].Status);
            Assert.Equal(MeetingStatus.Meeting, opened.MeetingStatus);
            // Cancelling removes the appointment from the folder and mails a CANCEL. The recorded
            // mail therefore holds both the REQUEST and the CANCEL methods.
            opened.Cancel();
            Assert.Empty(Listed(OutlookSession.Appointments.Items));
            string mail = Device.Recorded("meetings", 1);
            Assert.StartsWith("To: \"Ann Lee\" <ann@example.org>, \"\" <bob@example.org>\nSubject: Planning\n", mail);
            Assert.Contains("METHOD:REQUEST\n", mail);
            Assert.Contains("LOCATION:Room 4\nDTSTART:20240501T090000\n", mail);
            // These lines pair Ann's type 1 with REQ-PARTICIPANT and Bob's type 2 with
            // OPT-PARTICIPANT.
            Assert.Contains("ATTENDEE;CN=Ann Lee;ROLE=REQ-PARTICIPANT:MAILTO:ann@example.org\n", mail);
            Assert.Contains("ROLE=OPT-PARTICIPANT:MAILTO:bob@example.org\n", mail);
            Assert.Contains("METHOD:CANCEL\n", mail);
        }

        [Fact]
        public void RecurrencePatternIsReadBackAndCleared()
        {
            Appointment weekly = Added("Gym");
            weekly.RecurrencePattern.RecurrenceType = RecurrenceType.Weekly;
            weekly.RecurrencePattern.DaysOfWeekMask = DaysOfWeek.Monday | DaysOfWeek.Friday;
            weekly.RecurrencePattern.Interval = 2;
            weekly.RecurrencePattern.Occurrences = 10;
            Appointment yearly = Added("Birthday");
            yearly.RecurrencePattern.RecurrenceType = RecurrenceType.Yearly;
            yearly.RecurrencePattern.MonthOfYear = Month.June;
            yearly.RecurrencePattern.DayOfMonth = 3;
            yearly.RecurrencePattern.PatternEndDate = new DateTime(2030, 6, 3);
            // Both patterns are set on the live instances and written by Update. Each stored
            // pattern is then read from a newly opened Appointment.
            weekly.Update();
            yearly.Update();

            Recurrence storedWeekly = new Appointment(weekly.ItemId).RecurrencePattern;
            Recurrence storedYearly = new Appointment(yearly.ItemId).RecurrencePattern;
            Assert.True(new Appointment(weekly.ItemId).IsRecurring);
            Assert.Equal(DaysOfWeek.Monday | DaysOfWeek.Friday, storedWeekly.DaysOfWeekMask);
            Assert.Equal(2, storedWeekly.Interval);
            Assert.Equal(10, storedWeekly.Occurrences);
            Assert.Equal(Month.June, storedYearly.MonthOfYear);
            Assert.Equal(3, storedYearly.DayOfMonth);
            Assert.Equal(new DateTime(2030, 6, 3), storedYearly.PatternEndDate);
            // The reopened item stops being recurring only after the Update that follows the
            // Clear.
            weekly.RecurrencePattern.Clear();
            weekly.Update();
            Assert.False(new Appointment(weekly.ItemId).IsRecurring);
        }

        /// <summary>
        /// Helpers for Assert.Throws; each one writes a single field of the shared pattern.
        /// </summary>
        private void SetDayOfMonth()
        {
            pattern.DayOfMonth = 3;
        }

        private void SetInterval()
        {
            pattern.Interval = 2;
        }

        private void SetZeroInterval()
        {
            pattern.Interval = 0;
        }

        [Fact]
        public void RecurrenceFieldsThatTheTypeDoesNotAllowThrow()
        {
            pattern = Added("Rules").RecurrencePattern;
            // The type is set first because it decides which fields are accepted. Weekly rejects
            // DayOfMonth and an interval of 0, and yearly rejects Interval altogether.
            pattern.RecurrenceType = RecurrenceType.Weekly;
            Assert.Throws<NotSupportedException>(SetDayOfMonth);
            Assert.Throws<ArgumentOutOfRangeException>(SetZeroInterval);
            pattern.RecurrenceType = RecurrenceType.Yearly;
            Assert.Throws<NotSupportedException>(SetInterval);
        }

        [Fact]
        public void FindOnMapHandsTheLocationToTheBrowser()
        {
            Appointment appointment = Added("Visit");
            appointment.Location = "5 Oak Rd, Town";
            appointment.Update();

            appointment.FindOnMap();

            // The location reaches the browser percent-encoded: each space becomes %20 and the
            // comma becomes %2C.
            Assert.Contains("5%20Oak%20Rd%2C%20Town", Device.Recorded("browser", 1));
        }

        [Fact]
        public void DeviceTasksAreListedChangedThroughPropertiesAndDeleted()
        {
            // Put on the device as the README says.
            string tasks = Path.Combine(Device.Folder, "pim.vol", "Tasks");
            Directory.CreateDirectory(tasks);
            File.WriteAllText(Path.Combine(tasks, "901.item"), "0020001F Call Ann\n");
            // Item 902 also carries 1065000B, the TaskProperty.Complete tag, with the value 0.
            File.WriteAllText(Path.Combine(tasks, "902.item"), "0020001F Pay rent\n1065000B 0\n");

            ArrayList listed = Listed(OutlookSession.Tasks.Items);
            // Opened by the oid written above. Complete is set through the tag enum rather than a
            // typed member and is stored by Update.
            Task task = (Task)PimItem.FromItemId(new ItemId(902));
            task.Properties[TaskProperty.Complete] = true;
            task.Update();
            task.ShowDialog();
            task.ShowEditDialog();
            ((Task)listed[0]).Delete();

            // The first listed task, 901, was deleted just above, so only 902 remains, still with
            // its subject and with the Complete value set through the tag.
            listed = Listed(OutlookSession.Tasks.Items);
            Assert.Single(listed);
            Task left = (Task)listed[0];
            Assert.Equal(902, left.ItemId.poomId);
            Assert.Equal("Pay rent", left.Properties[AppointmentProperty.Subject]);
            Assert.Equal(true, left.Properties[TaskProperty.Complete]);
            // Both dialog calls are recorded in order, one line each, naming the task's oid.
            Assert.Equal("display task 902\nedit task 902\n", Device.Recorded("dialogs", 2));
        }

        /// <summary>
        /// The three handlers log the event kind and the item's oid, so the final assertion can
        /// check both kind and order.
        /// </summary>
        private void ItemAdded(object sender, PimItemEventArgs e)
        {
            events.Add("added " + e.ItemId.poomId);
        }

        private void ItemChanged(object sender, PimItemEventArgs e)
        {
            events.Add("changed " + e.ItemId.poomId);
        }

        private void ItemDeleted(object sender, PimItemEventArgs e)
        {
            events.Add("deleted " + e.ItemId.poomId);
        }

        [Fact]
        public void ItemEventsFireOnlyWhileTheFolderAsksForThem()
        {
            AppointmentFolder folder = OutlookSession.Appointments;
            int oid;
            // Notification 0 asks for no events, so adding Quiet must leave events empty even
            // after pumping.
            folder.Notification = 0;
            folder.Items.ItemAdded += ItemAdded;
            folder.Items.ItemChanged += ItemChanged;
            folder.Items.ItemDeleted += ItemDeleted;
            try
            {
                Added("Quiet");
                // DoEvents pumps pending window messages before each check, so any event delivered
                // through the message queue has arrived by then.
                Application.DoEvents();
                Assert.Empty(events);

                folder.Notification = PimFolderNotification.All;
                Appointment appointment = Added("Loud");
                oid = appointment.ItemId.poomId;
                appointment.Body = "changed";
                appointment.Update();
                appointment.Delete();
                Application.DoEvents();
            }
            finally
            {
                // OutlookSession's folders are shared by every test, so notifications are switched
                // off and the handlers unhooked even when an assertion fails.
                folder.Notification = 0;
                folder.Items.ItemAdded -= ItemAdded;
                folder.Items.ItemChanged -= ItemChanged;
                folder.Items.ItemDeleted -= ItemDeleted;
            }
            // Only the Loud item's add, change and delete appear, in that order.
            Assert.Equal(new string[] { "added " + oid, "changed " + oid, "deleted " + oid }, events.ToArray());
        }

        [Fact]
        public void FolderNotificationIsReadBack()
        {
            // The setting reads back exactly as it was set, including the value 0 that turns
            // notifications off.
            OutlookSession.Tasks.Notification = PimFolderNotification.Remote;
            Assert.Equal(PimFolderNotification.Remote, OutlookSession.Tasks.Notification);
            OutlookSession.Tasks.Notification = 0;
            Assert.Equal((PimFolderNotification)0, OutlookSession.Tasks.Notification);
        }
    }
}
