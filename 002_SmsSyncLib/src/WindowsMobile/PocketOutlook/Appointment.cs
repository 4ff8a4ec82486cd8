using System;
using System.Runtime.InteropServices;

using SmsSyncLib.WindowsCE;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Represents a meeting or appointment and provides methods and properties to manage it. 
    /// </summary>
    public sealed class Appointment : PimItem, IDisposable
    {
        #region Member Variables
        /// <summary>
        /// Typed COM reference to the appointment. GetItem stores the same object in the base item
        /// field.
        /// </summary>
        internal IAppointment appointment;

        /// <summary>
        /// Created on first use by Recipients and kept for later reads.
        /// </summary>
        RecipientCollection recipients;
        /// <summary>
        /// Created on first use by RecurrencePattern and released in Dispose.
        /// </summary>
        AppointmentRecurrence recurrencePattern;
        #endregion

        #region Events
        /// <summary>
        /// Occurs when the AllDayEvent property has changed.
        /// </summary>
        public event EventHandler AllDayEventChanged
        {
            // Each event below uses a key string that must match the one its property setter looks
            // up, e.g. "AllDayEventChanged".
            add { this.EventList.AddHandler("AllDayEventChanged", value); }
            remove { this.EventList.RemoveHandler("AllDayEventChanged", value); }
        }

        /// <summary>
        /// Occurs when the Body property has changed.
        /// </summary>
        public event EventHandler BodyChanged
        {
            add { this.EventList.AddHandler("BodyChanged", value); }
            remove { this.EventList.RemoveHandler("BodyChanged", value); }
        }

        /// <summary>
        /// Occurs when the BusyStatus property has changed.
        /// </summary>
        public event EventHandler BusyStatusChanged
        {
            add { this.EventList.AddHandler("BusyStatusChanged", value); }
            remove { this.EventList.RemoveHandler("BusyStatusChanged", value); }
        }

        /// <summary>
        /// Occurs when the Categories property has changed.
        /// </summary>
        public event EventHandler CategoriesChanged
        {
            add { this.EventList.AddHandler("CategoriesChanged", value); }
            remove { this.EventList.RemoveHandler("CategoriesChanged", value); }
        }

        /// <summary>
        /// Occurs when the Duration property has changed.
        /// </summary>
        public event EventHandler DurationChanged
        {
            add { this.EventList.AddHandler("DurationChanged", value); }
            remove { this.EventList.RemoveHandler("DurationChanged", value); }
        }

        /// <summary>
        /// Occurs when the End property has changed.
        /// </summary>
        public event EventHandler EndChanged
        {
            add { this.EventList.AddHandler("EndChanged", value); }
            remove { this.EventList.RemoveHandler("EndChanged", value); }
        }

        /// <summary>
        /// Occurs when the Location property has changed.
        /// </summary>
        public event EventHandler LocationChanged
        {
            add { this.EventList.AddHandler("LocationChanged", value); }
            remove { this.EventList.RemoveHandler("LocationChanged", value); }
        }

        /// <summary>
        /// Occurs when the ReminderDialog property has changed.
        /// </summary>
        public event EventHandler ReminderDialogChanged
        {
            add { this.EventList.AddHandler("ReminderDialogChanged", value); }
            remove { this.EventList.RemoveHandler("ReminderDialogChanged", value); }
        }

        /// <summary>
        /// Occurs when the ReminderLed property has changed.
        /// </summary>
        public event EventHandler ReminderLedChanged
        {
            add { this.EventList.AddHandler("ReminderLedChanged", value); }
            remove { this.EventList.RemoveHandler("ReminderLedChanged", value); }
        }

        /// <summary>
        /// Occurs when the ReminderMinutesBeforeStart property has changed.
        /// </summary>
        public event EventHandler ReminderMinutesBeforeStartChanged
        {
            add { this.EventList.AddHandler("ReminderMinutesBeforeStartChanged", value); }
            remove { this.EventList.RemoveHandler("ReminderMinutesBeforeStartChanged", value); }
        }

        /// <summary>
        /// Occurs when the ReminderRepeat property has changed.
        /// </summary>
        public event EventHandler ReminderRepeatChanged
        {
            add { this.EventList.AddHandler("ReminderRepeatChanged", value); }
            remove { this.EventList.RemoveHandler("ReminderRepeatChanged", value); }
        }

        /// <summary>
        /// Occurs when the ReminderSet property has changed.
        /// </summary>
        public event EventHandler ReminderSetChanged
        {
            add { this.EventList.AddHandler("ReminderSetChanged", value); }
            remove { this.EventList.RemoveHandler("ReminderSetChanged", value); }
        }

        /// <summary>
        /// Occurs when the ReminderSound property has changed.
        /// </summary>
        public event EventHandler ReminderSoundChanged
        {
            add { this.EventList.AddHandler("ReminderSoundChanged", value); }
            remove { this.EventList.RemoveHandler("ReminderSoundChanged", value); }
        }

        /// <summary>
        /// Occurs when the ReminderSoundFile property has changed.
        /// </summary>
        public event EventHandler ReminderSoundFileChanged
        {
            add { this.EventList.AddHandler("ReminderSoundFileChanged", value); }
            remove { this.EventList.RemoveHandler("ReminderSoundFileChanged", value); }
        }

        /// <summary>
        /// Occurs when the ReminderVibrate property has changed.
        /// </summary>
        public event EventHandler ReminderVibrateChanged
        {
            add { this.EventList.AddHandler("ReminderVibrateChanged", value); }
            remove { this.EventList.RemoveHandler("ReminderVibrateChanged", value); }
        }

        /// <summary>
        /// Occurs when the Sensitivity property has changed.
        /// </summary>
        public event EventHandler SensitivityChanged
        {
            add { this.EventList.AddHandler("SensitivityChanged", value); }
            remove { this.EventList.RemoveHandler("SensitivityChanged", value); }
        }

        /// <summary>
        /// Occurs when the Start property has changed.
        /// </summary>
        public event EventHandler StartChanged
        {
            add { this.EventList.AddHandler("StartChanged", value); }
            remove { this.EventList.RemoveHandler("StartChanged", value); }
        }

        /// <summary>
        /// Occurs when the Subject property has changed.
        /// </summary>
        public event EventHandler SubjectChanged
        {
            add { this.EventList.AddHandler("SubjectChanged", value); }
            remove { this.EventList.RemoveHandler("SubjectChanged", value); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Appointment"/> class.
        /// </summary>
        /// <remarks>An appointment cannot be committed to the calendar until a value is specified for the Start property.</remarks>
        public Appointment()
            : this(Utilities.PoomStore.Appointments)
        {
            // The public constructor builds a store item, but marks it as not added. Update
            // therefore saves nothing and throws until isAdded is set to true.
            this.isAdded = false;
        }

        /// <summary>
        /// Creates a new store item. The base constructor marks it new, so Update records its id
        /// after the first save.
        /// </summary>
        internal Appointment(Folder folder)
            : base(folder)
        {
            appointment = (IAppointment)Utilities.PoomStore.CreateItem(ItemType.Appointment);
        }

        /// <summary>
        /// Wraps an existing COM appointment. The base constructor still sets isNew, so each Update
        /// re-reads the id after saving.
        /// </summary>
        internal Appointment(IAppointment pIAppointment)
            : base(Utilities.PoomStore.Appointments)
        {
            this.isAdded = true;
            appointment = pIAppointment;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Appointment"/> class using a specified <see cref="ItemId"/>.
        /// </summary>
        /// <param name="itemId">The <see cref="ItemId"/> that identifies the appointment to load.</param>
        /// <exception cref="ArgumentException">No appointment matching the supplied item Id was found.</exception>
        /// <exception cref="NullReferenceException">If the itemId is null.</exception>
        public Appointment(ItemId itemId)
        {
            // A null itemId throws NullReferenceException when poomId is read below. The given id
            // is kept as is and not re-read from the store.
            this.isAdded = true;
            this.id = itemId;
            object obj = Utilities.PoomStore.GetItemFromOid(itemId.poomId);
            // A missing item and an item of another type give the same message.
            if (obj == null) throw new ArgumentException("Item referred to by ItemId is not an Appointment");
            if (obj is IAppointment)
                appointment = (IAppointment)obj;
            else
                throw new ArgumentException("Item referred to by ItemId is not an Appointment");
        }
        #endregion

        /// <summary>
        /// Cancels a pending meeting request by sending a message to all attendees informing them
        /// that there will not be a meeting; removes the item from the Outlook Calendar folder on
        /// the organizer’s computer and removes the meeting from the attendee’s calendar.
        /// </summary>
        public void Cancel()
        {
            appointment.Cancel();
        }

        internal override void ClearRecurrencePattern()
        {
            appointment.ClearRecurrencePattern();
        }

        /// <summary>
        /// Makes a copy of an Appointment item.
        /// </summary>
        /// <returns>The new appointment item.</returns>
        public Appointment Copy()
        {
            // The copy is wrapped as an added item. Null is returned when the COM call yields no
            // object.
            IAppointment iAppointment;
            appointment.Copy(out iAppointment);
            if (iAppointment != null)
                return new Appointment(iAppointment);
            else
                return null;
        }

        /// <summary>
        /// Permanently removes the appointment and releases the resources used by the object.
        /// </summary>
        public override void Delete()
        {
            // The store item is deleted before the COM references are released; the wrapper cannot
            // be used afterwards.
            appointment.Delete();
            Dispose();
        }

        internal override void Display()
        {
            appointment.Display();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the PimItem and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The recurrence wrapper was built from this appointment, so it is released before the
            // appointment reference. The base then releases item.
            if (this.recurrencePattern != null)
            {
                this.recurrencePattern.Dispose();
                this.recurrencePattern = null;
            }

            if (this.appointment != null)
            {
                Marshal.ReleaseComObject(this.appointment);
                this.appointment = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Searches for the location on the Map.
        /// </summary>
        public void FindOnMap()
        {
            // The id may be read from the store at this point. For an item not yet saved it can
            // still be 0.
            Utilities.FindOnMap(this.ItemId.poomId, ItemType.Appointment);
        }

        internal override void GetItem()
        {
            // The cast queries the COM object for IItem.
            item = (IItem)appointment;
        }

        internal override int GetOid()
        {
            int oid;
            appointment.get_Oid(out oid);
            return oid;
        }

        /// <summary>
        /// Mails the appointment as an iCalendar attachment using the default mail account.
        /// </summary>
        public void Send()
        {
            appointment.Send();
        }

        /// <summary>
        /// Returns a string containing the Subject of the Appointment.
        /// </summary>
        /// <returns>The Subject of the appointment.</returns>
        public override string ToString()
        {
            return Subject;
        }

        /// <summary>
        /// Commits any changes that are made to an appointment.
        /// </summary>
        /// <exception cref="PocketOutlookException">The appointment has not been Added to the collection.</exception>
        public override void Update()
        {
            // Saves only when added. For a new item the store assigns the Oid on save, so the id
            // is taken afterwards. If not added, nothing is saved and the base throws.
            if (this.isAdded)
            {
                appointment.Save();
                if (this.isNew) this.id = new ItemId(GetOid());
            }
            base.Update();
        }

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether an appointment has been marked as a recurring all-day event.
        /// </summary>
        /// <value><c>true</c> if the appointment is an all-day event; otherwise, <c>false</c>.</value>
        public bool AllDayEvent
        {
            get
            {
                bool value;
                appointment.get_AllDayEvent(out value);
                return value;
            }
            set
            {
                // The event fires only after the COM write returns, so a write that throws raises
                // no event. It fires on every set, even when the value is unchanged; the other
                // setters follow the same pattern.
                appointment.put_AllDayEvent(value);
                if (EventList["AllDayEventChanged"] != null)
                    ((EventHandler)EventList["AllDayEventChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the time of the last critical change to the meeting, sent by an attendee.
        /// </summary>
        /// <value>The time of the last critical change to the meeting.</value>
        /// <remarks>
        /// <para>This method is only available on Windows Mobile 5.0 and later versions.</para>
        /// <para>See also <see cref="MeetingOwnerCriticalChange"/>.</para>
        /// </remarks>
        public DateTime AttendeesCriticalChange
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    // Returns DateTime.MinValue when the property is absent or Utilities.IsMagneto
                    // is false. The setter then does nothing; the other property-set members below
                    // behave the same way.
                    object value = this.Properties[AppointmentProperty.AttendeesCriticalChange];
                    if (value != null) return (DateTime)value;
                }
                return DateTime.MinValue;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[AppointmentProperty.AttendeesCriticalChange] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the main body text of the appointment item.
        /// </summary>
        /// <value>The main body text of the appointment item.</value>
        public string Body
        {
            get
            {
                string body;
                appointment.get_Body(out body);
                return body;
            }
            set
            {
                appointment.put_Body(value);
                if (EventList["BodyChanged"] != null)
                    ((EventHandler)EventList["BodyChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets ink drawn for an appointment item body.
        /// </summary>
        /// <value>The ink drawn for an appointment item body represented as an array of bytes.</value>
        public byte[] BodyInk
        {
            get
            {
                // The blob is copied into a managed array before it is freed, so the returned
                // bytes stay valid after Free.
                CEBLOB bodyInk;
                appointment.get_BodyInk(out bodyInk);
                byte[] inkData = bodyInk.ToByteArray();
                bodyInk.Free();
                return inkData;
            }
            set
            {
                // The blob is allocated from the array and freed in finally, even when the COM
                // write throws.
                CEBLOB bodyInk = CEBLOB.FromByteArray(value);
                try
                {
                    appointment.put_BodyInk(ref bodyInk);
                }
                finally
                {
                    bodyInk.Free();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current free/busy status of the appointment owner.
        /// </summary>
        /// <value>One of the values of <see cref="BusyStatus"/>.</value>
        public BusyStatus BusyStatus
        {
            get
            {
                BusyStatus status;
                appointment.get_BusyStatus(out status);
                return status;
            }
            set
            {
                appointment.put_BusyStatus(value);
                if (EventList["BusyStatusChanged"] != null)
                    ((EventHandler)EventList["BusyStatusChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a comma-delimited list of categories with which the item is marked.
        /// </summary>
        /// <value>The comma-delimited list of categories with which the item is marked.</value>
        public string Categories
        {
            get
            {
                string categories;
                appointment.get_Categories(out categories);
                return categories;
            }
            set
            {
                appointment.put_Categories(value);
                if (EventList["CategoriesChanged"] != null)
                    ((EventHandler)EventList["CategoriesChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a Boolean value that indicates if this appointment can be synchronized to the device.
        /// </summary>
        /// <value><c>true</c> if the appointment cannot be synchronized to the device; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// <para>This method is only available on Windows Mobile 5.0 and later versions.</para>
        /// </remarks>
        public bool DoNotSynchronize
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    // A UInt32 flag. Defaults to false when absent or when Utilities.IsMagneto is false.
                    object value = this.Properties[AppointmentProperty.DoNotSynchronize];
                    if (value != null) return (uint)value != 0;
                }
                return false;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[AppointmentProperty.DoNotSynchronize] = (uint)(value ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Duration of the appointment item.
        /// </summary>
        /// <value>A <see cref="TimeSpan"/> that indicates the duration of the appointment.</value>
        /// <exception cref="ArgumentOutOfRangeException">Property must be less than 31 days.</exception>
        public TimeSpan Duration
        {
            get
            {
                int duration;
                appointment.get_Duration(out duration);
                // Stored in whole minutes, e.g. 90 becomes a 1 h 30 min TimeSpan.
                return TimeSpan.FromMinutes(duration);
            }
            set
            {
                // The limit is checked before the write. 31 days is 44640 minutes and is rejected;
                // anything up to 44639 minutes is accepted.
                if (value.TotalDays >= 31.0d)
                    throw new ArgumentOutOfRangeException("Duration property must be less than 31 days.");
                // The cast truncates fractional minutes, e.g. 90.8 minutes is stored as 90.
                appointment.put_Duration((int)value.TotalMinutes);
                if (EventList["DurationChanged"] != null)
                    ((EventHandler)EventList["DurationChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the date and time that the appointment item ends.
        /// </summary>
        /// <value>
        /// The <see cref="DateTime"/> that represents the date and time that the appointment item ends.
        /// </value>
        /// <remarks>
        /// If <see cref="DateTime.Kind"/> is <see cref="DateTimeKind.Utc"/> the value will be converted to local time.
        /// </remarks>
        public DateTime End
        {
            get
            {
                DateTime value;
                appointment.get_End(out value);
                // The store returns local wall-clock time without a kind, so the value is marked
                // Local here.
                return DateTime.SpecifyKind(value, DateTimeKind.Local);
            }
            set
            {
                // Only UTC values are converted. Local and Unspecified values are passed through
                // as wall-clock time, e.g. 09:00 Unspecified is stored as 09:00.
                if (value.Kind == DateTimeKind.Utc)
                {
                    value = value.ToLocalTime();
                }
                // The kind is cleared before the COM write; only the ticks are handed to the
                // store.
                value = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
                appointment.put_End(value);
                if (EventList["EndChanged"] != null)
                    ((EventHandler)EventList["EndChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the GlobalObjectId.
        /// </summary>
        /// <value>The GlobalObjectId.</value>
        /// <remarks>
        /// <para>This method is only available on Windows Mobile 5.0 and later versions.</para>
        /// </remarks>
        public byte[] GlobalObjectId
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object val = this.Properties[AppointmentProperty.GlobalObjectId];
                    // Returns null, not an empty array, when the property is absent.
                    if (val != null) return (byte[])val;
                }
                return null;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[AppointmentProperty.GlobalObjectId] = value;
                }
            }
        }

        /// <summary>
        /// Gets whether an appointment item is recurring.
        /// </summary>
        /// <value><c>true</c> if the appointment item is recurring; otherwise, <c>false</c>.</value>
        public bool IsRecurring
        {
            get
            {
                bool value;
                appointment.get_IsRecurring(out value);
                return value;
            }
        }

        /// <summary>
        /// Gets or sets the time zone that this appointment's recurrence information is based on.
        /// </summary>
        /// <value>The recurrence time zone based on this appointments recurrence information.</value>
        /// <remarks>
        /// <para>This method is only available on Windows Mobile 5.0 and later versions.</para>
        /// </remarks>
        public byte[] RecurringTimeZone
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object val = this.Properties[AppointmentProperty.RecurringTimeZone];
                    if (val != null) return (byte[])val;
                }
                return null;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[AppointmentProperty.RecurringTimeZone] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the place where the appointment, meeting, or task occurs.
        /// </summary>
        /// <value>The place where the appointment, meeting, or task occurs.</value>
        public string Location
        {
            get
            {
                string value;
                appointment.get_Location(out value);
                return value;
            }
            set
            {
                appointment.put_Location(value);
                if (EventList["LocationChanged"] != null)
                    ((EventHandler)EventList["LocationChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the name of the person scheduling the meeting.
        /// </summary>
        /// <value>The name of the person scheduling the meeting.</value>
        /// <remarks>
        /// <para>This method is only available on Windows Mobile 5.0 and later versions.</para>
        /// </remarks>
        public string MeetingOrganizerName
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object val = this.Properties[AppointmentProperty.MeetingOrganizerName];
                    if (val != null) return (string)val;
                }
                // Returns String.Empty, not null, when absent or when Utilities.IsMagneto is
                // false.
                return String.Empty;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[AppointmentProperty.MeetingOrganizerName] = value;
                }
            }
        }

        /// <summary>
        /// Gets the last time the meeting was critically changed by the owner of the item.
        /// </summary>
        /// <value>The last time the meeting was critically changed by the owner of the item.</value>
        /// <remarks>
        /// <para>This method is only available on Windows Mobile 5.0 and later versions.</para>
        /// <para>See also <see cref="AttendeesCriticalChange"/>.</para>
        /// </remarks>
        public DateTime MeetingOwnerCriticalChange
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object val = this.Properties[AppointmentProperty.MeetingOwnerCriticalChange];
                    if (val != null) return (DateTime)val;
                }
                return DateTime.MinValue;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[AppointmentProperty.MeetingOwnerCriticalChange] = value;
                }
            }
        }

        /// <summary>
        /// Gets the status of the meeting.
        /// </summary>
        /// <value>One of the values of <see cref="MeetingStatus"/>.</value>
        public MeetingStatus MeetingStatus
        {
            get
            {
                MeetingStatus status;
                appointment.get_MeetingStatus(out status);
                return status;
            }
        }

        /// <summary>
        /// Gets or sets a value which specifies whether or not this item is to be considered 'Recent'.
        /// </summary>
        /// <value><c>true</c> if the item is to be considered 'Recent', otherwise, <c>false</c>.</value>
        /// <remarks>
        /// <para>This method is only available on Windows Mobile 5.0 and later versions.</para>
        /// </remarks>
        public bool Recent
        {
            get
            {
                if (Utilities.IsMagneto)
                {
                    object val = this.Properties[AppointmentProperty.Recent];
                    if (val != null) return (bool)val;
                }
                return false;
            }
            set
            {
                if (Utilities.IsMagneto)
                {
                    this.Properties[AppointmentProperty.Recent] = value;
                }
            }
        }

        /// <summary>
        /// Gets the collection of <see cref="Recipient"/> objects for an appointment.
        /// </summary>
        /// <value>The collection of <see cref="Recipient"/> objects for an appointment.</value>
        public RecipientCollection Recipients
        {
            get
            {
                // Cached only when the COM call returns a collection. A null result is returned as
                // is and asked for again on the next read.
                if (this.recipients == null)
                {
                    IRecipients iRecipients;
                    appointment.get_Recipients(out iRecipients);
                    if (iRecipients != null)
                        this.recipients = new RecipientCollection(iRecipients);
                }
                return this.recipients;
            }
        }

        /// <summary>
        /// Gets the recurrence information for an appointment item.
        /// </summary>
        /// <value>An <see cref="AppointmentRecurrence"/> containing the recurrence information for an appointment item.</value>
        public AppointmentRecurrence RecurrencePattern
        {
            get
            {
                // Cached only when non-null. The wrapper keeps a reference to this appointment and
                // is disposed with it.
                if (this.recurrencePattern == null)
                {
                    IRecurrencePattern iRecurrencePattern;
                    appointment.GetRecurrencePattern(out iRecurrencePattern);
                    if (iRecurrencePattern != null)
                        this.recurrencePattern = new AppointmentRecurrence(this, iRecurrencePattern);
                }
                return this.recurrencePattern;
            }
        }

        /// <summary>
        /// Gets or sets whether the appointment has a reminder dialog when it comes due.
        /// </summary>
        /// <value><c>true</c> if the appointment has a reminder; otherwise, <c>false</c>.</value>
        /// <remarks>Only takes effect if <see cref="ReminderSet"/> is <c>true</c>.</remarks>
        public bool ReminderDialog
        {
            // Each reminder flag maps to one bit of ReminderOptions; the other bits are ignored
            // when reading.
            get { return (ReminderOptions & ReminderOptions.Dialog) == ReminderOptions.Dialog; }
            set
            {
                // The setter reads the current options, changes one bit and writes them back, so
                // the other bits are kept. For example, with Dialog|Sound set, turning Led on
                // writes Dialog|Sound|Led.
                if (value) ReminderOptions |= ReminderOptions.Dialog;
                else ReminderOptions &= (~ReminderOptions.Dialog);
                if (EventList["ReminderDialogChanged"] != null)
                    ((EventHandler)EventList["ReminderDialogChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets whether the appointment has an LED notification when it comes due.
        /// </summary>
        /// <value><c>true</c> if the appointment has a LED notification; otherwise, <c>false</c>.</value>
        /// <remarks>Only takes effect if <see cref="ReminderSet"/> is <c>true</c>.</remarks>
        public bool ReminderLed
        {
            get { return (ReminderOptions & ReminderOptions.Led) == ReminderOptions.Led; }
            set
            {
                if (value) ReminderOptions |= ReminderOptions.Led;
                else ReminderOptions &= (~ReminderOptions.Led);
                if (EventList["ReminderLedChanged"] != null)
                    ((EventHandler)EventList["ReminderLedChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the number of minutes before the start of the item when the reminder is to be set off.
        /// </summary>
        /// <value>An <see langword="int"/> specifying the number of minutes before the start of the item when the reminder is to be set off.</value>
        public int ReminderMinutesBeforeStart
        {
            get
            {
                int reminderMinutesBeforeStart;
                appointment.get_ReminderMinutesBeforeStart(out reminderMinutesBeforeStart);
                return reminderMinutesBeforeStart;
            }
            set
            {
                appointment.put_ReminderMinutesBeforeStart(value);
                if (EventList["ReminderMinutesBeforeStartChanged"] != null)
                    ((EventHandler)EventList["ReminderMinutesBeforeStartChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises no event itself. The single-flag properties raise their own Changed events after
        /// writing through here.
        /// </summary>
        internal SmsSyncLib.WindowsMobile.PocketOutlook.ReminderOptions ReminderOptions
        {
            get
            {
                SmsSyncLib.WindowsMobile.PocketOutlook.ReminderOptions options;
                appointment.get_ReminderOptions(out options);
                return options;
            }
            set
            {
                appointment.put_ReminderOptions(value);
            }
        }

        /// <summary>
        /// Gets or sets whether or not a reminder should be repeated periodically while the item remains overdue.
        /// </summary>
        /// <value><c>true</c> if a reminder should be repeated; otherwise, <c>false</c>.</value>
        public bool ReminderRepeat
        {
            // The same one-bit read-modify-write as ReminderDialog, for the Repeat bit.
            get { return (ReminderOptions & ReminderOptions.Repeat) == ReminderOptions.Repeat; }
            set
            {
                if (value) ReminderOptions |= ReminderOptions.Repeat;
                else ReminderOptions &= (~ReminderOptions.Repeat);
                if (EventList["ReminderRepeatChanged"] != null)
                    ((EventHandler)EventList["ReminderRepeatChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets whether a reminder is set for the appointment item.
        /// </summary>
        /// <value><c>true</c> if a reminder is set for the appointment; otherwise, <c>false</c>.</value>
        public bool ReminderSet
        {
            get
            {
                bool value;
                appointment.get_ReminderSet(out value);
                return value;
            }
            set
            {
                appointment.put_ReminderSet(value);
                if (EventList["ReminderSetChanged"] != null)
                    ((EventHandler)EventList["ReminderSetChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets whether the appointment has a sound when it comes due.
        /// </summary>
        /// <value><c>true</c> if the appointment has a sound when it comes due; otherwise, <c>false</c>.</value>
        public bool ReminderSound
        {
            get { return (ReminderOptions & ReminderOptions.Sound) == ReminderOptions.Sound; }
            set
            {
                if (value) ReminderOptions |= ReminderOptions.Sound;
                else ReminderOptions &= (~ReminderOptions.Sound);
                if (EventList["ReminderSoundChanged"] != null)
                    ((EventHandler)EventList["ReminderSoundChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a sound file to play as a reminder when the appointment item is due.
        /// </summary>
        /// <value>The path of a sound file to play as a reminder when the appointment item is due.</value>
        public string ReminderSoundFile
        {
            get
            {
                string sound;
                appointment.get_ReminderSoundFile(out sound);
                return sound;
            }
            set
            {
                appointment.put_ReminderSoundFile(value);
                if (EventList["ReminderSoundFileChanged"] != null)
                    ((EventHandler)EventList["ReminderSoundFileChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets whether the appointment has a vibration when it comes due.
        /// </summary>
        /// <value><c>true</c> if the appointment has a vibration when it comes due; otherwise, <c>false</c>.</value>
        /// <remarks>Only takes effect if <see cref="ReminderSet"/> is <c>true</c>.</remarks>
        public bool ReminderVibrate
        {
            get { return (ReminderOptions & ReminderOptions.Vibrate) == ReminderOptions.Vibrate; }
            set
            {
                if (value) ReminderOptions |= ReminderOptions.Vibrate;
                else ReminderOptions &= (~ReminderOptions.Vibrate);
                if (EventList["ReminderVibrateChanged"] != null)
                    ((EventHandler)EventList["ReminderVibrateChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the level of privacy that is associated with the item.
        /// </summary>
        /// <value>One of the values of <see cref="Sensitivity"/>.</value>
        public Sensitivity Sensitivity
        {
            get
            {
                Sensitivity sensitivity;
                appointment.get_Sensitivity(out sensitivity);
                return sensitivity;
            }
            set
            {
                appointment.put_Sensitivity(value);
                if (EventList["SensitivityChanged"] != null)
                    ((EventHandler)EventList["SensitivityChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the date and time that the item begins. 
        /// </summary>
        /// <value>The <see cref="DateTime"/> that represents the date and time that the appointment item begins.</value>
        /// <remarks>
        /// If <see cref="DateTime.Kind"/> is <see cref="DateTimeKind.Utc"/> the value will be converted to local time.
        /// </remarks>
        public DateTime Start
        {
            get
            {
                DateTime value;
                appointment.get_Start(out value);
                return DateTime.SpecifyKind(value, DateTimeKind.Local);
            }
            set
            {
                // Same conversion as End: UTC becomes local time, then the kind is cleared before
                // the COM write.
                if (value.Kind == DateTimeKind.Utc)
                {
                    value = value.ToLocalTime();
                }
                value = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
                appointment.put_Start(value);
                if (EventList["StartChanged"] != null)
                    ((EventHandler)EventList["StartChanged"])(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the subject of the appointment item.
        /// </summary>
        /// <value>The subject of the appointment item.</value>
        public string Subject
        {
            get
            {
                string subject;
                appointment.get_Subject(out subject);
                return subject;
            }
            set
            {
                appointment.put_Subject(value);
                if (EventList["SubjectChanged"] != null)
                    ((EventHandler)EventList["SubjectChanged"])(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
