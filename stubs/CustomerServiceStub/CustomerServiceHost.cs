/*
 * STAND-IN for the CustomerService SOAP web service (the error-report host, which cannot be had here).
 * A small SOAP 1.1 server on HttpListener, 127.0.0.1 only, path /CustomerService/CustomerService.asmx.
 * It serves the two operations that the generated proxy calls, ReportError and ReportErrorToEmail
 * (document/literal wrapped, namespace http://errorreports.example/, attachmentBytes as base64).
 * Each report is kept in memory and written to the folder given at start: one text file with every
 * field, and the attachment bytes beside it. Anything else is answered with a SOAP fault.
 * Usage: mono CustomerServiceStub.exe <port> <folder>
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace CustomerServiceStub
{
    public class Report
    {
        public string Operation;
        public Dictionary<string, string> Fields = new Dictionary<string, string>();
        public byte[] Attachment;
    }

    public class CustomerServiceHost : IDisposable
    {
        public const string Path = "/CustomerService/CustomerService.asmx";
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Ns = "http://errorreports.example/";
        static readonly string[] Operations = { "ReportError", "ReportErrorToEmail" };

        readonly HttpListener listener = new HttpListener();
        readonly string folder;
        public readonly List<Report> Reports = new List<Report>();

        public CustomerServiceHost(int port, string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            try { ctx = listener.EndGetContext(ar); }
            catch (Exception) { return; }
            listener.BeginGetContext(OnRequest, null);
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            string answer;
            try
            {
                answer = Envelope(new XElement(Ns + Handle(ctx.Request, body) + "Response"));
                ctx.Response.StatusCode = 200;
            }
            catch (Exception ex)
            {
                answer = Envelope(new XElement(Soap + "Fault",
                    new XElement("faultcode", "soap:Client"), new XElement("faultstring", ex.Message)));
                ctx.Response.StatusCode = 500;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        string Handle(HttpListenerRequest request, string body)
        {
            if (!string.Equals(request.Url.AbsolutePath, Path, StringComparison.OrdinalIgnoreCase) || request.HttpMethod != "POST")
                throw new InvalidOperationException("No such service: " + request.HttpMethod + " " + request.Url.AbsolutePath);
            XElement call = XDocument.Parse(body).Root.Element(Soap + "Body")?.Elements().FirstOrDefault();
            if (call == null || call.Name.Namespace != Ns || !Operations.Contains(call.Name.LocalName))
                throw new InvalidOperationException("Unknown operation: " + call?.Name);
            var report = new Report { Operation = call.Name.LocalName };
            foreach (XElement field in call.Elements())
            {
                if (field.Name.LocalName == "attachmentBytes")
                    report.Attachment = Convert.FromBase64String(field.Value);
                else
                    report.Fields[field.Name.LocalName] = field.Value;
            }
            Save(report);
            return report.Operation;
        }

        void Save(Report report)
        {
            lock (Reports)
            {
                Reports.Add(report);
                string name = System.IO.Path.Combine(folder, string.Format("report{0:D4}", Reports.Count));
                File.WriteAllLines(name + ".txt", new[] { "operation: " + report.Operation }
                    .Concat(report.Fields.Select(f => f.Key + ": " + f.Value.Replace("\n", "\\n").Replace("\r", "\\r"))));
                if (report.Attachment != null)
                    File.WriteAllBytes(name + ".attachment", report.Attachment);
            }
            Console.WriteLine("{0} from {1}: {2}", report.Operation,
                report.Fields.TryGetValue("application", out string app) ? app : "?",
                report.Fields.TryGetValue("errorTitle", out string title) ? title : "?");
        }

        static string Envelope(XElement content) =>
            new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", content))).ToString();

        public void Dispose() => listener.Close();

        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            using (new CustomerServiceHost(port, args.Length > 1 ? args[1] : "reports"))
            {
                Console.WriteLine("CustomerService stand-in on http://127.0.0.1:{0}{1}", port, Path);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
