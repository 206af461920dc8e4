/*
 * Checks that LicenseCheck turns down an empty or unreadable key and writes the reason to the
 * error log. It also checks how Upgrader compares the stored DBVersion with the ExecutableVersion
 * of 1000 that TestDatabase sets.
 */
using Xunit;

namespace SFTPServer.Tests
{
    public class LicenseAndVersionTests
    {
        [Fact]
        public void LicenseCheckRefusesAMissingOrMalformedKey()
        {
            using (TestDatabase db = new TestDatabase())
            {
                LicenseCheck LC = new LicenseCheck();

                Assert.False(LC.checkLicense(""));
                Assert.Contains("No license key found", db.ErrorLog());
                Assert.False(LC.checkLicense("not a key"));
                Assert.Contains("The license key is not valid", db.ErrorLog());
            }
        }

        [Fact]
        public void OlderDatabaseIsUpgradedToTheExecutableVersion()
        {
            using (TestDatabase db = new TestDatabase())
            {
                DataProvider dp = new DataProvider();
                // 900 is below the executable's 1000, so the upgrade path should raise DBVersion
                // to 1000 and flag no update.
                dp.UpdateParameter("DBVersion", "900");

                Upgrader DBU = new Upgrader();
                // Both version tests call checkDBVersion before checkEXEVersion.
                DBU.checkDBVersion();
                DBU.checkEXEVersion();

                Assert.Equal("1000", dp.getParameter("DBVersion"));
                Assert.Equal("N", new EnvironmentParameters().getParameter("ApplicationUpdateAvailable"));
            }
        }

        [Fact]
        public void NewerDatabaseMeansAnUpdateIsAvailable()
        {
            using (TestDatabase db = new TestDatabase())
            {
                DataProvider dp = new DataProvider();
                // 2000 is above the executable's 1000, so the stored version must stay as it is
                // and the update flag is expected to turn to Y.
                dp.UpdateParameter("DBVersion", "2000");

                Upgrader DBU = new Upgrader();
                DBU.checkDBVersion();
                DBU.checkEXEVersion();

                Assert.Equal("2000", dp.getParameter("DBVersion"));
                Assert.Equal("Y", new EnvironmentParameters().getParameter("ApplicationUpdateAvailable"));
            }
        }
    }
}
