using System;
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

namespace SFTPServer.Tests
{
    public class MainScreenTests
    {
        private static void waitFor(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 10000)
                Application.DoEvents();
            Assert.True(done());
        }

        [Fact]
        public void PortButtonsAreEnabledAfterLoadAndMapAndUnmapThePort()
        {
            using (TestDatabase db = new TestDatabase())
            {
                MainScreen form = new MainScreen();
                try
                {
                    form.Show();
                    Control lblUPNP = UserDialogTests.find(form, "lblUPNP");
                    Control lblConnections = UserDialogTests.find(form, "lblConnections");
                    Button btnCheckPort = (Button)UserDialogTests.find(form, "btnCheckPort");
                    Button btnMapPort = (Button)UserDialogTests.find(form, "btnMapPort");
                    waitFor(() => lblUPNP.Text == "Port 22 not mapped." && lblConnections.Text.StartsWith("Internal:"));
                    Assert.True(btnCheckPort.Enabled);
                    Assert.True(btnMapPort.Enabled);

                    btnMapPort.PerformClick();
                    waitFor(() => lblUPNP.Text.StartsWith("Port 22 mapped to") && btnMapPort.Enabled);
                    btnCheckPort.PerformClick();
                    waitFor(() => btnCheckPort.Enabled);
                    Assert.Equal("Unmap Port", btnMapPort.Text);

                    btnMapPort.PerformClick();
                    waitFor(() => lblUPNP.Text == "Port 22 not mapped." && btnMapPort.Enabled);
                    Assert.Equal("Map Port", btnMapPort.Text);
                }
                finally
                {
                    form.Dispose();
                }
            }
        }
    }
}
