namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Represents a folder that contains <see cref="Appointment"/> items.
    /// </summary>
    public sealed class AppointmentFolder : Folder
    {
        internal AppointmentFolder(IPOutlookApp application)
            : base(application, FolderType.Calendar)
        {
        }

        /// <summary>
        /// Gets the collection of appointments for this folder.
        /// </summary>
        public AppointmentCollection Items
        {
            get
            {
                // Rebuilt when missing or when its inner collection has been cleared; the default
                // calendar folder is fetched again first if it was released.
                if (itemCollection == null || itemCollection.collection == null)
                {
                    if (folder == null)
                    {
                        application.GetDefaultFolder(FolderType.Calendar, out folder);
                    }

                    itemCollection = new AppointmentCollection(application, this);
                }

                return (AppointmentCollection)itemCollection;
            }
        }
    }
}
