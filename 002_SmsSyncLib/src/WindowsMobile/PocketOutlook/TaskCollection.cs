namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// The tasks of a <see cref="TaskFolder"/>; enumerating it yields <see cref="Task"/> items.
    /// </summary>
    public sealed class TaskCollection : PimItemCollection
    {
        /// <summary>
        /// Reads the items of the folder's native object.
        /// </summary>
        internal TaskCollection(IPOutlookApp application, TaskFolder folder)
            : base(folder)
        {
        }

        internal override PimItem Wrap(object item)
        {
            return new Task((ITask)item);
        }
    }
}
