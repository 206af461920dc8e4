/*
 * Drives a shown MainScreen on the test thread, finding its controls by name through
 * UserDialogTests.find. Each test first waits until loading has settled the port label and
 * buttons, and only then clicks. The tests then check the label text and the button states that
 * the form's handlers leave behind. Closing is tested twice: once through Close and once by
 * calling the private FormClosing handler with a shutdown reason.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SFTPServer.Tests
{
    public class MainScreenTests
    {
        /// <summary>
        /// Pumps Windows Forms messages with Application.DoEvents for up to 10 seconds, so that
        /// work queued by the form can change its controls while the test thread waits.
        /// </summary>
        private static void waitFor(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 10000)
                Application.DoEvents();
            // Checks the condition again after the loop, so a timeout fails the test instead of
            // returning quietly.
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
                    // The form is expected to load with port 22 unmapped and with an internal
                    // address shown before any button is usable.
                    waitFor(() => lblUPNP.Text == "Port 22 not mapped." && lblConnections.Text.StartsWith("Internal:"));
                    Assert.True(btnCheckPort.Enabled);
                    Assert.True(btnMapPort.Enabled);

                    btnMapPort.PerformClick();
                    // Mapping counts as finished only when the label reports the mapping and Map
                    // Port is enabled again.
                    waitFor(() => lblUPNP.Text.StartsWith("Port 22 mapped to") && btnMapPort.Enabled);
                    btnCheckPort.PerformClick();
                    waitFor(() => btnCheckPort.Enabled);
                    // Checking the port must leave the mapped state alone, so the map button still
                    // offers to unmap.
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

        [Fact]
        public void ANonNumericPortIsRefusedByMapPortAndCheckPort()
        {
            using (TestDatabase db = new TestDatabase())
            {
                MainScreen form = new MainScreen();
                try
                {
                    form.Show();
                    Control lblUPNP = UserDialogTests.find(form, "lblUPNP");
                    Button btnCheckPort = (Button)UserDialogTests.find(form, "btnCheckPort");
                    Button btnMapPort = (Button)UserDialogTests.find(form, "btnMapPort");
                    waitFor(() => lblUPNP.Text == "Port 22 not mapped." && btnMapPort.Enabled);
                    // A non-numeric port has to be refused by both buttons.
                    UserDialogTests.find(form, "txtPort").Text = "abc";

                    // Closes the message box that Map Port shows
                    Form message = null;
                    // This is the Windows Forms timer, and it ticks through the message loop. The
                    // modal message box runs that loop, so the tick can close the box while
                    // PerformClick is still blocked.
                    Timer closer = new Timer { Interval = 100 };
                    closer.Tick += (sender, e) =>
                    {
                        // Any open form other than the main screen is taken to be the message box.
                        message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                        if (message != null)
                            message.Close();
                    };
                    closer.Start();
                    btnMapPort.PerformClick();
                    closer.Stop();
                    // A non-null form proves that Map Port showed a message instead of mapping.
                    Assert.NotNull(message);
                    Assert.Equal("Port 22 not mapped.", lblUPNP.Text);

                    btnCheckPort.PerformClick();
                    waitFor(() => btnCheckPort.Enabled);
                    Assert.Equal("Unable to check port abc on your router.", lblUPNP.Text);
                }
                finally
                {
                    form.Dispose();
                }
            }
        }

        [Fact]
        public void OnlyAUsersCloseHidesTheWindow()
        {
            using (TestDatabase db = new TestDatabase())
            {
                MainScreen form = new MainScreen();
                try
                {
                    form.Show();
                    Button btnCheckPort = (Button)UserDialogTests.find(form, "btnCheckPort");
                    waitFor(() => btnCheckPort.Enabled);

                    // A Close from code is expected to be cancelled and to hide the window,
                    // leaving the form alive.
                    form.Close();
                    Assert.False(form.IsDisposed);
                    Assert.False(form.Visible);

                    // The handler is private, and Windows can't be shut down in a test, so the
                    // handler is reached through reflection with a built shutdown event.
                    MethodInfo closing = typeof(MainScreen).GetMethod("MainScreen_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance);
                    FormClosingEventArgs shutdown = new FormClosingEventArgs(CloseReason.WindowsShutDown, false);
                    closing.Invoke(form, new object[] { form, shutdown });
                    // If Cancel stays false, the close goes ahead when the reason isn't a user's.
                    Assert.False(shutdown.Cancel);
                }
                finally
                {
                    form.Dispose();
                }
            }
        }
    }
}
