namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Encapsulates the recurrence information for an <see cref="Appointment"/>.
    /// </summary>
    public sealed class AppointmentRecurrence : Recurrence
    {
        /// <summary>
        /// Clear goes back through the appointment, which owns the pattern's item.
        /// </summary>
        internal AppointmentRecurrence(Appointment item, IRecurrencePattern pattern) : base(item, pattern)
        {
        }
    }
}
