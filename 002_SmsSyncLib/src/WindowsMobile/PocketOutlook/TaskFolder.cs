namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Represents a folder that contains <see cref="Task"/> items.
    /// </summary>
    public sealed class TaskFolder : Folder
    {
        internal TaskFolder(IPOutlookApp application)
            : base(application, FolderType.Task)
        {
        }

        /// <summary>
        /// Gets the collection of tasks for this folder.
        /// </summary>
        public TaskCollection Items
        {
            get
            {
                // The collection is rebuilt when it is missing or its inner collection has been
                // cleared. The default task folder is fetched on first need.
                if (itemCollection == null || itemCollection.collection == null)
                {
                    if (folder == null)
                    {
                        application.GetDefaultFolder(FolderType.Task, out folder);
                    }

                    itemCollection = new TaskCollection(application, this);
                }

                return (TaskCollection)itemCollection;
            }
        }
    }
}
