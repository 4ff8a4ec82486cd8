namespace SmsSync2
{
    partial class OnlineAccountForm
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
            this.accountMenu = new System.Windows.Forms.MainMenu();
            this.okMenu = new System.Windows.Forms.MenuItem();
            this.cancelMenu = new System.Windows.Forms.MenuItem();
            this.emailLabel = new System.Windows.Forms.Label();
            this.emailTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.forgotLink = new System.Windows.Forms.LinkLabel();
            LeftMargin = new System.Windows.Forms.Label();
            RightMargin = new System.Windows.Forms.Label();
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
            // accountMenu
            // 
            this.accountMenu.MenuItems.Add(this.okMenu);
            this.accountMenu.MenuItems.Add(this.cancelMenu);
            // 
            // okMenu
            // 
            this.okMenu.Text = "Login";
            this.okMenu.Click += new System.EventHandler(this.okMenu_Click);
            // 
            // cancelMenu
            // 
            this.cancelMenu.Text = "Cancel";
            this.cancelMenu.Click += new System.EventHandler(this.cancelMenu_Click);
            // 
            // emailLabel
            // 
            this.emailLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.emailLabel.Location = new System.Drawing.Point(4, 0);
            this.emailLabel.Name = "emailLabel";
            this.emailLabel.Size = new System.Drawing.Size(232, 20);
            this.emailLabel.Text = "E-mail:";
            // 
            // emailTextBox
            // 
            this.emailTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.emailTextBox.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            this.emailTextBox.Location = new System.Drawing.Point(4, 20);
            this.emailTextBox.Name = "emailTextBox";
            this.emailTextBox.Size = new System.Drawing.Size(232, 30);
            this.emailTextBox.TabIndex = 0;
            // 
            // passwordLabel
            // 
            this.passwordLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.passwordLabel.Location = new System.Drawing.Point(4, 50);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(232, 20);
            this.passwordLabel.Text = "Password:";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.passwordTextBox.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            this.passwordTextBox.Location = new System.Drawing.Point(4, 70);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new System.Drawing.Size(232, 30);
            this.passwordTextBox.TabIndex = 1;
            // 
            // forgotLink
            // 
            this.forgotLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.forgotLink.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Underline);
            this.forgotLink.Location = new System.Drawing.Point(4, 100);
            this.forgotLink.Name = "forgotLink";
            this.forgotLink.Size = new System.Drawing.Size(232, 20);
            this.forgotLink.TabIndex = 2;
            this.forgotLink.Text = "Forgot Password";
            this.forgotLink.Click += new System.EventHandler(this.forgotLink_Click);
            // 
            // OnlineAccountForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(131F, 131F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.forgotLink);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.emailTextBox);
            this.Controls.Add(this.emailLabel);
            this.Controls.Add(RightMargin);
            this.Controls.Add(LeftMargin);
            this.Menu = this.accountMenu;
            this.Name = "OnlineAccountForm";
            this.Text = "Online Account";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.MainMenu accountMenu;
        private System.Windows.Forms.MenuItem okMenu;
        private System.Windows.Forms.MenuItem cancelMenu;
        private System.Windows.Forms.Label emailLabel;
        private System.Windows.Forms.TextBox emailTextBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.LinkLabel forgotLink;
    }
}
