// Sends three error reports to the service at the URL given on the command line
// (the CustomerService stand-in in stubs/ when run through examples/customer-service.sh).
using System;
using System.Drawing;
using System.IO;
using Nordator.CustomerService.Client;

class Program
{
    static void Main(string[] args)
    {
        CustomerServiceClient.ServiceUrl = args[0];

        var screenshot = new Bitmap(64, 32);
        using (Graphics g = Graphics.FromImage(screenshot))
            g.Clear(Color.SteelBlue);
        CustomerServiceClient.ReportApplicationError("Example", "1.0", "Demo client", "Screen went blue", "Details of the error", screenshot, "support@example.org");

        string log = Path.Combine(Path.GetTempPath(), "example-error.log");
        File.WriteAllText(log, "12:00 something failed");
        CustomerServiceClient.ReportApplicationError("Example", "1.0", "Demo client", "Log attached", "See the log file", log, "support@example.org");

        ((ICustomerServiceClient)new CustomerServiceClient()).ReportApplicationError("Example", "1.0", "COM client", "Through the interface", "Sent as a COM caller would", log);
        Console.WriteLine("Three reports sent to " + args[0]);
    }
}
