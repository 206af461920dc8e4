using System;
using System.IO;

namespace SFTPServer.Tests
{
    /// <summary>
    /// A temporary folder holding a copy of the starter database, with the parameters that
    /// Program sets before the first DatabaseConnection is made. EnvironmentParameters is static,
    /// so xunit.runner.json turns off parallel test runs.
    /// </summary>
    class TestDatabase : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "SFTPServer.Tests", Guid.NewGuid().ToString("N"));
        public readonly string ErrorLogFile;

        public TestDatabase()
        {
            Directory.CreateDirectory(Folder);
            string dbFile = Path.Combine(Folder, "SFTPServer.db");
            ErrorLogFile = Path.Combine(Folder, "SFTPServer.log");
            File.WriteAllBytes(dbFile, Properties.Resources.SFTPServer);

            EnvironmentParameters ep = new EnvironmentParameters();
            ep.setParameter("StartupPath", Folder);
            ep.setParameter("ExecutableVersion", "1000");
            ep.setParameter("ApplicationUpdateAvailable", "N");
            ep.setParameter("DBType", "SQLite");
            ep.setParameter("DBFile", dbFile);
            ep.setParameter("ErrorLogFile", ErrorLogFile);
            ep.loadParametersFromDB();
        }

        public string ErrorLog()
        {
            return File.Exists(ErrorLogFile) ? File.ReadAllText(ErrorLogFile) : "";
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
