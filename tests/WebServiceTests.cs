/*
 * Tests the upload of one hardware reading to an InfluxDB v2 write endpoint. A loopback HTTP
 * listener stands in for the server, the stored settings are pointed at it, and the one request
 * the service makes is captured. SendReading does the setup and capture for both tests. The first
 * test checks the URL, token header and three line-protocol records. The second checks that an
 * error status ends up in the log file instead of escaping as an exception.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using TemperatureIconMeterWPF.Services;
using Xunit;

namespace TemperatureIconMeterWPF.Tests
{
    public class WebServiceTests
    {
        /// <summary>
        /// Holds what the listener saw of the single request; it is filled on the server task and
        /// read only after that task completes.
        /// </summary>
        private class Received
        {
            public Uri Url;
            public string Authorization;
            public string Body;
        }

        /// <summary>
        /// Sends one reading of the test machine to a loopback server that answers with the status
        /// given, and gives back what the server received.
        /// </summary>
        private static Received SendReading(int status, out DynamicInfo info)
        {
            TestMachine.Use(TestMachine.Full());
            // Binding to port 0 lets the operating system pick a free port, and the listener is
            // stopped at once so HttpListener can claim that port for the url.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            TestMachine.SetRegistry(Constants.MachineGuid, "guid-1");
            TestMachine.SetRegistry(Constants.InfluxUrl, url);
            TestMachine.SetRegistry(Constants.InfluxToken, "test-token");
            TestMachine.SetRegistry(Constants.InfluxOrg, "my-org");
            TestMachine.SetRegistry(Constants.InfluxBucket, "my-bucket");

            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            try
            {
                // GetContext blocks until a request arrives, so the server runs on its own task
                // while the test thread makes the send call.
                Task<Received> server = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    var received = new Received { Url = context.Request.Url, Authorization = context.Request.Headers["Authorization"] };
                    using (var reader = new StreamReader(context.Request.InputStream))
                        received.Body = reader.ReadToEnd();
                    // The status given decides the reply: 204 for an accepted write, or 400 for a
                    // refused one.
                    context.Response.StatusCode = status;
                    context.Response.Close();
                    return received;
                });
                var monitor = new HardwareMonitor();
                monitor.Update();
                info = new Inventory(monitor.Nodes).GetDynamicInfo();

                WebService.Instance.SendDynamicInfo(info);

                // The bounded wait makes a request that never comes fail the assertion instead of
                // hanging; the finally block then closes the listener.
                Assert.True(server.Wait(TimeSpan.FromSeconds(30)));
                return server.Result;
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void AReadingIsWrittenAsThreeRecords()
        {
            DynamicInfo info;
            Received received = SendReading(204, out info);

            Assert.Equal("/api/v2/write", received.Url.AbsolutePath);
            Assert.Contains("org=my-org", received.Url.Query);
            Assert.Contains("bucket=my-bucket", received.Url.Query);
            Assert.Contains("precision=s", received.Url.Query);
            Assert.Equal("Token test-token", received.Authorization);
            string[] lines = received.Body.Split('\n');
            Assert.Equal(3, lines.Length);
            // Each record ends with the reading's own Created_Time, so all three carry the same
            // timestamp.
            Assert.Equal("CO2Info,assetID=guid-1 CO2=11,Power=42.5,Load=25,Memory=75,CPUCurrentClockSpeed=3400 " + info.Created_Time, lines[0]);
            Assert.Equal("PowerInfo,assetID=guid-1 CPU-Package=\"30,30,30\",CPU-Cores=\"12.5,12.5,12.5\" " + info.Created_Time, lines[1]);
            Assert.Equal("TepmerpatureInfo,assetID=guid-1 CPU-Package=\"50,50,50\",SystemWorkingSecs=" + info.InfoBaseWorkingSec + " " + info.Created_Time, lines[2]);
            // Keeps the working-seconds check from passing on a zero value.
            Assert.NotEqual(0UL, info.InfoBaseWorkingSec);
        }

        [Fact]
        public void ARefusedWriteIsLoggedNotThrown()
        {
            string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServiceLog.log");
            // Logging first makes sure the file exists and fixes a starting length, so only text
            // written after the refused write is searched below.
            Globals.Logger.Info("before the refused write");
            long before = new FileInfo(logPath).Length;

            DynamicInfo info;
            Received received = SendReading(400, out info);

            // A body shows the request reached the server before the 400 came back; an exception
            // from the send would have failed the test inside SendReading.
            Assert.NotNull(received.Body);
            string log = File.ReadAllText(logPath).Substring((int)before);
            Assert.Contains(" - ERROR: ", log);
        }
    }
}
