using System;
using System.Windows.Forms;

namespace SmsSync2
{
    /// <summary>
    /// The panel the main window shows in place of its settings while a backup or restore runs.
    /// </summary>
    public partial class ProgressPanel : UserControl
    {
        public ProgressPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The heading, e.g. "Backup". Setting it starts a new run, so the last run's state is
        /// cleared.
        /// </summary>
        public string Action
        {
            set
            {
                actionLabel.Text = value;
                progressBar.Value = 0;
                statusLabel.Text = "Starting...";
                resultLabel.Text = "";
            }
        }

        /// <summary>
        /// Shows the run's progress; the completion event's status is shown as the result.
        /// </summary>
        public void UpdateProgress(WindowsMobileSmsSync.SyncLib.StatusChangedEventArgs e)
        {
            progressBar.Maximum = e.maximum;
            progressBar.Value = e.progress;
            if (e.isComplete)
            {
                statusLabel.Text = "Done. Press OK to return.";
                resultLabel.Text = e.status;
            }
            else
            {
                statusLabel.Text = e.status;
            }
            // Runs hold the UI thread, so the panel is painted now rather than when they end.
            this.Refresh();
        }
    }
}
