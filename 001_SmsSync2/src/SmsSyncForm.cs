/*
 * Lets the user back up or restore text messages to or from My Documents, a storage card or an
 * online account, and shows progress while it runs. Changing either combo box calls
 * UpdateFilesCombo, which fills in a default backup name or lists the restorable files, and then
 * UpdateActionItemState enables the menu command only when the current choice can run. Clicking
 * the command hides the settings, shows the progress panel and hands a path or file name to the
 * static backup or restore object. Their StatusChanged events are brought onto the UI thread to
 * update progress, and on completion the command becomes "OK", which switches back to the
 * settings.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace SmsSync2
{
    public partial class SmsSyncForm : Form
    {
        /// <summary>
        /// Static, so code elsewhere can reach them through the class name; this form reads the
        /// account through SmsSyncForm.onlineAccount after its account dialogs close.
        /// </summary>
        internal static WindowsMobileSmsSync.SyncLib.MessageBackup messageBackup;
        internal static WindowsMobileSmsSync.SyncLib.MessageRestore messageRestore;
        internal static SmsSyncLib.OnlineStorageAccount onlineAccount = null;

        public SmsSyncForm()
        {
            InitializeComponent();

            messageBackup = new WindowsMobileSmsSync.SyncLib.MessageBackup();
            // Backup and restore share one handler, so the progress panel shows whichever
            // operation is running.
            messageBackup.StatusChanged += new EventHandler<WindowsMobileSmsSync.SyncLib.StatusChangedEventArgs>(StatusChanged);
            messageRestore = new WindowsMobileSmsSync.SyncLib.MessageRestore();
            messageRestore.StatusChanged += new EventHandler<WindowsMobileSmsSync.SyncLib.StatusChangedEventArgs>(StatusChanged);

            onlineAccount = new SmsSyncLib.OnlineStorageAccount();
        }

        private void StatusChanged(object sender, WindowsMobileSmsSync.SyncLib.StatusChangedEventArgs e)
        {
            // Status events can arrive off the UI thread; BeginInvoke queues this same handler on
            // the UI thread and returns at once, so controls are touched only there.
            if (this.InvokeRequired)
            {
                EventHandler<WindowsMobileSmsSync.SyncLib.StatusChangedEventArgs> del = new EventHandler<WindowsMobileSmsSync.SyncLib.StatusChangedEventArgs>(StatusChanged);
                this.BeginInvoke(del, sender, e);
                return;
            }
            
            // Re-enabling the command and renaming it "OK" makes the next click take the return
            // branch in actionItemMenu_Click.
            if (e.isComplete)
            {
                actionItemMenu.Enabled = true;
                actionItemMenu.Text = "OK";
            }

            progressPanel.UpdateProgress(e);
        }

        private void SmsSyncForm_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void SmsSyncForm_Load(object sender, EventArgs e)
        {
            // Moving each combo off its initial -1 raises SelectedIndexChanged, which sets up the
            // visible fields before the default name is set.
            actionComboBox.SelectedIndex = 0;
            backupLocationCombo.SelectedIndex = 0;
            // Month and day are not zero-padded, so single-digit values give names like "Text
            // Messages 3-7-" followed by the year.
            newFileTextBox.Text = "Text Messages " + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Day.ToString() + "-" + DateTime.Now.Year.ToString();
            UpdateActionItemState();
            actionComboBox.Focus();
        }

        private void actionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateActionSelection();
            UpdateFilesCombo();
        }

        /// <summary>
        /// Sets only the command label and which file control is visible; the "OK" branch calls it
        /// to put the label back to "Backup" or "Restore".
        /// </summary>
        private void UpdateActionSelection()
        {
            if (actionComboBox.SelectedIndex == 0)
            {
                /// Backup Selected
                actionItemMenu.Text = "Backup";
                filesComboBox.Visible = false;
                newFileTextBox.Visible = true;
            }
            else
            {
                /// Restore Selected
                actionItemMenu.Text = "Restore";
                filesComboBox.Visible = true;
                newFileTextBox.Visible = false;
            }
        }

        /// <summary>
        /// Backup delegates to UpdateNewFileTextBox; restore rebuilds the file list from scratch.
        /// The placeholder strings added here are the exact texts UpdateActionItemState checks to
        /// keep the command disabled, so they must match.
        /// </summary>
        private void UpdateFilesCombo()
        {
            if (actionComboBox.SelectedIndex == 0)
            {
                UpdateNewFileTextBox();
            }
            else
            {
                filesComboBox.Items.Clear();
                // Indices follow the item order in backupLocationCombo: 0 My Documents, 1 Storage
                // Card, 2 online storage.
                if (backupLocationCombo.SelectedIndex == 0 || backupLocationCombo.SelectedIndex == 1)
                {
                    onlinePanel.Visible = false;

                    string folder = "";
                    if (backupLocationCombo.SelectedIndex == 0)
                    {
                        /// My Documents
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }
                    else if (backupLocationCombo.SelectedIndex == 1)
                    {
                        /// Storage Card
                        folder = "\\Storage Card";

                        // With no card folder, the placeholder is shown and the command state is
                        // updated before the early return, which skips the update at the end.
                        if (Directory.Exists(folder) == false)
                        {
                            filesComboBox.Items.Add("<No Storage Card>");
                            filesComboBox.SelectedIndex = 0;
                            UpdateActionItemState();
                            return;
                        }
                    }
                    // Only .csv files directly in the folder are listed, without their extension;
                    // actionItemMenu_Click later puts back the folder and ".csv".
                    string[] files = Directory.GetFiles(folder, "*.csv");

                    foreach (string file in files)
                        filesComboBox.Items.Add(Path.GetFileNameWithoutExtension(file));

                    if (filesComboBox.Items.Count == 0)
                        filesComboBox.Items.Add("<No Files Found>");

                    filesComboBox.SelectedIndex = 0;
                }
                else
                {
                    onlinePanel.Visible = true;

                    // Online restore lists the names the account reports; when not logged in the
                    // list holds only a placeholder.
                    if (onlineAccount.IsLoggedIn)
                    {
                        foreach (string file in onlineAccount.FilesOnAccount)
                        {
                            filesComboBox.Items.Add(file);
                        }

                        if (filesComboBox.Items.Count == 0)
                            filesComboBox.Items.Add("<No Files Found>");

                        filesComboBox.SelectedIndex = 0;
                    }
                    else
                    {
                        filesComboBox.Items.Add("<Not Logged In>");
                        filesComboBox.SelectedIndex = 0;
                    }
                }
            }

            UpdateActionItemState();
        }

        /// <summary>
        /// The online panel shows only for index 2. For the storage card and online storage, the
        /// name resets to the default whenever the location is usable, replacing any typed name;
        /// otherwise a placeholder is shown and the box disabled.
        /// </summary>
        private void UpdateNewFileTextBox()
        {
            if (backupLocationCombo.SelectedIndex == 0 || backupLocationCombo.SelectedIndex == 1)
            {
                onlinePanel.Visible = false;
            }
            else
            {
                onlinePanel.Visible = true;
            }

            if (backupLocationCombo.SelectedIndex == 1)
            {
                /// Storage Card
                if (Directory.Exists("\\Storage Card") == false)
                {
                    newFileTextBox.Text = "<No Storage Card>";
                    newFileTextBox.Enabled = false;
                    return;
                }

                newFileTextBox.Text = "Text Messages " + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Day.ToString() + "-" + DateTime.Now.Year.ToString();
                newFileTextBox.Enabled = true;
            }
            else if (backupLocationCombo.SelectedIndex == 2)
            {
                /// Online Storage
                if (onlineAccount.IsLoggedIn == false)
                {
                    newFileTextBox.Text = "<Not Logged In>";
                    newFileTextBox.Enabled = false;
                    return;
                }

                newFileTextBox.Text = "Text Messages " + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Day.ToString() + "-" + DateTime.Now.Year.ToString();
                newFileTextBox.Enabled = true;
            }
            else
            {
                /// My Documents
                if (newFileTextBox.Enabled == false)
                {
                    newFileTextBox.Text = "Text Messages " + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Day.ToString() + "-" + DateTime.Now.Year.ToString();
                    newFileTextBox.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Backup needs a non-empty name in an enabled box; restore needs a selection that is not
        /// one of the three placeholders. Any other index leaves the command as it is.
        /// </summary>
        private void UpdateActionItemState()
        {
            if (actionComboBox.SelectedIndex == 0)
            {
                /// Backup Selected
                if (newFileTextBox.Text.Length > 0 && newFileTextBox.Enabled)
                    actionItemMenu.Enabled = true;
                else
                    actionItemMenu.Enabled = false;
            }
            else if (actionComboBox.SelectedIndex == 1)
            {
                /// Restore Selected
                if (filesComboBox.Text == "<No Files Found>" || filesComboBox.Text == "<No Storage Card>" || filesComboBox.Text == "<Not Logged In>")
                    actionItemMenu.Enabled = false;
                else
                    actionItemMenu.Enabled = true;
            }
        }

        private void backupLocationCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateFilesCombo();
        }

        private void newFileTextBox_TextChanged(object sender, EventArgs e)
        {
            // Backup is offered only while there is a file name.
            UpdateActionItemState();
        }

        /// <summary>
        /// On OK the username is shown and the lists are rebuilt, so online names or the
        /// not-logged-in placeholder follow the new login state. The dialog is disposed here after
        /// ShowDialog returns.
        /// </summary>
        private void loginLink_Click(object sender, EventArgs e)
        {
            OnlineAccountForm form = new OnlineAccountForm(false);

            if (form.ShowDialog() == DialogResult.OK)
            {
                onlineAccountLabel.Text = SmsSyncForm.onlineAccount.Username;
                UpdateFilesCombo();
            }
            form.Dispose();
        }

        private void createLink_Click(object sender, EventArgs e)
        {
            // Same flow as loginLink_Click, but the dialog is built with true instead of false.
            OnlineAccountForm form = new OnlineAccountForm(true);

            if (form.ShowDialog() == DialogResult.OK)
            {
                onlineAccountLabel.Text = SmsSyncForm.onlineAccount.Username;
                UpdateFilesCombo();
            }
            form.Dispose();
        }

        /// <summary>
        /// The command has two roles: "OK" after a finished run returns to the settings; any other
        /// label starts the selected operation.
        /// </summary>
        private void actionItemMenu_Click(object sender, EventArgs e)
        {
            if (actionItemMenu.Text == "OK")
            {
                settingsPanel.Visible = true;
                progressPanel.Visible = false;
                UpdateActionSelection();
                return;
            }

            // Stays disabled until StatusChanged reports completion, which prevents a second start
            // while one is running.
            actionItemMenu.Enabled = false;
            settingsPanel.Visible = false;
            progressPanel.Visible = true;
            if (actionComboBox.SelectedIndex == 0)
            {
                progressPanel.Action = "Backup";
                // DoEvents lets the progress panel paint before the call below, which may keep the
                // UI thread busy.
                Application.DoEvents();
                if (backupLocationCombo.SelectedIndex == 0 || backupLocationCombo.SelectedIndex == 1)
                {
                    string folder = "";
                    if (backupLocationCombo.SelectedIndex == 0)
                    {
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }
                    else
                    {
                        folder = "\\Storage Card";
                    }
                    // For example, "\\Storage Card" plus the separator plus "Texts" plus ".csv"
                    // gives "\\Storage Card\\Texts.csv".
                    string filename = folder + Path.DirectorySeparatorChar + newFileTextBox.Text + ".csv";
                    messageBackup.BackupToFile(filename);
                }
                else
                {
                    // Online backup gets the bare name from the box, with no folder or extension
                    // added.
                    messageBackup.BackupOnline(SmsSyncForm.onlineAccount, newFileTextBox.Text);
                }
            }
            else
            {
                progressPanel.Action = "Restore";
                Application.DoEvents();
                if (backupLocationCombo.SelectedIndex == 0 || backupLocationCombo.SelectedIndex == 1)
                {
                    string folder = "";
                    if (backupLocationCombo.SelectedIndex == 0)
                    {
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }
                    else
                    {
                        folder = "\\Storage Card";
                    }
                    // Rebuilds the full path from the listed name, which had its folder and
                    // extension removed in UpdateFilesCombo.
                    string filename = folder + Path.DirectorySeparatorChar + filesComboBox.Text + ".csv";
                    messageRestore.RestoreFromFile(filename);
                }
                else
                {
                    // Online restore passes the listed name as reported by the account.
                    messageRestore.RestoreFromOnline(SmsSyncForm.onlineAccount, filesComboBox.Text);
                }
            }
        }

        private void exitMenu_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
    }
}
