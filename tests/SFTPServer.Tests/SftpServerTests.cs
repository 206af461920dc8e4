/*
 * Starts and stops SftpServer on a port that the test saves as SFTPServerPort. It then probes that
 * port with its own TcpListener to see whether the server really holds it. The tests use a
 * separate SftpServer instance for each call, so they depend on the instances sharing one running
 * state.
 */
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace SFTPServer.Tests
{
    public class SftpServerTests
    {
        /// <summary>
        /// Binding to port 0 lets the system pick an unused loopback port, which is read back and
        /// then released for the server to use.
        /// </summary>
        private static int freePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Binding on every address fails with a SocketException while another listener holds the
        /// port.
        /// </summary>
        private static bool portIsFree(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Any, port);
            try
            {
                listener.Start();
                listener.Stop();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        [Fact]
        public void ServerStartsOnTheSavedPortAndStops()
        {
            using (TestDatabase db = new TestDatabase())
            {
                DataProvider dp = new DataProvider();
                int port = freePort();
                dp.UpdateParameter("SFTPServerPort", port.ToString());
                // Adds two users with different permissions, storing their passwords in the form
                // CryptorEngine.Encrypt gives them.
                dp.AddSFTPUser("alice", CryptorEngine.Encrypt("secret", true), db.Folder, "Read");
                dp.AddSFTPUser("bob", CryptorEngine.Encrypt("secret", true), db.Folder, "Read/Write");

                new SftpServer().startServer();
                Assert.True(new SftpServer().isStarted());
                Assert.False(portIsFree(port));

                new SftpServer().stopServer();
                Assert.False(new SftpServer().isStarted());
                Assert.True(portIsFree(port));
            }
        }

        [Fact]
        public void ServerDoesNotStartOnAPortInUse()
        {
            using (TestDatabase db = new TestDatabase())
            {
                int port = freePort();
                new DataProvider().UpdateParameter("SFTPServerPort", port.ToString());
                // Holding the port first makes startServer fail, and that failure is expected to
                // be logged, not thrown.
                TcpListener other = new TcpListener(IPAddress.Any, port);
                other.Start();
                try
                {
                    new SftpServer().startServer();
                    Assert.False(new SftpServer().isStarted());
                    Assert.Contains("Error: startServer", db.ErrorLog());
                }
                finally
                {
                    // Releases the port even when an assertion fails.
                    other.Stop();
                }
            }
        }
    }
}
