/*
 * Maps port 2022 under a description and reads that description back through checkPort, then
 * unmaps the port. A second unmap must return false once no mapping is left.
 */
using Xunit;

namespace SFTPServer.Tests
{
    public class UPNPManagerTests
    {
        [Fact]
        public void PortIsMappedWithItsDescriptionAndUnmapped()
        {
            using (TestDatabase db = new TestDatabase())
            {
                UPNPManager upnp = new UPNPManager();

                Assert.Equal("Port 2022 not mapped.", upnp.checkPort(2022, 1));
                Assert.True(upnp.openPort(2022, "Test mapping", 1));
                Assert.Equal("Port 2022 mapped to \"Test mapping\".", upnp.checkPort(2022, 1));
                Assert.True(upnp.closePort(2022, "Test mapping", 1));
                Assert.Equal("Port 2022 not mapped.", upnp.checkPort(2022, 1));
                Assert.False(upnp.closePort(2022, "Test mapping", 1));
            }
        }
    }
}
