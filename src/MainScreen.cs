/*
 * Runs the main window for configuring and controlling the SFTP server: root folder, port, router
 * port mapping, the user list, and start and stop. Settings and users come from DataProvider and
 * EnvironmentParameters. Router work goes through UPNPManager on background threads, which hand
 * each result back to the UI thread with Invoke. Button captions carry state: btnMapPort's text
 * decides between map and unmap, and btnStartStop's text decides between start and stop, so any
 * code that changes a caption also changes what the next click does. A close by the user hides the
 * window to the tray icon, and Exit answered Yes disposes the form.
 */
using System;
using System.Data;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using System.Net.Sockets;
using Rebex.Net;
using Mono.Nat;

namespace SFTPServer
{
    public partial class MainScreen : Form
    {
        private EnvironmentParameters ep = new EnvironmentParameters();
        private DataProvider dp = new DataProvider();
        private UPNPManager upnp = new UPNPManager();
        /// <summary>
        /// Passed unchanged as the last argument to each UPNPManager call in this form.
        /// </summary>
        private int tryFor = 10;

        public MainScreen()
        {
            InitializeComponent();

            // Runs in the constructor, before Load, so on a fresh database the root path parameter
            // and every user's RootPath are filled in before the window first shows.
            dp.updateFreshDB();
        }

        /// <summary>
        /// Puts the form back to its saved location and hides the tray icon while the window is
        /// shown. Starts the address lookup and the port check on background threads, then fills
        /// the user list.
        /// </summary>
        private void MainScreen_Load(object sender, EventArgs e)
        {
            this.Location = global::SFTPServer.Properties.Settings.Default.Location;
            notifyIcon1.Visible = false;
            txtRootPath.Text = ep.getParameter("SFTPServerRootPath");
            txtPort.Text = ep.getParameter("SFTPServerPort");
            // Both calls start background threads. Each disables the check and map buttons, and
            // only the port check's result re-enables them.
            this.updateConnectionList();
            checkPort();
            this.populateUsers();
            btnStartStop.Text = "Start SFTP Server";
            btnStartStop.BackColor = Color.Lavender;
            this.gbConfig.Enabled = true;
            this.gbUsers.Enabled = true;
        }

        private void populateUsers()
        {
            DataTable dt = dp.getSFTPUsers();

            // Clearing first lets this method be called again after every add, edit and delete
            // without duplicating rows.
            lvUsers.Items.Clear();

            string SFTPUserID, Username, RootPath, Permissions;

            // Each row becomes one item whose Tag holds SFTPUserID for edit and delete. The
            // sub-items are added in the order of the column headers: Username, then Permissions,
            // then Root Path.
            foreach (DataRow dr in dt.Rows)
            {
                SFTPUserID = dr["SFTPUserID"].ToString();
                Username = dr["Username"].ToString();
                RootPath = dr["RootPath"].ToString();
                Permissions = dr["Permissions"].ToString();

                ListViewItem lvi = new ListViewItem();
                lvi.Tag = SFTPUserID;
                lvi.Text = Username;
                lvi.SubItems.Add(Permissions);
                lvi.SubItems.Add(RootPath);

                lvUsers.Items.Add(lvi);
            }
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            string RootPath = txtRootPath.Text;

            // The same dialog opens here with an empty ID, and from a double-click with the
            // selected row's ID.
            frmSftpServerUserAddEdit frmSftpServerUserAddEdit = new frmSftpServerUserAddEdit(RootPath, "");
            frmSftpServerUserAddEdit.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // before the list is reloaded.
            frmSftpServerUserAddEdit.Dispose();
            this.populateUsers();
        }

        private void lvUsers_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                string RootPath = txtRootPath.Text;
                // With nothing selected, SelectedItems[0] throws and the empty catch turns the
                // double-click into no action; the delete button behaves the same way.
                string SFTPUserID = lvUsers.SelectedItems[0].Tag.ToString();

