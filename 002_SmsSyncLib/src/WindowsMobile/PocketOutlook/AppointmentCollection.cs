namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// The appointments of an <see cref="AppointmentFolder"/>; enumerating it yields <see cref="Appointment"/> items.
    /// </summary>
    public sealed class AppointmentCollection : PimItemCollection
    {
        /// <summary>
        /// Reads the items of the folder's native object.
        /// </summary>
        internal AppointmentCollection(IPOutlookApp application, AppointmentFolder folder)
            : base(folder)
        {
        }

        internal override PimItem Wrap(object item)
        {
            return new Appointment((IAppointment)item);
        }
    }
}
