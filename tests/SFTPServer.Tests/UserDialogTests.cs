/*
 * Adds, edits and deletes an SFTP user through frmSftpServerUserAddEdit without showing it. The
 * test fills the controls by name and calls the private save handler. It then reads the stored row
 * back through DataProvider to check each field.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SFTPServer.Tests
{
    public class UserDialogTests
    {
        /// <summary>
        /// Searches every nested child control and takes the first match. If no control has the
        /// name, the indexing throws.
        /// </summary>
        internal static Control find(Form form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        private static void save(Form form)
        {
            // btnSave_Click is private, so it is found by reflection and called with a null sender
            // and empty event arguments.
            MethodInfo btnSave_Click = form.GetType().GetMethod("btnSave_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            btnSave_Click.Invoke(form, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void UsersAreAddedEditedAndDeleted()
        {
            using (TestDatabase db = new TestDatabase())
            {
                DataProvider dp = new DataProvider();

                // An empty user ID opens the form to add a user. An existing ID opens it to edit
                // that user.
                using (frmSftpServerUserAddEdit form = new frmSftpServerUserAddEdit(db.Folder, ""))
                {
                    Assert.Equal(db.Folder, find(form, "txtRootPath").Text);
                    find(form, "txtUsername").Text = "alice";
                    find(form, "txtPassword").Text = "secret";
                    ((ComboBox)find(form, "cbPermissions")).SelectedItem = "Read/Write";
                    save(form);
                }

                DataRow row = Assert.Single(dp.getSFTPUsers().Rows.Cast<DataRow>());
                Assert.Equal("alice", row["Username"]);
                // The stored password must equal a fresh Encrypt of the same text, so the
                // encryption is expected to give the same output for the same input.
                Assert.Equal(CryptorEngine.Encrypt("secret", true), row["Password"]);
                Assert.Equal(db.Folder, row["RootPath"]);
                Assert.Equal("Read/Write", row["Permissions"]);
                string SFTPUserID = row["SFTPUserID"].ToString();

                using (frmSftpServerUserAddEdit form = new frmSftpServerUserAddEdit(db.Folder, SFTPUserID))
                {
                    // In edit mode the form shows the password decrypted.
                    Assert.Equal("secret", find(form, "txtPassword").Text);
                    Assert.Equal("Read/Write", find(form, "cbPermissions").Text);
                    find(form, "txtUsername").Text = "bob";
                    ((ComboBox)find(form, "cbPermissions")).SelectedItem = "Read";
                    save(form);
                }

                row = dp.getSFTPUser(SFTPUserID).Rows[0];
                Assert.Equal("bob", row["Username"]);
                Assert.Equal("Read", row["Permissions"]);

                dp.deleteSFTPUser(SFTPUserID);
                // Deleting the only user must leave the user table empty.
                Assert.Empty(dp.getSFTPUsers().Rows);
            }
        }
    }
}
