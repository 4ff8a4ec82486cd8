namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// The infrared folder: items added to it are sent to a device in range by <see cref="Send"/>.
    /// </summary>
    internal sealed class BeamFolder : Folder
    {
        internal BeamFolder(IPOutlookApp application)
            : base(application, FolderType.Infrared)
        {
        }

        /// <summary>
        /// Queues an item for the next <see cref="Send"/>, with the kind the folder needs to
        /// know.
        /// </summary>
        internal void AddItem(PimItem item)
        {
            if (item is Contact)
                folder.AddItemToInfraredFolder(ItemType.Contact, ((Contact)item).contact);
            else if (item is Appointment)
                folder.AddItemToInfraredFolder(ItemType.Appointment, ((Appointment)item).appointment);
            else
                folder.AddItemToInfraredFolder(ItemType.Task, ((Task)item).task);
        }

        /// <summary>
        /// Sends the queued items over infrared.
        /// </summary>
        internal void Send()
        {
            folder.SendToInfrared();
        }
    }
}
