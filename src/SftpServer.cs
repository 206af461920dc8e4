using System;
using System.Data;
using Rebex.Net;

namespace SFTPServer
{
    /// <summary>
    /// Starts and stops the SFTP server. The running server is held in a static field, so a new
    /// instance's isStarted reflects the server that an earlier instance started.
    /// </summary>
    class SftpServer
    {
        private static FileServer server;

        EnvironmentParameters ep = new EnvironmentParameters();
        DataProvider dp = new DataProvider();
        ErrorLogger el = new ErrorLogger();

        /// <summary>
        /// Binds the saved SFTPServerPort and registers every user with its decrypted password,
        /// root path and permissions. A failure is logged and leaves the server stopped.
        /// </summary>
        public void startServer()
        {
            try
            {
                int port = Convert.ToInt32(ep.getParameter("SFTPServerPort"));
                FileServer newServer = new FileServer();
                newServer.Bind(port, FileServerProtocol.Sftp);

                DataTable users = dp.getSFTPUsers();
                foreach (DataRow dr in users.Rows)
                {
                    string password = CryptorEngine.Decrypt(dr["Password"].ToString(), true);
                    bool readOnly = dr["Permissions"].ToString() == "Read";
                    newServer.Users.Add(new FileServerUser(dr["Username"].ToString(), password, dr["RootPath"].ToString(), readOnly));
                }

                newServer.Start();
                server = newServer;
                el.WriteError("SFTP server started on port " + port.ToString() + " with " + users.Rows.Count.ToString() + " user(s).");
            }
            catch (Exception exp)
            {
                el.WriteError("Error: startServer: " + exp.Message);
            }
        }

        public void stopServer()
        {
            server.Stop();
            server = null;
            el.WriteError("SFTP server stopped.");
        }

        public bool isStarted()
        {
            return server != null && server.IsRunning;
        }
    }
}
