namespace Nordator.CustomerService.Client.NordatorCustService {
    using System.Web.Services;
    using System.CodeDom.Compiler;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ReportErrorCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ReportErrorToEmailCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
