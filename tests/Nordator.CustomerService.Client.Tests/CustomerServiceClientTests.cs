/*
 * xUnit tests that drive the static CustomerServiceClient against an in-process
 * CustomerServiceHost and then read host.Reports. Each test checks which SOAP operation an
 * overload chose and which fields and attachment bytes arrived. Every test instance starts its own
 * host on a free loopback port with its own temporary folder and points the static ServiceUrl at
 * it. Dispose stops the host, restores DefaultServiceUrl and deletes the folder, so no test sees
 * another test's reports or URL.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CustomerServiceStub;
using Nordator.CustomerService.Client;
using Xunit;

namespace Nordator.CustomerService.Client.Tests
{
    public class CustomerServiceClientTests : IDisposable
    {
        readonly int port;
        /// <summary>
        /// A new folder per instance means the report files of one test never meet another test's
        /// files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "csreports-" + Guid.NewGuid().ToString("N"));
        readonly CustomerServiceHost host;

        public CustomerServiceClientTests()
        {
            port = FreePort();
            host = new CustomerServiceHost(port, folder);
            CustomerServiceClient.ServiceUrl = "http://127.0.0.1:" + port + CustomerServiceHost.Path;
        }

        public void Dispose()
        {
            host.Dispose();
            CustomerServiceClient.ServiceUrl = CustomerServiceClient.DefaultServiceUrl;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Binding to port 0 lets the system pick an unused loopback port. The listener is stopped
        /// again so that the host can bind that port.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        /// <summary>
        /// Fails unless exactly one report arrived, then returns it.
        /// </summary>
        Report Single()
        {
            Assert.Single(host.Reports);
            return host.Reports[0];
        }

        [Fact]
        public void C1_ReportWithoutAttachment_StripsControlCharactersAndAddsHostUserTime()
        {
            // The client stamps the date itself, so the test accepts any time within a second of
            // the call.
            DateTime before = DateTime.Now.AddSeconds(-1);
            CustomerServiceClient.ReportApplicationError("App", "1.2", "Client", "Ti\u0007tle", "Line1\r\nLi\u0001ne2");

            Report r = Single();
            Assert.Equal("ReportErrorToEmail", r.Operation);
            // The client appends " - " and the host name to the application name.
            Assert.Equal("App - " + Dns.GetHostName(), r.Fields["application"]);
            Assert.Equal("1.2", r.Fields["version"]);
            Assert.Equal("Client", r.Fields["client"]);
            Assert.Equal(Dns.GetHostName(), r.Fields["machine"]);
            Assert.Equal(Environment.UserName, r.Fields["username"]);
            Assert.InRange(DateTime.Parse(r.Fields["date"]), before, DateTime.Now.AddSeconds(1));
            Assert.Equal("Title", r.Fields["errorTitle"]);
            // Parsing the XML turns CR LF into LF, so the test normalises the line ending before
            // comparing.
            Assert.Equal("Line1\nLine2", r.Fields["errorDetails"].Replace("\r\n", "\n"));
            Assert.Null(r.Attachment);
            Assert.True(File.Exists(Path.Combine(folder, "report0001.txt")));

            // Cleared so that Single works for the second call. Save names files from
            // Reports.Count, so this report is written as report0001 again.
            host.Reports.Clear();
            CustomerServiceClient.ReportApplicationError("App", "1.2", "Client", "T", "D", "someone@example.org");
            Assert.Equal("someone@example.org", Single().Fields["emailAddress"]);
        }

        [Fact]
        public void C2_ScreenshotOverloads_SendJpegAsScreenshotJpg()
        {
            // The null WebProxy casts choose overloads. Calls with an e-mail address go to
            // ReportErrorToEmail and the others go to ReportError, which gives the order asserted
            // below.
            CustomerServiceClient.ReportApplicationError("App", "1", "C", "T", "D", new Bitmap(8, 8));
            CustomerServiceClient.ReportApplicationError("App", "1", "C", "T", "D", new Bitmap(8, 8), "a@example.org");
            CustomerServiceClient.ReportApplicationError("App", "1", "C", "T", "D", new Bitmap(8, 8), (WebProxy)null);
            CustomerServiceClient.ReportApplicationError("App", "1", "C", "T", "D", new Bitmap(8, 8), (WebProxy)null, "b@example.org");

            Assert.Equal(new[] { "ReportError", "ReportErrorToEmail", "ReportError", "ReportErrorToEmail" }, host.Reports.Select(r => r.Operation));
            Assert.All(host.Reports, r =>
            {
                Assert.Equal("Screenshot.jpg", r.Fields["attachmentName"]);
                // FF D8 is the start marker of every JPEG, so the screenshot was encoded as JPEG.
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, r.Attachment.Take(2));
            });
            Assert.Equal("b@example.org", host.Reports[3].Fields["emailAddress"]);
        }

        [Fact]
        public void C3_FileOverloads_SendNameAndBytes_EmptyOrMissingPathSendsNone()
        {
            // The file is kept in the host folder so that Dispose removes it.
            string file = Path.Combine(folder, "app.log");
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });

            CustomerServiceClient.ReportApplicationError("App", "1", "C", "T", "D", file, "a@example.org");
            CustomerServiceClient.ReportApplicationError("App", "1", "C", "T", "D", file, (WebProxy)null);
            // A path that does not exist still sends the report, just with no attachment, as the
            // assert on Reports[2] shows.
            CustomerServiceClient.ReportApplicationError("App", "1", "C", "T", "D", Path.Combine(folder, "missing.log"), (WebProxy)null, "a@example.org");

            Assert.Equal(new[] { "ReportErrorToEmail", "ReportError", "ReportErrorToEmail" }, host.Reports.Select(r => r.Operation));
            Assert.Equal("app.log", host.Reports[0].Fields["attachmentName"]);
            Assert.Equal(new byte[] { 1, 2, 3 }, host.Reports[0].Attachment);
            Assert.Equal(new byte[] { 1, 2, 3 }, host.Reports[1].Attachment);
            Assert.Null(host.Reports[2].Attachment);
        }

        [Fact]
        public void C4_GivenNameAndBytes_ReachTheTwoOperations()
        {
            CustomerServiceClient.ReportApplicationError("App", "1", "C", "T", "D", "data.bin", new byte[] { 9, 8 }, null);
            CustomerServiceClient.ReportApplicationError("App", "1", "C", "T", "D", "data.bin", new byte[] { 7 }, null, "x@example.org");

            Assert.Equal("ReportError", host.Reports[0].Operation);
            Assert.Equal(new byte[] { 9, 8 }, host.Reports[0].Attachment);
            Assert.Equal("data.bin", host.Reports[1].Fields["attachmentName"]);
            Assert.Equal("x@example.org", host.Reports[1].Fields["emailAddress"]);
        }

        [Fact]
        public void C4_Failures_BecomeApplicationException_AndProtocolIsRestored()
        {
            // Captured so the test can check that the client sets SecurityProtocol back even when
            // the call fails.
            SecurityProtocolType before = ServicePointManager.SecurityProtocol;

            // The host answers an unknown path with a SOAP fault and status 500. The client wraps
            // that fault in an ApplicationException that carries the fault as InnerException.
            CustomerServiceClient.ServiceUrl = "http://127.0.0.1:" + port + "/Other/Service.asmx";
            var fault = Assert.Throws<ApplicationException>(() =>
                CustomerServiceClient.ReportApplicationError("App", "1", "C", "T", "D", "n", (byte[])null, null));
            Assert.StartsWith("Ocorreu um erro a comunicar com o CustomerService da NordaTor:\r\n", fault.Message);
            Assert.NotNull(fault.InnerException);
            Assert.Equal(before, ServicePointManager.SecurityProtocol);

            // A second free port with nothing listening makes the connection itself fail, which
            // surfaces as a WebException inside the ApplicationException.
            CustomerServiceClient.ServiceUrl = "http://127.0.0.1:" + FreePort() + CustomerServiceHost.Path;
            var down = Assert.Throws<ApplicationException>(() =>
                CustomerServiceClient.ReportApplicationError("App", "1", "C", "T", "D", "n", (byte[])null, null, "a@example.org"));
            Assert.StartsWith("Ocorreu um erro a comunicar com o CustomerService da NordaTor:\r\n", down.Message);
            Assert.IsAssignableFrom<WebException>(down.InnerException);
            Assert.Equal(before, ServicePointManager.SecurityProtocol);
            // The first call was refused before Save and the second never reached the host, so no
            // report was stored.
            Assert.Empty(host.Reports);
        }

        [Fact]
        public void C5_ComEntry_SendsFileToFixedAddress()
        {
            string file = Path.Combine(folder, "trace.txt");
            File.WriteAllText(file, "trace");

            ((ICustomerServiceClient)new CustomerServiceClient()).ReportApplicationError("App", "1", "C", "T", "D", file);

            // The interface entry takes no address, yet the report arrives through
            // ReportErrorToEmail with the fixed address asserted below. The attachment name is the
            // file name without its folder.
            Report r = Single();
            Assert.Equal("ReportErrorToEmail", r.Operation);
            Assert.Equal("desenvolvimento@errorreports.example", r.Fields["emailAddress"]);
            Assert.Equal("trace.txt", r.Fields["attachmentName"]);
        }
    }
}
