/*
 * Checks that a fresh database setup creates the SFTProot folder under the startup path and
 * records it as the root path. It also checks that ErrorLogger writes errors, and writes step
 * lines only when asked to.
 */
using System.IO;
using Xunit;

namespace SFTPServer.Tests
{
    public class StartupTests
    {
        [Fact]
        public void FirstStartSetsTheRootPathToTheSFTProotFolder()
        {
            using (TestDatabase db = new TestDatabase())
            {
                DataProvider dp = new DataProvider();
                // TestDatabase sets StartupPath to its temp folder, so SFTProot is expected inside
                // that folder.
                dp.updateFreshDB();

                string rootPath = Path.Combine(db.Folder, "SFTProot");
                Assert.True(Directory.Exists(rootPath));
                Assert.Equal(rootPath, dp.getParameter("SFTPServerRootPath"));
                // The path must reach both the database and the in-memory EnvironmentParameters.
                Assert.Equal(rootPath, new EnvironmentParameters().getParameter("SFTPServerRootPath"));
            }
        }

        [Fact]
        public void ErrorLoggerWritesErrorsAndStepLinesOnlyWhenAsked()
        {
            using (TestDatabase db = new TestDatabase())
            {
                string stepLogFile = Path.Combine(db.Folder, "step.log");
                ErrorLogger el = new ErrorLogger();

                el.WriteError("first error");
                // The third argument decides whether the step line is written at all.
                el.WriteStepLog(stepLogFile, "written step", true);
                el.WriteStepLog(stepLogFile, "skipped step", false);

                Assert.Contains("first error", db.ErrorLog());
                string stepLog = File.ReadAllText(stepLogFile);
                Assert.Contains("written step", stepLog);
                Assert.DoesNotContain("skipped step", stepLog);
            }
        }
    }
}
