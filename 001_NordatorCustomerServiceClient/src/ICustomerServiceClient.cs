/*
 * Declares the single operation COM callers can use to send an error report with an optional
 * attachment file path.
 */
using System;
using System.Runtime.InteropServices;

namespace Nordator.CustomerService.Client
{
    [Guid("1508F20A-C3C3-4549-9519-CF59EF99A7DA")] 
    public interface ICustomerServiceClient
    {
        void ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails, string attachmentPath);
    }
}
