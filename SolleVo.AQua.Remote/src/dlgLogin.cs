/*
 * Builds a fixed login form in code and keeps the AQRemote, app key and version from the
 * constructor. On OK it passes them, with the typed credentials, to AQRemote.Login. A failed or
 * throwing login leaves the form open and shows the reason in lblError.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// Asks for a user name and password and logs in through the given AQRemote. OK closes the
    /// dialog only when the login succeeds; Cancel closes it without logging in.
    /// </summary>
    internal class dlgLogin : Form
    {
        private readonly AQRemote moRemote;
        private readonly string msAppKey;
        private readonly string msVersion;

        private Label lblUser;
        private Label lblPassword;
        private Label lblError;
        private TextBox txtUser;
        private TextBox txtPassword;
        private Button btOK;
        private Button btCancel;

        public dlgLogin(ref AQRemote oRemote, string sUser, string sAppKey, string sVersion)
        {
            moRemote = oRemote;
            msAppKey = sAppKey;
            msVersion = sVersion;

            InitializeComponent();
            if (oRemote.WindowIcon != null)
                Icon = oRemote.WindowIcon;

            txtUser.Text = sUser ?? "";
            // With a user name already filled in, focus starts on the password box.
            if (txtUser.Text.Length > 0)
                ActiveControl = txtPassword;
        }

        private void InitializeComponent()
        {
            lblUser = new Label { Text = "User name:", Location = new Point(12, 15), AutoSize = true };
            txtUser = new TextBox { Name = "txtUser", Location = new Point(100, 12), Width = 200 };
            lblPassword = new Label { Text = "Password:", Location = new Point(12, 45), AutoSize = true };
            txtPassword = new TextBox { Name = "txtPassword", Location = new Point(100, 42), Width = 200, UseSystemPasswordChar = true };
            lblError = new Label { Name = "lblError", Location = new Point(12, 72), Size = new Size(288, 30), ForeColor = Color.DarkRed };
            btOK = new Button { Name = "btOK", Text = "OK", Location = new Point(144, 108), Width = 75 };
            btCancel = new Button { Name = "btCancel", Text = "Cancel", Location = new Point(225, 108), Width = 75, DialogResult = DialogResult.Cancel };
            btOK.Click += new EventHandler(btOK_Click);

            Text = "Log in";
            ClientSize = new Size(312, 143);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            AcceptButton = btOK;
            CancelButton = btCancel;
            Controls.AddRange(new Control[] { lblUser, txtUser, lblPassword, txtPassword, lblError, btOK, btCancel });
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            lblError.Text = "";
            Cursor = Cursors.WaitCursor;
            try
            {
                // The user name is trimmed, but the password is passed exactly as typed.
                if (moRemote.Login(txtUser.Text.Trim(), txtPassword.Text, msAppKey, msVersion))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // On failure the remote's ErrMsg is shown and the password is selected, so the
                    // next typing replaces it.
                    lblError.Text = moRemote.ErrMsg;
                    txtPassword.SelectAll();
                    txtPassword.Focus();
                }
            }
            catch (Exception exc)
            {
                lblError.Text = exc.Message;
            }
            finally
            {
                // Runs on every path, so the wait cursor set above does not stay after success,
                // failure or an exception.
                Cursor = Cursors.Default;
            }
        }
    }
}
