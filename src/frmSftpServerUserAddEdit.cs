/*
 * The constructor fills the fields. The Save handler checks that username, password and root path
 * are not empty, encrypts the password, and then adds or updates the user through DataProvider
 * before it closes the form. Whatever permission text the combo box shows is stored as it is.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace SFTPServer
{
    /// <summary>
    /// Adds an SFTP user (empty SFTPUserID) or edits one. The password is stored encrypted with
    /// CryptorEngine, as the SFTP server decrypts it.
    /// </summary>
    public partial class frmSftpServerUserAddEdit : Form
    {
        private DataProvider dp = new DataProvider();
        private string SFTPUserID;

        public frmSftpServerUserAddEdit(string RootPath, string SFTPUserID)
        {
            InitializeComponent();

            this.SFTPUserID = SFTPUserID;
            if (SFTPUserID == "")
            {
                txtRootPath.Text = RootPath;
                // Index 0 is "Read", so a new user starts read-only.
                cbPermissions.SelectedIndex = 0;
            }
            else
            {
                DataRow dr = dp.getSFTPUser(SFTPUserID).Rows[0];
                txtUsername.Text = dr["Username"].ToString();
                txtPassword.Text = CryptorEngine.Decrypt(dr["Password"].ToString(), true);
                txtRootPath.Text = dr["RootPath"].ToString();
                // Only a stored value of "Read" or "Read/Write" matches an item, and SftpServer
                // makes a user read-only only for "Read".
                cbPermissions.SelectedItem = dr["Permissions"].ToString();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The checks stop at the first empty field and leave the form open, and a field
            // holding only spaces passes.
            if (txtUsername.Text == "")
            {
                MessageBox.Show("Please enter a username.", this.Text);
                return;
            }
            if (txtPassword.Text == "")
            {
                MessageBox.Show("Please enter a password.", this.Text);
                return;
            }
            if (txtRootPath.Text == "")
            {
                MessageBox.Show("Please enter a root path.", this.Text);
                return;
            }

            // The password is encrypted again on every save, even when it was decrypted at load
            // and left unchanged.
            string Password = CryptorEngine.Encrypt(txtPassword.Text, true);
            if (SFTPUserID == "")
            {
                dp.AddSFTPUser(txtUsername.Text, Password, txtRootPath.Text, cbPermissions.Text);
            }
            else
            {
                dp.UpdateSFTPUser(SFTPUserID, txtUsername.Text, Password, txtRootPath.Text, cbPermissions.Text);
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
