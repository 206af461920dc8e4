/*
 * Starts the desktop application. It registers the bundled library DLLs with EmbeddedAssembly and
 * hooks AssemblyResolve so those libraries can be served from there, and it stops if another copy
 * of the executable is running. While a splash screen is shown, it records startup parameters,
 * writes the SQLite database file from an embedded resource if the file is absent, and checks the
 * connection. After a successful connection it loads stored parameters, checks the license, runs
 * the version upgrader when the license check passes, and runs the main form. A failed connection
 * shows a message and returns, and exceptions in the later steps are logged before Main ends.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Diagnostics;
using System.IO;

namespace SFTPServer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Each call pairs an embedded resource name with a DLL file name, and the resolver at
            // the bottom passes the requested assembly name to EmbeddedAssembly.Get.
            EmbeddedAssembly.Load(
                    "SFTPServer.System.Data.SQLite.dll",
                    "System.Data.SQLite.dll"
                );
            EmbeddedAssembly.Load(
                    "SFTPServer.Mono.Nat.dll",
                    "Mono.Nat.dll"
                );
            EmbeddedAssembly.Load(
                    "SFTPServer.Rebex.Common.dll",
                    "Rebex.Common.dll"
                );
            EmbeddedAssembly.Load(
                    "SFTPServer.Rebex.FileServer.dll",
                    "Rebex.FileServer.dll"
                );
            EmbeddedAssembly.Load(
                    "SFTPServer.Rebex.FileTransfer.dll",
                    "Rebex.FileTransfer.dll"
                );
            EmbeddedAssembly.Load(
                    "SFTPServer.Rebex.Ftp.dll",
                    "Rebex.Ftp.dll"
                );
            EmbeddedAssembly.Load(
                    "SFTPServer.Rebex.Networking.dll",
                    "Rebex.Networking.dll"
                );
            EmbeddedAssembly.Load(
                    "SFTPServer.Rebex.Sftp.dll",
                    "Rebex.Sftp.dll"
                );
            // The runtime raises AssemblyResolve when it cannot load an assembly the normal way.
            // Hooking it here, before any SQLite or Rebex type is touched, lets those loads fall
            // back to EmbeddedAssembly.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            // The empty catch below lets startup go on when the check itself fails, for instance
            // if the current process's main module cannot be read.
            try
            {
                /***********************************************************************************************
                 * Check if the application is already running.   If it is then message the user with an error.
                 * ********************************************************************************************/
                string exeName = Process.GetCurrentProcess().MainModule.ModuleName;
                // Counts processes that have this executable loaded, including the current one, so a
                // count above 1 means another copy is running. The executable is looked for among each
                // process's modules, since Mono names every managed program after the runtime. A
                // renamed copy is not detected, and a process whose modules cannot be read is passed over.
                int iExeCount = 0;
                foreach (Process thisProcess in Process.GetProcesses())
                {
                    try
                    {
                        foreach (ProcessModule thisModule in thisProcess.Modules)
                        {
                            if (thisModule.ModuleName == exeName)
                            {
                                iExeCount += 1;
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (iExeCount > 1)
                {
                    MessageBox.Show("You are already running Cydelia sFTP Server.", "Cydelia sFTP Server");
                    return;
                }
            }
            catch
            {
            }

            /*****************************************************************************************************
             * Create the environment parameters table and populate it with any known parameters prior to DB setup.
             * ***************************************************************************************************/
            frmSplash splashScreen = new frmSplash();
            splashScreen.Show();
            splashScreen.fadeIn();

            splashScreen.updateText("Creating environment parameters");
            EnvironmentParameters ep = new EnvironmentParameters();
            splashScreen.updateText("Created environment parameters");

            string releaseDate = "December 2016 (v1.0.0.0)";
            string appName = "SFTPServer";

            int start = releaseDate.IndexOf("(v") + 2;
            int end = releaseDate.IndexOf(")");
            string exeString = releaseDate.Substring(start, end - start).Replace(".", "");
            string startupPath = Application.StartupPath;

            string DBFile = startupPath + "\\SFTPServer.db";
            string errorLogFile = startupPath + "\\SFTPServer.log";

            // These are set before the database is touched. The values stored in the database are
            // loaded later by loadParametersFromDB, once the connection check succeeds.
            ep.setParameter("StartupPath", startupPath, false);
            ep.setParameter("ApplicationName", appName, false);
            ep.setParameter("ExecutableVersion", exeString, false);
            ep.setParameter("ReleaseDate", releaseDate, false);
            ep.setParameter("ApplicationUpdateAvailable", "N", false);
            ep.setParameter("DBType", "SQLite", false);
            ep.setParameter("DBFile", DBFile, false);
            ep.setParameter("ErrorLogFile", errorLogFile, false);
            
            // A missing database file is recreated from the embedded SFTPServer resource bytes,
            // and an existing file is left untouched.
            if (!System.IO.File.Exists(DBFile))
            {
                // Get the embedded SFTPServer.db file here and create if not found
                var DBbytes = Properties.Resources.SFTPServer;
                System.IO.File.WriteAllBytes(DBFile, DBbytes);
            }

            // The logger is created only after ErrorLogFile has been set above.
            ErrorLogger el = new ErrorLogger();
            el.WriteError("Starting Cydelia SFTP Server ...");
            el.WriteError("Release Date: " + releaseDate);
            splashScreen.updateText("Checking DB connection");
            
            try
            {
                // Check the database connection
                DatabaseConnection DBConn = new DatabaseConnection();
                splashScreen.updateText("Creating DB connection");
                
                splashScreen.updateText("Connecting to DB");
                // When the check fails, the message is shown and Main returns without running the
                // main form.
                if (DBConn.CheckConnection())
                {
                    splashScreen.updateText("Connected to DB");
                    splashScreen.updateText("Loading environment parameters");
                    ep.loadParametersFromDB();
                }
                else
                {
                    MessageBox.Show("Could not connect to database");
                    return;
                }
                
                // check if license expired
                splashScreen.updateText("Checking license");
                LicenseCheck LC = new LicenseCheck();
                // When checkLicense returns false the upgrade checks are skipped, but the main
                // form is still created and run.
                if (LC.checkLicense(""))
                {
                    splashScreen.updateText("Checking DB Version");
                    // Check the DB version to see if we need to upgrade the database
                    Upgrader DBU = new Upgrader();
                    DBU.checkDBVersion();
                    DBU.checkEXEVersion();
                }

                MainScreen frmMainScreen = new MainScreen();
                // The splash screen is disposed before Application.Run, which blocks until the
                // main form closes.
                splashScreen.Dispose();
                Application.Run(frmMainScreen);

            }
            catch (Exception ex)
            {
                // Any exception from the connection, license, upgrade or main form steps lands
                // here. Only its message is logged, and Main then returns, ending the program.
                el.WriteError(ex.Message);
            }
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Returns whatever EmbeddedAssembly.Get gives for the requested full assembly name.
            return EmbeddedAssembly.Get(args.Name);
        }
    }
}
