using System;
using System.Windows.Forms;

namespace SmsSync2
{
    /// <summary>
    /// Logs in to the online account, or creates one, on SmsSyncForm.onlineAccount. Closes with
    /// DialogResult.OK once logged in; a refusal is shown and the dialog stays open.
    /// </summary>
    public partial class OnlineAccountForm : Form
    {
        private bool create;

        public OnlineAccountForm(bool create)
        {
            InitializeComponent();

            this.create = create;
            // One dialog serves both links; creating differs only in its wording and call.
            if (create)
            {
                this.Text = "Create Account";
                okMenu.Text = "Create";
                forgotLink.Visible = false;
            }
        }

        private void okMenu_Click(object sender, EventArgs e)
        {
            bool done;
            try
            {
                if (create)
                    done = SmsSyncForm.onlineAccount.RegisterAccount(emailTextBox.Text, passwordTextBox.Text);
                else
                    done = SmsSyncForm.onlineAccount.Login(emailTextBox.Text, passwordTextBox.Text);
            }
            catch (Exception ex)
            {
                // The server could not be reached; the user may try again.
                MessageBox.Show("The online storage server could not be reached: " + ex.Message, this.Text);
                return;
            }

            if (done)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else if (create)
            {
                MessageBox.Show("The account could not be created. An account with this e-mail address may exist already.", this.Text);
            }
            else
            {
                MessageBox.Show("The e-mail address or password is not correct.", this.Text);
            }
        }

        private void cancelMenu_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void forgotLink_Click(object sender, EventArgs e)
        {
            try
            {
                SmsSyncForm.onlineAccount.ForgotPassword(emailTextBox.Text);
                MessageBox.Show("A password reminder has been requested for " + emailTextBox.Text + ".", this.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("The online storage server could not be reached: " + ex.Message, this.Text);
            }
        }
    }
}
