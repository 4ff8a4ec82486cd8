namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// Encapsulates the recurrence information for a <see cref="Task"/>.
    /// </summary>
    public sealed class TaskRecurrence : Recurrence
    {
        /// <summary>
        /// Only a Task can be passed in, which lets Skip cast the parent back to Task.
        /// </summary>
        internal TaskRecurrence(Task item, IRecurrencePattern pattern) : base(item, pattern)
        {
        }

        /// <summary>
        /// Skips this recurrence of the task.
        /// </summary>
        public void Skip()
        {
            ((Task)parent).SkipRecurrence();
        }
    }
}
