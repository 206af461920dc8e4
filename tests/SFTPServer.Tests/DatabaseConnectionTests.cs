/*
 * The tests point DatabaseConnection at a database it cannot reach: first a file in a folder that
 * does not exist, then a SQL Server address with no listener. They check that every call gives up
 * within a minute and returns an empty result or a failure string instead of throwing.
 */
using System.Collections;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace SFTPServer.Tests
{
    public class DatabaseConnectionTests
    {
        // Runs the calls side by side; false if one of them is still retrying after a minute
        private static bool allEnd(params Task[] calls)
        {
            // An assertion that fails inside one of the tasks makes WaitAll throw, so it fails the
            // test as well.
            return Task.WaitAll(calls, 60000);
        }

        [Fact]
        public void AnUnreachableDatabaseFileIsTriedAFewTimesThenGivenUp()
        {
            using (TestDatabase db = new TestDatabase())
            {
                // The missing folder is never created, so the file cannot be opened, and the
                // parameter is set before the connection object is made.
                new EnvironmentParameters().setParameter("DBFile", Path.Combine(db.Folder, "missing", "SFTPServer.db"));
                DatabaseConnection dc = new DatabaseConnection();

                Assert.True(allEnd(
                    Task.Run(() => dc.WriteToDB("DELETE FROM SFTPUser")),
                    Task.Run(() => Assert.Empty(dc.ReadFromDB("SELECT * FROM SFTPUser").Rows))));
                // The error log must show that the read was retried before it gave up.
                Assert.Contains("Retrying read from DB", db.ErrorLog());
            }
        }

        [Fact]
        public void AnUnreachableSqlServerIsTriedAFewTimesThenGivenUp()
        {
            using (TestDatabase db = new TestDatabase())
            {
                // Nothing listens on port 1 of this machine, and the connection gives up after a second
                EnvironmentParameters ep = new EnvironmentParameters();
                ep.setParameter("DBType", "SQLServer");
                ep.setParameter("DBServer", "localhost,1");
                ep.setParameter("DBDatabase", "SFTPServer;Connect Timeout=1");
                ep.setParameter("DBUser", "sftp");
                ep.setParameter("DBPassword", "secret");
                ep.setParameter("DBTrusted", "N");
                DatabaseConnection dc = new DatabaseConnection();

                Assert.True(allEnd(
                    Task.Run(() => dc.WriteToDB("DELETE FROM SFTPUser")),
                    Task.Run(() => dc.WriteQueriesToDB(new ArrayList { "DELETE FROM SFTPUser" })),
                    Task.Run(() => Assert.Empty(dc.ReadFromDB("SELECT * FROM SFTPUser").Rows)),
                    Task.Run(() => Assert.Equal("", dc.ReadValueFromDB("SELECT COUNT(*) FROM SFTPUser")))));

                // Given the same unreachable address directly, this call reports failure as text
                // that begins with "KO - ".
                string outcome = dc.InsertIntoSQLDBTransaction("", "localhost,1", "SFTPServer;Connect Timeout=1", "sftp", "secret", "N", new ArrayList { "DELETE FROM SFTPUser" }, false);
                Assert.StartsWith("KO - ", outcome);
            }
        }
    }
}
