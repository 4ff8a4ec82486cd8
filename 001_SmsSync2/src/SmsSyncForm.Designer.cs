namespace SmsSync2
{
    partial class SmsSyncForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.Label LeftMargin;
            System.Windows.Forms.Label RightMargin;
            this.actionMenu = new System.Windows.Forms.MainMenu();
            this.actionItemMenu = new System.Windows.Forms.MenuItem();
            this.exitMenu = new System.Windows.Forms.MenuItem();
            this.TopMargin = new System.Windows.Forms.Label();
            this.settingsPanel = new System.Windows.Forms.Panel();
            this.filePanel = new System.Windows.Forms.Panel();
            this.newFileTextBox = new System.Windows.Forms.TextBox();
            this.filesComboBox = new System.Windows.Forms.ComboBox();
            this.filenameLabel = new System.Windows.Forms.Label();
            this.onlinePanel = new System.Windows.Forms.Panel();
            this.createLink = new System.Windows.Forms.LinkLabel();
            this.loginLink = new System.Windows.Forms.LinkLabel();
            this.onlineAccountLabel = new System.Windows.Forms.Label();
            this.onlineHeadingLabel = new System.Windows.Forms.Label();
            this.onlineMargin = new System.Windows.Forms.Label();
            this.backupLocationCombo = new System.Windows.Forms.ComboBox();
            this.backupLocationLabel = new System.Windows.Forms.Label();
            this.actionComboBox = new System.Windows.Forms.ComboBox();
            this.actionLabel = new System.Windows.Forms.Label();
            this.progressPanel = new ProgressPanel();
            LeftMargin = new System.Windows.Forms.Label();
            RightMargin = new System.Windows.Forms.Label();
            this.settingsPanel.SuspendLayout();
            this.filePanel.SuspendLayout();
            this.onlinePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // LeftMargin
            // 
            LeftMargin.Dock = System.Windows.Forms.DockStyle.Left;
            LeftMargin.Location = new System.Drawing.Point(0, 0);
            LeftMargin.Name = "LeftMargin";
            LeftMargin.Size = new System.Drawing.Size(4, 266);
            // 
            // RightMargin
            // 
            RightMargin.Dock = System.Windows.Forms.DockStyle.Right;
            RightMargin.Location = new System.Drawing.Point(236, 0);
            RightMargin.Name = "RightMargin";
            RightMargin.Size = new System.Drawing.Size(4, 266);
            // 
            // actionMenu
            // 
            this.actionMenu.MenuItems.Add(this.actionItemMenu);
            this.actionMenu.MenuItems.Add(this.exitMenu);
            // 
            // actionItemMenu
            // 
            this.actionItemMenu.Text = "Backup";
            this.actionItemMenu.Click += new System.EventHandler(this.actionItemMenu_Click);
            // 
            // exitMenu
            // 
            this.exitMenu.Text = "Exit";
            this.exitMenu.Click += new System.EventHandler(this.exitMenu_Click);
            // 
            // TopMargin
            // 
            this.TopMargin.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopMargin.Location = new System.Drawing.Point(4, 0);
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Size = new System.Drawing.Size(232, 4);
            // 
            // settingsPanel
            // 
            this.settingsPanel.Controls.Add(this.filePanel);
            this.settingsPanel.Controls.Add(this.onlinePanel);
            this.settingsPanel.Controls.Add(this.backupLocationCombo);
            this.settingsPanel.Controls.Add(this.backupLocationLabel);
            this.settingsPanel.Controls.Add(this.actionComboBox);
            this.settingsPanel.Controls.Add(this.actionLabel);
            this.settingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingsPanel.Location = new System.Drawing.Point(4, 4);
            this.settingsPanel.Name = "settingsPanel";
            this.settingsPanel.Size = new System.Drawing.Size(232, 240);
            // 
            // filePanel
            // 
            this.filePanel.Controls.Add(this.newFileTextBox);
            this.filePanel.Controls.Add(this.filesComboBox);
            this.filePanel.Controls.Add(this.filenameLabel);
            this.filePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.filePanel.Location = new System.Drawing.Point(0, 185);
            this.filePanel.Name = "filePanel";
            this.filePanel.Size = new System.Drawing.Size(232, 53);
            // 
            // newFileTextBox
            // 
            this.newFileTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.newFileTextBox.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            this.newFileTextBox.Location = new System.Drawing.Point(0, 50);
            this.newFileTextBox.Name = "newFileTextBox";
            this.newFileTextBox.Size = new System.Drawing.Size(232, 30);
            this.newFileTextBox.TabIndex = 1;
            this.newFileTextBox.Visible = false;
            this.newFileTextBox.TextChanged += new System.EventHandler(this.newFileTextBox_TextChanged);
            // 
            // filesComboBox
            // 
            this.filesComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.filesComboBox.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            this.filesComboBox.Location = new System.Drawing.Point(0, 20);
            this.filesComboBox.Name = "filesComboBox";
            this.filesComboBox.Size = new System.Drawing.Size(232, 30);
            this.filesComboBox.TabIndex = 0;
            // 
            // filenameLabel
            // 
            this.filenameLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.filenameLabel.Location = new System.Drawing.Point(0, 0);
            this.filenameLabel.Name = "filenameLabel";
            this.filenameLabel.Size = new System.Drawing.Size(232, 20);
            this.filenameLabel.Text = "Filename:";
            // 
            // onlinePanel
            // 
            this.onlinePanel.Controls.Add(this.createLink);
            this.onlinePanel.Controls.Add(this.loginLink);
            this.onlinePanel.Controls.Add(this.onlineAccountLabel);
            this.onlinePanel.Controls.Add(this.onlineHeadingLabel);
            this.onlinePanel.Controls.Add(this.onlineMargin);
            this.onlinePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.onlinePanel.Location = new System.Drawing.Point(0, 100);
            this.onlinePanel.Name = "onlinePanel";
            this.onlinePanel.Size = new System.Drawing.Size(232, 85);
            this.onlinePanel.Visible = false;
            // 
            // createLink
            // 
            this.createLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.createLink.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Underline);
            this.createLink.Location = new System.Drawing.Point(10, 62);
            this.createLink.Name = "createLink";
            this.createLink.Size = new System.Drawing.Size(222, 20);
            this.createLink.TabIndex = 1;
            this.createLink.Text = "Create Free Account";
            this.createLink.Click += new System.EventHandler(this.createLink_Click);
            // 
            // loginLink
            // 
            this.loginLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.loginLink.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Underline);
            this.loginLink.Location = new System.Drawing.Point(10, 42);
            this.loginLink.Name = "loginLink";
            this.loginLink.Size = new System.Drawing.Size(222, 20);
            this.loginLink.TabIndex = 0;
            this.loginLink.Text = "Login";
            this.loginLink.Click += new System.EventHandler(this.loginLink_Click);
            // 
            // onlineAccountLabel
            // 
            this.onlineAccountLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.onlineAccountLabel.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Regular);
            this.onlineAccountLabel.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            this.onlineAccountLabel.Location = new System.Drawing.Point(10, 20);
            this.onlineAccountLabel.Name = "onlineAccountLabel";
            this.onlineAccountLabel.Size = new System.Drawing.Size(222, 25);
            this.onlineAccountLabel.Text = "<Not Logged In>";
            // 
            // onlineHeadingLabel
            // 
            this.onlineHeadingLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.onlineHeadingLabel.Location = new System.Drawing.Point(10, 0);
            this.onlineHeadingLabel.Name = "onlineHeadingLabel";
            this.onlineHeadingLabel.Size = new System.Drawing.Size(222, 20);
            this.onlineHeadingLabel.Text = "Online Account:";
            // 
            // onlineMargin
            // 
            this.onlineMargin.BackColor = System.Drawing.Color.FromArgb(192, 224, 255);
            this.onlineMargin.Dock = System.Windows.Forms.DockStyle.Left;
            this.onlineMargin.Location = new System.Drawing.Point(0, 0);
            this.onlineMargin.Name = "onlineMargin";
            this.onlineMargin.Size = new System.Drawing.Size(10, 85);
            // 
            // backupLocationCombo
            // 
            this.backupLocationCombo.Dock = System.Windows.Forms.DockStyle.Top;
            this.backupLocationCombo.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            this.backupLocationCombo.Items.Add("My Documents Folder");
            this.backupLocationCombo.Items.Add("Storage Card");
            this.backupLocationCombo.Items.Add("Online Backup Storage");
            this.backupLocationCombo.Location = new System.Drawing.Point(0, 70);
            this.backupLocationCombo.Name = "backupLocationCombo";
            this.backupLocationCombo.Size = new System.Drawing.Size(232, 30);
            this.backupLocationCombo.TabIndex = 1;
            this.backupLocationCombo.SelectedIndexChanged += new System.EventHandler(this.backupLocationCombo_SelectedIndexChanged);
            // 
            // backupLocationLabel
            // 
            this.backupLocationLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.backupLocationLabel.Location = new System.Drawing.Point(0, 50);
            this.backupLocationLabel.Name = "backupLocationLabel";
            this.backupLocationLabel.Size = new System.Drawing.Size(232, 20);
            this.backupLocationLabel.Text = "Backup Location:";
            // 
            // actionComboBox
            // 
            this.actionComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.actionComboBox.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            this.actionComboBox.Items.Add("Backup");
            this.actionComboBox.Items.Add("Restore");
            this.actionComboBox.Location = new System.Drawing.Point(0, 20);
            this.actionComboBox.Name = "actionComboBox";
            this.actionComboBox.Size = new System.Drawing.Size(232, 30);
            this.actionComboBox.TabIndex = 0;
            this.actionComboBox.SelectedIndexChanged += new System.EventHandler(this.actionComboBox_SelectedIndexChanged);
            // 
            // actionLabel
            // 
            this.actionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.actionLabel.Location = new System.Drawing.Point(0, 0);
            this.actionLabel.Name = "actionLabel";
            this.actionLabel.Size = new System.Drawing.Size(232, 20);
            this.actionLabel.Text = "Action:";
            // 
            // progressPanel
            // 
            this.progressPanel.BackColor = System.Drawing.SystemColors.Window;
            this.progressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressPanel.Location = new System.Drawing.Point(4, 4);
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.Size = new System.Drawing.Size(232, 262);
            this.progressPanel.TabIndex = 6;
            this.progressPanel.Visible = false;
            // 
            // SmsSyncForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.settingsPanel);
            this.Controls.Add(this.progressPanel);
            this.Controls.Add(this.TopMargin);
            this.Controls.Add(RightMargin);
            this.Controls.Add(LeftMargin);
            this.KeyPreview = true;
            this.Menu = this.actionMenu;
            this.Name = "SmsSyncForm";
            this.Text = "Mobile SMS Sync 2.0";
            this.Load += new System.EventHandler(this.SmsSyncForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SmsSyncForm_KeyDown);
            this.settingsPanel.ResumeLayout(false);
            this.filePanel.ResumeLayout(false);
            this.onlinePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.MainMenu actionMenu;
        private System.Windows.Forms.Label TopMargin;
        private System.Windows.Forms.Panel settingsPanel;
        private System.Windows.Forms.Label backupLocationLabel;
        private System.Windows.Forms.ComboBox actionComboBox;
        private System.Windows.Forms.Label actionLabel;
        private System.Windows.Forms.ComboBox backupLocationCombo;
        private System.Windows.Forms.MenuItem actionItemMenu;
        private System.Windows.Forms.MenuItem exitMenu;
        private System.Windows.Forms.Panel onlinePanel;
        private System.Windows.Forms.Label onlineAccountLabel;
        private System.Windows.Forms.Label onlineHeadingLabel;
        private System.Windows.Forms.LinkLabel createLink;
        private System.Windows.Forms.LinkLabel loginLink;
        private System.Windows.Forms.Panel filePanel;
        private System.Windows.Forms.TextBox newFileTextBox;
        private System.Windows.Forms.ComboBox filesComboBox;
        private System.Windows.Forms.Label filenameLabel;
        private System.Windows.Forms.Label onlineMargin;
        private ProgressPanel progressPanel;
    }
}
