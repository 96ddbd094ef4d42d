/*
 * Lists installed printer names through System.Drawing.Printing and looks up the default printer
 * with a WMI query on Win32_Printer.
 */
using System.Linq;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Management;

namespace Nordator.Utilities.SystemManagement
{
    public class PrinterUtil
    {
        public static string[] GetPrinters()
        {
            return PrinterSettings.InstalledPrinters.Cast<string>().ToArray();
        }

        public static string GetDefaultPrinter()
        {
            // Returns the Name of the first printer that WMI marks as default, or null when none
            // is.
            using (var query = new System.Management.ManagementObjectSearcher("SELECT Name FROM Win32_Printer WHERE Default = True"))
            {
                var col = query.Get();
                if (col.Count > 0)
                {
                    var enumerator = col.GetEnumerator();
                    if (enumerator.MoveNext())
                    {
                        return (string)enumerator.Current["Name"];
                    }
                }

                return null;
            }
        }
    }
}
