using System;

namespace SFTPServer
{
    /// <summary>
    /// Compares the database's DBVersion with the ExecutableVersion of this release.
    /// </summary>
    class Upgrader
    {
        DataProvider dp = new DataProvider();
        EnvironmentParameters ep = new EnvironmentParameters();
        ErrorLogger el = new ErrorLogger();

        /// <summary>
        /// Upgrades an older database to this release. The first release has no upgrade steps, so
        /// only the version is saved.
        /// </summary>
        public void checkDBVersion()
        {
            int dbVersion = Convert.ToInt32(dp.getParameter("DBVersion"));
            int exeVersion = Convert.ToInt32(ep.getParameter("ExecutableVersion"));

            if (dbVersion < exeVersion)
            {
                dp.UpdateParameter("DBVersion", exeVersion.ToString());
                el.WriteError("Database upgraded from version " + dbVersion.ToString() + " to " + exeVersion.ToString() + ".");
            }
        }

        /// <summary>
        /// A database that a newer release has already upgraded means an update is available.
        /// </summary>
        public void checkEXEVersion()
        {
            int dbVersion = Convert.ToInt32(dp.getParameter("DBVersion"));
            int exeVersion = Convert.ToInt32(ep.getParameter("ExecutableVersion"));

            if (dbVersion > exeVersion)
            {
                ep.setParameter("ApplicationUpdateAvailable", "Y", false);
                el.WriteError("Application update available: the database is at version " + dbVersion.ToString() + ".");
            }
        }
    }
}
