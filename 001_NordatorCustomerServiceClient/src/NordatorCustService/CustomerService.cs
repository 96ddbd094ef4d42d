namespace Nordator.CustomerService.Client.NordatorCustService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="CustomerServiceSoap", Namespace="http://errorreports.example/")]
    public class CustomerService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback ReportErrorOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReportErrorToEmailOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public CustomerService() {
            this.Url = global::Nordator.CustomerService.Client.Properties.Settings.Default.CustomerServiceClient_NordatorCustService_CustomerService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public event ReportErrorCompletedEventHandler ReportErrorCompleted;
        
        public event ReportErrorToEmailCompletedEventHandler ReportErrorToEmailCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://errorreports.example/ReportError", RequestNamespace="http://errorreports.example/", ResponseNamespace="http://errorreports.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ReportError(string application, string version, string client, string machine, string username, System.DateTime date, string errorTitle, string errorDetails, string attachmentName, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] attachmentBytes) {
            this.Invoke("ReportError", new object[] {
                        application,
                        version,
                        client,
                        machine,
                        username,
                        date,
                        errorTitle,
                        errorDetails,
                        attachmentName,
                        attachmentBytes});
        }
        
        public void ReportErrorAsync(string application, string version, string client, string machine, string username, System.DateTime date, string errorTitle, string errorDetails, string attachmentName, byte[] attachmentBytes) {
            this.ReportErrorAsync(application, version, client, machine, username, date, errorTitle, errorDetails, attachmentName, attachmentBytes, null);
        }
        
        public void ReportErrorAsync(string application, string version, string client, string machine, string username, System.DateTime date, string errorTitle, string errorDetails, string attachmentName, byte[] attachmentBytes, object userState) {
            if ((this.ReportErrorOperationCompleted == null)) {
                this.ReportErrorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportErrorOperationCompleted);
            }
            this.InvokeAsync("ReportError", new object[] {
                        application,
                        version,
                        client,
                        machine,
                        username,
                        date,
                        errorTitle,
                        errorDetails,
                        attachmentName,
                        attachmentBytes}, this.ReportErrorOperationCompleted, userState);
        }
        
        private void OnReportErrorOperationCompleted(object arg) {
            if ((this.ReportErrorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReportErrorCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://errorreports.example/ReportErrorToEmail", RequestNamespace="http://errorreports.example/", ResponseNamespace="http://errorreports.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ReportErrorToEmail(string application, string version, string client, string machine, string username, System.DateTime date, string errorTitle, string errorDetails, string attachmentName, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] attachmentBytes, string emailAddress) {
            this.Invoke("ReportErrorToEmail", new object[] {
                        application,
                        version,
                        client,
                        machine,
                        username,
                        date,
                        errorTitle,
                        errorDetails,
                        attachmentName,
                        attachmentBytes,
                        emailAddress});
        }
        
        public void ReportErrorToEmailAsync(string application, string version, string client, string machine, string username, System.DateTime date, string errorTitle, string errorDetails, string attachmentName, byte[] attachmentBytes, string emailAddress) {
            this.ReportErrorToEmailAsync(application, version, client, machine, username, date, errorTitle, errorDetails, attachmentName, attachmentBytes, emailAddress, null);
        }
        
        public void ReportErrorToEmailAsync(string application, string version, string client, string machine, string username, System.DateTime date, string errorTitle, string errorDetails, string attachmentName, byte[] attachmentBytes, string emailAddress, object userState) {
            if ((this.ReportErrorToEmailOperationCompleted == null)) {
                this.ReportErrorToEmailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportErrorToEmailOperationCompleted);
            }
            this.InvokeAsync("ReportErrorToEmail", new object[] {
                        application,
                        version,
                        client,
                        machine,
                        username,
                        date,
                        errorTitle,
                        errorDetails,
                        attachmentName,
                        attachmentBytes,
                        emailAddress}, this.ReportErrorToEmailOperationCompleted, userState);
        }
        
        private void OnReportErrorToEmailOperationCompleted(object arg) {
            if ((this.ReportErrorToEmailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReportErrorToEmailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