                frmSftpServerUserAddEdit frmSftpServerUserAddEdit = new frmSftpServerUserAddEdit(RootPath, SFTPUserID);
                frmSftpServerUserAddEdit.ShowDialog();
                frmSftpServerUserAddEdit.Dispose();
                this.populateUsers();
            }
            catch
            { }
        }

        private void btnDeleteUser_Click(object sender, EventArgs e)
        {
            try
            {
                string SFTPUserID = lvUsers.SelectedItems[0].Tag.ToString();
                dp.deleteSFTPUser(SFTPUserID);
                this.populateUsers();
            }
            catch
            { }
        }

        private void btnCheckPort_Click(object sender, EventArgs e)
        {
            checkPort();
        }

        private void checkPort()
        {
            lblUPNP.Text = "Checking port mapping ...";
            btnCheckPort.Enabled = false;
            btnMapPort.Enabled = false;

            Thread MyThread = new Thread(() => 
            { 
                checkPortThread(); 
            });
            // Background threads do not keep the process alive, so a router call still in progress
            // does not block exit.
            MyThread.IsBackground = true;
            MyThread.Start();
        }

        /// <summary>
        /// Runs off the UI thread. Any failure, including a non-numeric port, is shown in the label
        /// and re-enables the check button, unless the form is gone.
        /// </summary>
        private void checkPortThread()
        {
            Int32 port;

            try
            {
                // The text box belongs to the UI thread, so its text is read through Invoke; the
                // router check itself then blocks this thread rather than the window.
                port = Convert.ToInt32((string)this.Invoke(new Func<string>(() => txtPort.Text)));
                string portMappedResult = upnp.checkPort(port, tryFor);

                this.Invoke(new MethodInvoker(() =>
                {
                    lblUPNP.Text = portMappedResult;
                    string strPortNotMapped = " not mapped.";
                    // A result shorter than the suffix gives a negative start and does not allow
                    // mapping.
                    Int32 startAt = portMappedResult.Length - strPortNotMapped.Length;
                    // For example, "Port 22 not mapped." is 19 characters long and the suffix is
                    // 12, so startAt is 7 and the suffix matches: mapping is offered. A result
                    // that names the mapping description passed to openPort offers unmapping
                    // instead. Any other result disables the map button.
                    if (startAt >= 0 && portMappedResult.Substring(startAt, strPortNotMapped.Length) == strPortNotMapped)
                    {
                        btnMapPort.Enabled = true;
                        btnMapPort.Text = "Map Port";
                    }
                    else if (portMappedResult.IndexOf("Cydelia SFTP Server") > -1)
                    {
                        btnMapPort.Enabled = true;
                        btnMapPort.Text = "Unmap Port";
                    }
                    else
                    {
                        btnMapPort.Enabled = false;
                        btnMapPort.Text = "Map Port";
                    }

                    btnCheckPort.Enabled = true;
                }));
            }
            catch
            {
                // Skips the UI update when the form has already been disposed, for example after
                // Exit was answered Yes while the check was running.
                if (!this.IsDisposed)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        lblUPNP.Text = "Unable to check port " + txtPort.Text + " on your router.";
                        btnCheckPort.Enabled = true;
                    }));
                }
            }
        }

        private void updateConnectionList()
        {
            lblConnections.Text = Environment.NewLine + "Getting IP Address ..." + Environment.NewLine;
            // These stay disabled until checkPortThread, which Load starts right after this,
            // reports its result.
            btnCheckPort.Enabled = false;
            btnMapPort.Enabled = false;

            Thread MyThread = new Thread(() =>
            {
                updateConnectionListThread();
            });
            MyThread.IsBackground = true;
            MyThread.Start();
        }

        private void updateConnectionListThread()
        {
            try
            {
                string machineName = Environment.MachineName;
                string internal_ip = upnp.getInternalIPAddress();
                // Both addresses are looked up on this background thread. Only the finished text
                // is passed back through Invoke.
                string external_ip = upnp.getExternalIPAddress(tryFor);

                this.Invoke(new MethodInvoker(() =>
                {
                    // The port shown is whatever txtPort holds when the result arrives, not when
                    // the lookup started.
                    lblConnections.Text = "Internal: " + machineName + ":" + txtPort.Text + Environment.NewLine;
                    lblConnections.Text += "Internal: " + internal_ip + ":" + txtPort.Text + Environment.NewLine;
                    lblConnections.Text += "External: " + external_ip + ":" + txtPort.Text + Environment.NewLine;
                }));
            }
            catch
            {
                if (!this.IsDisposed)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        lblConnections.Text = Environment.NewLine + "Unable to get IP Address." + Environment.NewLine;
                    }));
                }
            }
        }

        /// <summary>
        /// The action follows the button caption set by checkPortThread, mapPort and unMapPort. A
        /// non-numeric port is refused with a message before any thread starts.
        /// </summary>
        private void btnMapPort_Click(object sender, EventArgs e)
        {
            int port;
            if (!Int32.TryParse(txtPort.Text, out port))
            {
                MessageBox.Show("Port must be numeric.", this.Text);
                return;
            }
            // The caption must equal "Map Port" exactly; any other caption, such as "Unmap Port",
            // leads to unmapping.
            if (btnMapPort.Text == "Map Port")
            {
                Thread MyThread = new Thread(() => 
                { 
                    mapPort(port); 
                });
                MyThread.IsBackground = true;
                MyThread.Start();
            }
            else
            {
                Thread MyThread = new Thread(() => 
                { 
                    unMapPort(port); 
                });
                MyThread.IsBackground = true;
                MyThread.Start();
            }
        }

        private void mapPort(int port)
        {
            // The controls are touched only through Invoke, while openPort blocks this background
            // thread between the two Invoke calls.
            this.Invoke(new MethodInvoker(() =>
            {
                lblUPNP.Text = "Attempting to map port " + txtPort.Text + " on your router.";
                btnCheckPort.Enabled = false;
                btnMapPort.Enabled = false;
            }));

            bool returnValue = upnp.openPort(port, "Cydelia SFTP Server", tryFor);
            
            this.Invoke(new MethodInvoker(() =>
            {
                if (returnValue)
                {
                    lblUPNP.Text = "Port " + port.ToString() + " mapped to \"Cydelia SFTP Server\".";
                    btnMapPort.Text = "Unmap Port";
                    // The root path and port are saved only when mapping succeeds, so a failed
                    // mapping leaves the stored settings unchanged.
                    dp.UpdateParameter("SFTPServerRootPath", txtRootPath.Text);
                    dp.UpdateParameter("SFTPServerPort", txtPort.Text);
                }
                else
                {
                    lblUPNP.Text = "Unable to map port " + txtPort.Text + " on your router.";
                    // On failure the caption keeps its earlier action, so the next click retries
                    // the same thing.
                    btnMapPort.Text = "Map Port";
                }
                btnCheckPort.Enabled = true;
                btnMapPort.Enabled = true;
            }));
        }

        private void unMapPort(int port)
        {
            this.Invoke(new MethodInvoker(() =>
            {
                lblUPNP.Text = "Attempting to unmap port " + txtPort.Text + " on your router.";
                btnCheckPort.Enabled = false;
                btnMapPort.Enabled = false;
            }));

            bool returnValue = upnp.closePort(port, "Cydelia SFTP Server", tryFor);

            this.Invoke(new MethodInvoker(() =>
            {
                if (returnValue)
                {
                    // This text ends with the same " not mapped." suffix that checkPortThread
                    // looks for, so a later check keeps offering Map Port.
                    lblUPNP.Text = "Port " + port.ToString() + " not mapped.";
                    btnMapPort.Text = "Map Port";
                }
                else
                {
                    lblUPNP.Text = "Unable to unmap port " + txtPort.Text + " on your router.";
                    btnMapPort.Text = "Unmap Port";
                }
                btnCheckPort.Enabled = true;
                btnMapPort.Enabled = true;
            }));
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // The window position is saved on every Exit click, whatever the answer, and
            // MainScreen_Load restores it.
            global::SFTPServer.Properties.Settings.Default.Location = this.Location;
            global::SFTPServer.Properties.Settings.Default.Save();

            DialogResult dr = MessageBox.Show("Are you sure you want to quit this application? Select \"No\" to minimise and leave running in the background.", "Cydelia SFTP Server", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                sftp = new SftpServer();
                if (sftp.isStarted())
                {
                    sftp.stopServer();
                    btnStartStop.BackColor = Color.Lavender;
                }
                btnStartStop.Text = "Start SFTP Server";
                this.gbConfig.Enabled = true;
                this.gbUsers.Enabled = true;
                // Dispose is called instead of Close, because FormClosing cancels a close by the user.
                this.Dispose();
            }
            else
            {
                this.notifyIcon1.Visible = true;
                // Hides the window to the tray; double-clicking the tray icon shows it again.
                this.Visible = false;
            }
        }

        SftpServer sftp;

        private void btnStartStop_Click(object sender, EventArgs e)
        {
            // Both checks run before anything is saved, so an empty root path or a non-numeric
            // port changes no setting.
            if (txtRootPath.Text == "")
            {
                MessageBox.Show("Please enter the root path of your SFTP server.", "Cydelia SFTP Server");
                return;
            }
            try
            {
                Int32 i = Convert.ToInt32(txtPort.Text);
            }
            catch
            {
                MessageBox.Show("Port must be numeric.", "Cydelia SFTP Server");
                return;
            }

            // The settings are saved on every valid click, whether it starts or stops the server.
            dp.UpdateParameter("SFTPServerRootPath", txtRootPath.Text);
            dp.UpdateParameter("SFTPServerPort", txtPort.Text);

            sftp = new SftpServer();

            // The caption, not the server object, decides between start and stop.
            if (btnStartStop.Text == "Start SFTP Server")
            {
                if (!sftp.isStarted())
                {
                    sftp.startServer();
                    btnStartStop.BackColor = Color.LavenderBlush;
                }

                btnStartStop.Text = "Stop SFTP Server";
                // While the server runs, the configuration and user groups stay disabled, so the
                // root path, the port and the users cannot be changed until it stops.
                this.gbConfig.Enabled = false;
                this.gbUsers.Enabled = false;
            }
            else
            {
                if (sftp.isStarted())
                {
                    sftp.stopServer();
                    btnStartStop.BackColor = Color.Lavender;
                }
                btnStartStop.Text = "Start SFTP Server";
                this.gbConfig.Enabled = true;
                this.gbUsers.Enabled = true;
            }
        }

        /// <summary>
        /// A close by the user, such as the title-bar X, only hides the form to the tray; other
        /// closes, such as a Windows logoff or shutdown, go ahead.
        /// </summary>
        private void MainScreen_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            notifyIcon1.Visible = true;
            this.Visible = false;
            e.Cancel = true;
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!this.Visible)
            {
                this.notifyIcon1.Visible = false;
                this.Visible = true;
                // The window goes through Minimized, is shown, then set to Normal and brought to
                // the front, so it comes back restored and on top.
                this.WindowState = FormWindowState.Minimized;
                this.Show();
                this.WindowState = FormWindowState.Normal;
                this.BringToFront();
            }
        }
    }
}
