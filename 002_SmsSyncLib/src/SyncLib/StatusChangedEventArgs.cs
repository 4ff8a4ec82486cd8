using System;

namespace WindowsMobileSmsSync.SyncLib
{
    /// <summary>
    /// The state of a backup or restore run, as the progress panel shows it.
    /// </summary>
    public class StatusChangedEventArgs : EventArgs
    {
        /// <summary>The line of text that describes the run's state, or its result once complete.</summary>
        public string status;

        /// <summary>Messages handled so far.</summary>
        public int progress;

        /// <summary>Messages the run handles in all.</summary>
        public int maximum;

        /// <summary>True for the last event of a run, whether it succeeded or stopped on an error.</summary>
        public bool isComplete;

        /// <summary>Initializes a new instance with all of its fields.</summary>
        public StatusChangedEventArgs(string status, int progress, int maximum, bool isComplete)
        {
            this.status = status;
            this.progress = progress;
            this.maximum = maximum;
            this.isComplete = isComplete;
        }
    }
}
