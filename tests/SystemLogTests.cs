using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IPAddressControlLib;
using myIPtool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace myIPtool.Tests
{
    // Drives the forms as a user does; every ping goes to loopback, and no path here shows a MessageBox.
    public class SystemLogTests
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so every test gets its own window and log.
        /// </summary>
        private readonly IPtool main;

        public SystemLogTests()
        {
            // Code that captures the current context posts back to this thread, where
            // Application.DoEvents in the pump runs it.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            main = new IPtool();
            // PerformClick acts only on a visible, enabled button, so the window is shown before
            // any button is pressed.
            main.Show();
            // An adapter that is Up, its gateway replaced by loopback, so a gateway ping stays on this machine.
            ComboBox adapters = (ComboBox)main.Controls.Find("adapterBox", true)[0];
            // First throws if no adapter is Up; setting SelectedItem runs the form's handler,
            // which sets selectedAdapter.
            adapters.SelectedItem = adapters.Items.Cast<NetworkInterface>().First(a => a.OperationalStatus == OperationalStatus.Up);
            // Set after the selection, because the selection handler rewrites this box.
            main.currGWbox.Text = "127.0.0.1";
        }

        private SystemLog OpenLog()
        {
            // Shown for the same reason as the main window: its buttons must be visible to be
            // clicked.
            main.systemLog.Show();
            return main.systemLog;
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            // Searches nested controls too; a missing name fails with an index error rather than
            // returning null.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static void Press(Control control, Keys keys)
        {
            // OnKeyDown is protected, so reflection raises the KeyDown event directly, with no
            // focus or real key input needed.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new KeyEventArgs(keys) });
        }

        private static void PumpUntil(Func<bool> done)
        {
            // The deadline stops a run that never finishes from hanging the suite; the final
            // assert turns the timeout into a failure.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                // Runs posted callbacks and timer ticks on this thread while waiting.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        private static string PingAndWait(SystemLog log, string button)
        {
            Find<Button>(log, button).PerformClick();
            // The statistics header is written only when a run ends, so its appearance marks
            // completion.
            PumpUntil(() => log.MainText.Text.Contains("Ping statistics"));
            return log.MainText.Text;
        }

        [Fact]
        public void PingsTypedAddressAndPrintsStatistics()
        {
            SystemLog log = OpenLog();
            Find<IPAddressControl>(log, "pingAddressControl").Text = "127.0.0.1";
            string text = PingAndWait(log, "pingIPbtn");
            // With the count untouched, a run sends four 32-byte echoes.
            Assert.StartsWith("Pinging 127.0.0.1 with 32 bytes of data:", text);
            Assert.Contains("Reply from 127.0.0.1: bytes=32 time=", text);
            Assert.Contains("Sent = 4, Received = 4, Lost = 0 (0% loss)", text);
            // Loopback replies take under a millisecond, so all three timings read 0.
            Assert.Contains("Minimum = 0ms, Maximum = 0ms, Average = 0ms", text);

            // Setting the count to 0 while the first ping of a counted run waits ends the run after that ping.
            Find<NumericUpDown>(log, "pingCountUpDown").Value = 1;
            Find<Button>(log, "pingIPbtn").PerformClick();
            // Sleeping without pumping lets the first echo go out before the count is changed.
            Thread.Sleep(300);
            Find<NumericUpDown>(log, "pingCountUpDown").Value = 0;
            PumpUntil(() => log.MainText.Text.Contains("Ping statistics"));
            Assert.Contains("Sent = 1, Received = 1, Lost = 0 (0% loss)", log.MainText.Text);
        }

        [Fact]
        public void PingsTypedHostNameAndLogsOneThatDoesNotResolve()
        {
            SystemLog log = OpenLog();
            Find<NumericUpDown>(log, "pingCountUpDown").Value = 1;
            Find<TextBox>(log, "pingURLbox").Text = "localhost";
            string text = PingAndWait(log, "pingURLbtn");
            Assert.Contains("Reply from ", text);
            Assert.Contains("Sent = 1, Received = 1, Lost = 0 (0% loss)", text);

            // A space makes the name invalid, so the resolver refuses it without asking a DNS server.
            int uiThread = Thread.CurrentThread.ManagedThreadId;
            bool writtenOffUiThread = false;
            log.MainText.TextChanged += (s, e) => writtenOffUiThread |= Thread.CurrentThread.ManagedThreadId != uiThread;
            Find<TextBox>(log, "pingURLbox").Text = "no such host";
            text = PingAndWait(log, "pingURLbtn");
            Assert.False(writtenOffUiThread);
            Assert.Contains(" Address not found.", text);
            // A name that does not resolve still counts as one sent and none received.
            Assert.Contains("Sent = 1, Received = 0, Lost = 1 (100% loss)", text);
        }

        [Fact]
        public void GatewayButtonOfMainWindowOpensLogAndPingsGateway()
        {
            main.pingGWbtn.PerformClick();
            SystemLog log = main.systemLog;
            // The main window's button shows the log before starting the ping, and stays disabled
            // while the log is open.
            Assert.True(log.Visible);
            Assert.False(main.pingGWbtn.Enabled);
            PumpUntil(() => log.MainText.Text.Contains("Ping statistics"));
            Assert.StartsWith("Pinging 127.0.0.1 with 32 bytes of data:", log.MainText.Text);
            Assert.Contains("Sent = 4, Received = 4", log.MainText.Text);

            log.Close();
            Assert.False(log.Visible);
            // Closing the log hides it and gives the main window its button back.
            Assert.True(main.pingGWbtn.Enabled);
        }

        [Fact]
        public void NoPingStartsWhileOneRunsAndCtrlCStopsContinuousPing()
        {
            SystemLog log = OpenLog();
            // A count of 0 makes the run continuous, so only a stop ends it.
            Find<NumericUpDown>(log, "pingCountUpDown").Value = 0;
            Find<IPAddressControl>(log, "pingAddressControl").Text = "127.0.0.1";
            Find<Button>(log, "pingIPbtn").PerformClick();
            PumpUntil(() => log.MainText.Text.Contains("Reply from"));

            // Three more starts are tried while the run goes on: the URL button, Enter in the URL
            // box, and the log's own gateway button.
            Find<TextBox>(log, "pingURLbox").Text = "localhost";
            Find<Button>(log, "pingURLbtn").PerformClick();
            Press(Find<TextBox>(log, "pingURLbox"), Keys.Enter);
            Find<Button>(log, "pingGWbtn").PerformClick();
            Assert.False(log.pingCancelled);
            // The log still opens with the first run's header, so none of those starts took over.
            Assert.StartsWith("Pinging 127.0.0.1 with", log.MainText.Text);

            // Ctrl+C sent to the log window ends the continuous run, which then prints its
            // statistics.
            Press(log, Keys.Control | Keys.C);
            PumpUntil(() => log.MainText.Text.Contains("Ping statistics for 127.0.0.1:"));
            // The URL attempts were dropped, not queued to run after the stop.
            Assert.DoesNotContain("Pinging localhost", log.MainText.Text);
        }

        [Fact]
        public void SpeedButtonWritesTrafficLinesUntilPressedAgain()
        {
            SystemLog log = OpenLog();
            Button speed = Find<Button>(log, "speedButton");
            speed.PerformClick();
            PumpUntil(() => log.MainText.Text.Contains(" bytes/s, Received = "));
            // The second click stops the traffic timer.
            speed.PerformClick();
            string stopped = log.MainText.Text;
            // Waiting longer than the 1000 ms timer interval while pumping shows that no further
            // tick writes to the log.
            DateTime end = DateTime.Now.AddSeconds(1.5);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.Equal(stopped, log.MainText.Text);
        }

        [Fact]
        public void ClearMenuItemEmptiesLog()
        {
            SystemLog log = OpenLog();
            log.MainText.Text = "Pinging 127.0.0.1";
            // Controls.Find does not reach tool strip items, so the menu item is found through
            // Items and DropDownItems.
            ToolStripSplitButton split = (ToolStripSplitButton)Find<StatusStrip>(log, "statusStrip1").Items["toolStripSplitButton1"];
            split.DropDownItems["clearToolStripMenuItem"].PerformClick();
            Assert.Equal("", log.MainText.Text);
        }

        [Fact]
        public void ValidateIPRefusesMissingOctets()
        {
            SystemLog log = OpenLog();
            // An empty octet fails the check even when the dots are in place.
            Assert.False(log.validateIP("..."));
            Assert.False(log.validateIP("1..3.4"));
            Assert.True(log.validateIP("10.1.2.3"));
        }

        [Fact]
        public void DownloadFileCopiesFileAndReturnsByteCount()
        {
            string source = Path.GetTempFileName();
            string copy = Path.GetTempFileName();
            // The bytes count 0 to 255 and wrap, so the copy is checked against varied content.
            File.WriteAllBytes(source, Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray());
            Assert.Equal(3000, SystemLog.DownloadFile(source, copy));
            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(copy));
            // A missing source gives 0 bytes instead of an exception.
            Assert.Equal(0, SystemLog.DownloadFile(source + ".missing", copy));
        }

        [Fact]
        public void BitsTestDownloadsItsUrlToItsFile()
        {
            // The download goes through a proxy on loopback, which answers in place of the remote host.
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            IWebProxy saved = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
            // bitsTest writes to this fixed path, so it is deleted before the run and again in
            // finally.
            string file = "c:\\file.zip";
            File.Delete(file);
            try
            {
                OpenLog().bitsTest();
                // bitsTest may continue on this thread, so the pump keeps it running until its
                // request reaches the listener.
                PumpUntil(() => proxy.Pending());
                using (TcpClient client = proxy.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream);
                    // A request sent through a proxy carries the absolute URL in its request line.
                    Assert.Equal("GET http://www.someplace.com/download/file.zip HTTP/1.1", reader.ReadLine());
                    // Reading to the first blank line consumes the request headers before the
                    // reply is written.
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    // A three-byte body with a matching Content-Length, so the finished file is
                    // exactly three bytes.
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 3\r\n\r\nzip");
                    stream.Write(reply, 0, reply.Length);
                }
                // Waits for the full length because the file may exist before the whole body has
                // been written.
                PumpUntil(() => File.Exists(file) && new FileInfo(file).Length == 3);
                Assert.Equal("zip", File.ReadAllText(file));
            }
            finally
            {
                // The original proxy is restored even when an assert fails, so other tests see
                // normal settings.
                WebRequest.DefaultWebProxy = saved;
                proxy.Stop();
                File.Delete(file);
            }
        }
    }
}
