/*
 * Sends error reports to a remote SOAP service through a chain of static overloads that all end in
 * one of two senders. A bitmap attachment is encoded to JPEG bytes, a file path is read from disk,
 * or nothing is attached. Overloads that take an e-mail address reach the sender that calls
 * ReportErrorToEmail, and the rest reach ReportError. Each sender builds a fresh service proxy and
 * points it at the shared ServiceUrl. It forces TLS 1.2 for that call only, strips control
 * characters from the title and details, and adds the host name, user name and local time.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Net;
using Nordator.CustomerService.Client.NordatorCustService;
using System.Runtime.InteropServices;

namespace Nordator.CustomerService.Client
{
    /// <summary>
    /// No class interface is generated, so COM clients reach this class only through
    /// ICustomerServiceClient. That single interface method is the whole COM surface, and the
    /// static overloads serve .NET callers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)] 
    [Guid("A70501E1-8FB6-43a4-AD02-FE7158764F93")]
    public class CustomerServiceClient : ICustomerServiceClient
    {
        /// <summary>
        /// Public - URL for the CustomerService Web Service
        /// </summary>
        public const string DefaultServiceUrl = "https://www.errorreports.example/CustomerService/CustomerService.asmx";
        /// <summary>
        /// Both senders read this on every call, so assigning it redirects all later reports in the
        /// process. It replaces the URL the generated proxy loads from application settings.
        /// </summary>
        public static string ServiceUrl = CustomerServiceClient.DefaultServiceUrl;

        #region ICustomerServiceClient Members
        /// <summary>
        /// Public - ICustomerServiceClient Instance Method
        /// </summary>
        void ICustomerServiceClient.ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails, string attachmentFile)
        {
            // The COM entry point treats the last argument as a file path and always routes to the
            // e-mail sender with a fixed recipient address.
            ReportApplicationError(applicationName, version, clientInfo, errorTitle, errorDetails, attachmentFile, "desenvolvimento@errorreports.example");
        }
        #endregion

        /// <summary>
        /// Public - Static Method - No Attachment
        /// </summary>
        public static void ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails, String emailAddress)
        {
            // The only nine-argument overload takes a name, bytes, a proxy and an address, so this
            // goes straight to the e-mail sender with no attachment and the proxy object's default
            // proxy.
            ReportApplicationError(applicationName, version, clientInfo, errorTitle, errorDetails, null, null, null, emailAddress);
        }

        /// <summary>
        /// Public - Static Method - No Attachment
        /// </summary>
        public static void ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails)
        {
            // Two strings select the file-path overload. The empty path means no bytes are read,
            // and the empty address still goes through ReportErrorToEmail rather than ReportError.
            ReportApplicationError(applicationName, version, clientInfo, errorTitle, errorDetails, string.Empty, String.Empty);
        }

        /// <summary>
        /// Public - Static Method - Attachment = Screenshot
        /// </summary>
        public static void ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails, System.Drawing.Bitmap Screenshot, string emailAddress)
        {
            byte[] ScreenshotBuffer = null;
            // A null screenshot leaves the buffer null, yet the name Screenshot.jpg is still sent.
            // GetBitmapByteArray disposes the bitmap, so the caller must not use it after this
            // call.
            if (Screenshot != null)
                ScreenshotBuffer = CustomerServiceClient.GetBitmapByteArray(Screenshot);
            // A null proxy keeps the service object's default, and the address selects
            // ReportErrorToEmail.
            ReportApplicationError(applicationName, version, clientInfo, errorTitle, errorDetails, "Screenshot.jpg", ScreenshotBuffer, null, emailAddress);
        }

        /// <summary>
        /// Public - Static Method - Attachment = Screenshot
        /// </summary>
        public static void ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails, System.Drawing.Bitmap Screenshot)
        {
            byte[] ScreenshotBuffer=null;
            if (Screenshot != null)
                ScreenshotBuffer = CustomerServiceClient.GetBitmapByteArray(Screenshot);
            // Without an address this lands in the eight-argument sender, which calls ReportError.
            ReportApplicationError(applicationName, version, clientInfo, errorTitle, errorDetails, "Screenshot.jpg", ScreenshotBuffer, null);
        }

        /// <summary>
        /// Public - Static Method - Attachment = Filename
        /// </summary>
        public static void ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails, string AttachmentFile, string emailAddress)
        {
            byte[] ScreenshotBuffer = null;
            // An empty path or a missing file gives null bytes and no error. A read failure from
            // ReadAllBytes escapes unwrapped, because it happens before the sender's try block.
            if (!String.IsNullOrEmpty(AttachmentFile) && File.Exists(AttachmentFile))
                ScreenshotBuffer = File.ReadAllBytes(AttachmentFile);
            // Only the file name travels, so C:\logs\app.log becomes app.log, and a null path
            // yields a null name.
            ReportApplicationError(applicationName, version, clientInfo, errorTitle, errorDetails, Path.GetFileName(AttachmentFile), ScreenshotBuffer, null, emailAddress);
        }

        /// <summary>
        /// Public - Static Method - Attachment = Screenshot
        /// </summary>
        public static void ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails, System.Drawing.Bitmap Screenshot, System.Net.WebProxy webProxy)
        {
            byte[] ScreenshotBuffer=null;
            if (Screenshot != null)
                ScreenshotBuffer = CustomerServiceClient.GetBitmapByteArray(Screenshot);
            // The given proxy, when not null, replaces the service object's default before the
            // call.
            ReportApplicationError(applicationName, version, clientInfo, errorTitle, errorDetails, "Screenshot.jpg", ScreenshotBuffer, webProxy);
        }

        /// <summary>
        /// Public - Static Method - Attachment = Screenshot
        /// </summary>
        public static void ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails, System.Drawing.Bitmap Screenshot, System.Net.WebProxy webProxy, string emailAddress)
        {
            byte[] ScreenshotBuffer = null;
            if (Screenshot != null)
                ScreenshotBuffer = CustomerServiceClient.GetBitmapByteArray(Screenshot);
            ReportApplicationError(applicationName, version, clientInfo, errorTitle, errorDetails, "Screenshot.jpg", ScreenshotBuffer, webProxy, emailAddress);
        }

        /// <summary>
        /// Public - Static Method - Attachment = Filename
        /// </summary>
        public static void ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails, string AttachmentFile, System.Net.WebProxy webProxy, string emailAddress)
        {
            byte[] ScreenshotBuffer = null;
            if (!String.IsNullOrEmpty(AttachmentFile) && File.Exists(AttachmentFile))
                ScreenshotBuffer = File.ReadAllBytes(AttachmentFile);
            ReportApplicationError(applicationName, version, clientInfo, errorTitle, errorDetails, Path.GetFileName(AttachmentFile), ScreenshotBuffer, webProxy, emailAddress);
        }

        /// <summary>
        /// Public - Static Method - Attachment = Filename
        /// </summary>
        public static void ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails, string AttachmentFile, System.Net.WebProxy webProxy)
        {
            byte[] ScreenshotBuffer = null;
            if (!String.IsNullOrEmpty(AttachmentFile) && File.Exists(AttachmentFile))
                ScreenshotBuffer = File.ReadAllBytes(AttachmentFile);
            ReportApplicationError(applicationName, version, clientInfo, errorTitle, errorDetails, Path.GetFileName(AttachmentFile), ScreenshotBuffer, webProxy);
        }

        /// <summary>
        /// Public - Static - Attachment = specific
        /// </summary>
        public static void ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails, string attachmentName, byte[] Attachment, System.Net.WebProxy webProxy)
        {
            // The security protocol setting is process-wide. It is captured before the try and
            // written back in finally, whether the call succeeds or throws.
            SecurityProtocolType origProtocol = ServicePointManager.SecurityProtocol;
            try
            {
                // A new proxy is built per call. Its constructor loads the settings URL, which is
                // overwritten below, so no proxy state carries over between reports.
                NordatorCustService.CustomerService ws = new NordatorCustService.CustomerService();

                if (webProxy != null)
                    ws.Proxy = webProxy;

                // Designed to address "Could not create SSL/TLS secure channel" errors
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                ws.Url = CustomerServiceClient.ServiceUrl;

                //Remove invalid characters from the title, gives problem when sending the alert mail
                string TitleWithoutInvalidChars = new String(errorTitle.Where(c => !Char.IsControl(c) || c == '\n' || c == '\r').ToArray());
                
                //Remove invalid characters from the details, gives problem sometimes....
                string DetailsWithoutInvalidChars = new String(errorDetails.Where(c => !Char.IsControl(c) || c == '\n' || c == '\r').ToArray());
                
                //Send error report to server...
                ws.ReportError(
                       applicationName + " - " + Dns.GetHostName()
                       , version
                       , clientInfo
                       , Dns.GetHostName()
                       , Environment.UserName
                       , DateTime.Now
                       , TitleWithoutInvalidChars
                       , DetailsWithoutInvalidChars
                       , attachmentName
                       , Attachment
                       );
            }
            catch (Exception ex)
            {
                // Every failure inside the try, from proxy setup to a SOAP fault or network error,
                // is rethrown as an ApplicationException. It carries a fixed message prefix, the
                // original message after a line break, and the original exception as its inner
                // exception.
                throw new ApplicationException("Ocorreu um erro a comunicar com o CustomerService da NordaTor:\r\n" + ex.Message, ex);
            }
            finally
            {
                // Restore Orig Protocol
                ServicePointManager.SecurityProtocol = origProtocol;
            }
        }


        /// <summary>
        /// Public - Static - Attachment = specific
        /// </summary>
        public static void ReportApplicationError(string applicationName, string version, string clientInfo, string errorTitle, string errorDetails, string attachmentName, byte[] Attachment, System.Net.WebProxy webProxy, String emailAddress)
        {
            // This mirrors the sender above step for step. The only difference is the extra
            // address passed to ReportErrorToEmail, so any change to text cleaning or protocol
            // handling must be made in both.
            SecurityProtocolType origProtocol = ServicePointManager.SecurityProtocol;
            try
            {
                NordatorCustService.CustomerService ws = new NordatorCustService.CustomerService();

                if (webProxy != null)
                    ws.Proxy = webProxy;

                // Designed to address "Could not create SSL/TLS secure channel" errors
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; 

                ws.Url = CustomerServiceClient.ServiceUrl;

                //Remove invalid characters from the title, gives problem when sending the alert mail
                string TitleWithoutInvalidChars = new String(errorTitle.Where(c => !Char.IsControl(c) || c == '\n' || c == '\r').ToArray());

                //Remove invalid characters from the details, gives problem sometimes....
                string DetailsWithoutInvalidChars = new String(errorDetails.Where(c => !Char.IsControl(c) || c == '\n' || c == '\r').ToArray());

                //Send error report to server...
                ws.ReportErrorToEmail(
                       applicationName + " - " + Dns.GetHostName()
                       , version
                       , clientInfo
                       , Dns.GetHostName()
                       , Environment.UserName
                       , DateTime.Now
                       , TitleWithoutInvalidChars
                       , DetailsWithoutInvalidChars
                       , attachmentName
                       , Attachment
                       , emailAddress
                       );
            }
            catch (Exception ex)
            {
                // This uses the same wrapping as the plain sender, so callers handle one exception
                // type for both operations.
                throw new ApplicationException("Ocorreu um erro a comunicar com o CustomerService da NordaTor:\r\n" + ex.Message, ex);
            }
            finally
            {
                // Restore Orig Protocol
                ServicePointManager.SecurityProtocol = origProtocol;
            }
        }

        /// <summary>
        /// Private - Static - Turn Bitmap to Byte array for transmission
        /// </summary>
        private static byte[] GetBitmapByteArray( Bitmap bmp )
        {
            // Encodes the bitmap as JPEG in memory. Any failure returns null instead of throwing,
            // so the report is still sent with a name but no attachment bytes.
            try
            {
                MemoryStream converter = new MemoryStream();
                bmp.Save(converter, System.Drawing.Imaging.ImageFormat.Jpeg);
                byte[] buffer = converter.ToArray();
                // On success the bitmap passed in is disposed here, so it belongs to this method
                // once passed. If the save fails, it is left undisposed.
                bmp.Dispose();
                converter.Close();
                return buffer;
            }
            catch
            {
                return null;
            }
        }
    }
}
