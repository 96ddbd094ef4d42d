using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Nordator.Utilities
{
    /// <summary>
    /// Helper class for sending e-mails programatically using native .NET NET.Mail methods.
    /// </summary>
    public class EmailUtil
    {
        private const string regExp = @"^([a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?\.)+[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?;)*[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?\.)+[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?$";
        private System.Collections.ObjectModel.Collection<Attachment> colAttachments;
        /// <summary>
        /// Gets or sets the SMTP server that is used to send e-mail.
        /// </summary>
        public string SmtpServer { get; set; }
        /// <summary>
        /// Gets or sets the port that is used by the System.Net.Mail.SmtpClient for sending e-mail.
        /// </summary>
        public int SmtpPort { get; set; }
        /// <summary>
        /// Gets or sets the username for server to use when sending e-mail messages with the System.Net.Mail.SmtpClient class.
        /// </summary>
        public string SmtpUsername { get; set; }
        /// <summary>
        /// Gets or sets the password for server to use when sending e-mail messages with the System.Net.Mail.SmtpClient class.
        /// </summary>
        public string SmtpPassword { get; set; }
        /// <summary>
        /// Gets or sets the domain to use when sending e-mail messages with the System.Net.Mail.SmtpClient class.
        /// </summary>
        public string SmtpDomain { get; set; }
        /// <summary>
        /// Gets or sets the address that is used to send the email (FROM field).
        /// </summary>
        public string FromAddress { get; set; }
        /// <summary>
        /// Indicates if the email will use SSL connection.
        /// </summary>
        public bool StartTLS { get; set; }
        /// <summary>
        /// E-Mail address list (separated by comma) that is used to send the email (TO field).
        /// </summary>
        public string To { get; set; }
        /// <summary>
        /// E-Mail address list (separated by comma) that is used to send copy of the email (CC field).
        /// </summary>
        public string Cc { get; set; }
        /// <summary>
        /// E-Mail address list (separated by comma) that is used to send copy (blinded) of the email (BCC field).
        /// </summary>
        public string Bcc { get; set; }
        /// <summary>
        /// E-mail address used in the Reply-To field.
        /// </summary>
        public string ReplyTo { get; set; }
        /// <summary>
        /// Gets or sets a value that specifies the subject line for this email message.
        /// </summary>
        public string Subject { get; set; }
        /// <summary>
        /// Gets or sets a value that specifies the content for this email message.
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Gets or sets a value that specifies whether the mail message body is in System.Net.Mail.MailMessage body.
        /// </summary>
        public bool IsBodyHtml { get; set; }

        /// <summary>
        /// Sends an alternative view of the email message.
        /// </summary>
        public AlternateView AlternateView { get; set; }

        /// <summary>
        /// Initializes a new instance of the EmailUtil class.
        /// </summary>
        public EmailUtil()
        {
        }
        /// <summary>
        /// Initializes a new instance of the EmailUtil class.
        /// </summary>
        /// <param name="fromAddress"></param>
        /// <param name="smtpServer"></param>
        /// <param name="smtpUsername"></param>
        /// <param name="smtpPassword"></param>
        /// <param name="smtpDomain"></param>
        public EmailUtil(string fromAddress, 
            string smtpServer, string smtpUsername, string smtpPassword, string smtpDomain)
        {
            this.FromAddress = fromAddress;
            this.SmtpServer = smtpServer;
            this.SmtpUsername = smtpUsername;
            this.SmtpPassword = smtpPassword;
            this.SmtpDomain = smtpDomain;
        }

        /// <summary>
        /// Sends a specified email message to an SMTP server for delivery. The message sender, recipients, subject, and message body are specified using MailMailMessage object.
        /// <para>* At least one email address must be specified on the 'To:' field.</para>
        /// <para>* This method does not catch any exceptions thrown by class System.Net.WebException or by class System.Net.Mail.SmtpException..</para>
        /// </summary>
        /// <param name="avw">Send an alternative view of an e-mail message.</param>
        public void SendEMail(AlternateView avw = null)
        {
            if (string.IsNullOrEmpty(this.SmtpServer))
            {
                throw new ApplicationException("Undefined SMTP server.");
            }
            if (string.IsNullOrEmpty(this.FromAddress))
            {
                throw new ApplicationException("Undefined sender e-mail address.");
            }
            
            using (MailMessage message = new MailMessage())
            {
                message.From = new MailAddress(FromAddress);
                if (!string.IsNullOrEmpty(To))
                {
                    foreach (string recipientEmailAddress in To.Split(new char[] { ';', ',' }))
                    {
                        if (recipientEmailAddress.Trim().Length > 0)
                        {
                            message.To.Add(new MailAddress(recipientEmailAddress.Trim()));
                        }
                    }
                }
                if (!string.IsNullOrEmpty(Cc))
                {
                    foreach (string ccEmailAddress in Cc.Split(new char[] { ';', ',' }))
                    {
                        if (ccEmailAddress.Trim().Length > 0)
                        {
                            message.CC.Add(new MailAddress(ccEmailAddress.Trim()));
                        }
                    }
                }
                if (!string.IsNullOrEmpty(Bcc))
                {
                    foreach (string bccEmailAddress in Bcc.Split(new char[] { ';', ',' }))
                    {
                        if (bccEmailAddress.Trim().Length > 0)
                        {
                            message.Bcc.Add(new MailAddress(bccEmailAddress.Trim()));
                        }
                    }
                }
                message.Subject = Subject;
                message.Body = Body;
                message.IsBodyHtml = IsBodyHtml;
                if (IsBodyHtml)
                {
                    message.BodyEncoding = System.Text.Encoding.UTF8;
                }

                if (!string.IsNullOrEmpty(this.ReplyTo))
                {
                    message.ReplyToList.Add(new MailAddress(this.ReplyTo));
                }
                avw = avw ?? this.AlternateView;
                if (avw != null)
                {
                    message.AlternateViews.Add(avw);
                }
                if (colAttachments != null)
                {
                    foreach (Attachment att in colAttachments)
                    {
                        message.Attachments.Add(att);
                    }
                }
                SmtpClient smtpClient = new SmtpClient(this.SmtpServer);
                if (this.SmtpPort > 0)
                {
                    smtpClient.Port = this.SmtpPort;
                }

                if (this.StartTLS)
                {
                    smtpClient.EnableSsl = true;
                }
                if (!string.IsNullOrEmpty(this.SmtpUsername))
                {
                    smtpClient.UseDefaultCredentials = false;
                    NetworkCredential NetworkCred = new NetworkCredential(this.SmtpUsername, this.SmtpPassword);
                    if (!string.IsNullOrEmpty(this.SmtpDomain))
                    {
                        NetworkCred.Domain = this.SmtpDomain;
                    }
                    smtpClient.Credentials = NetworkCred;
                }
                smtpClient.Send(message);
                // Stored attachments and the AlternateView property are kept for the next send: they
                // are rewound and taken out of the message, so disposing it leaves them open.
                // ClearAttachments releases the attachments.
                foreach (Attachment att in message.Attachments)
                    if (att.ContentStream.CanSeek)
                        att.ContentStream.Position = 0;
                message.Attachments.Clear();
                if (avw != null && avw == this.AlternateView)
                {
                    if (avw.ContentStream.CanSeek)
                        avw.ContentStream.Position = 0;
                    message.AlternateViews.Clear();
                }
            }
        }

        #region Attachments

        /// <summary>
        /// Clear attachments
        /// </summary>
        public void ClearAttachments()
        {
            if (this.colAttachments != null)
            {
                this.colAttachments.ForEach(att => att.Dispose());
                this.colAttachments = null;
            }
        }
        /// <summary>
        /// Add attachments.
        /// </summary>
        public void AddAttachment(params string[] attachmentsFilenames)
        {
            if (colAttachments == null)
            {
                colAttachments = new System.Collections.ObjectModel.Collection<Attachment>();
            }
            foreach (string att in attachmentsFilenames)
            {
                colAttachments.Add(new Attachment(att));
            }
        }
        /// <summary>
        /// Add attachments.
        /// </summary>
        public void AddAttachment(params Attachment[] attachments)
        {
            if (colAttachments == null)
            {
                colAttachments = new System.Collections.ObjectModel.Collection<Attachment>();
            }
            foreach (Attachment att in attachments)
            {
                colAttachments.Add(att);
            }
        }
        /// <summary>
        /// Return a collection of attachments. Files are specifed by full path names.
        /// </summary>
        public static System.Collections.ObjectModel.Collection<Attachment> GetAttachments(string[] attachmentsFilenames)
        {
            System.Collections.ObjectModel.Collection<Attachment> colAtt = new System.Collections.ObjectModel.Collection<Attachment>();
            if (attachmentsFilenames != null)
            {
                foreach (string path in attachmentsFilenames)
                {
                    colAtt.Add(new Attachment(path));
                }
            }
            return colAtt;
        }
        /// <summary>
        /// Return a collection of attachments. Specify a collection of Streams.
        /// </summary>
        public static System.Collections.ObjectModel.Collection<Attachment> GetAttachments(
            Dictionary<string, Stream> attachmentsStreams)
        {
            System.Collections.ObjectModel.Collection<Attachment> colAtt = new System.Collections.ObjectModel.Collection<Attachment>();
            if (attachmentsStreams != null)
            {
                foreach (string path in attachmentsStreams.Keys)
                {
                    colAtt.Add(new Attachment(attachmentsStreams[path], path));
                }
            }
            return colAtt;
        }
        #endregion

        #region LoadBodyTemplate

        /// <summary>
        /// Verify if email address is valid.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <param name="useMailAddressValidation">if set to <c>true</c> [use mail address validation].</param>
        /// <returns></returns>
        public static bool IsValidEmail(string email, bool useMailAddressValidation = false)
        {
            if (useMailAddressValidation)
            {
                try
                {
                    new MailAddress(email);
                    return true;
                }
                catch
                {
                }
                return false;
            }
            else
            {
                Regex rx = new Regex(EmailUtil.regExp);
                return rx.IsMatch(email);
            }
        }

        /// <summary>
        /// Open clasic text file and load it into the Body property.
        /// </summary>
        public void LoadBodyFromFile(string templateFile)
        {
            using (StreamReader reader = new StreamReader(templateFile))
            {
                LoadBodyFromStream(reader.BaseStream);
            }
        }
        /// <summary>
        /// Load the Body property using an embedded in-memory resource (e.g. resx).
        /// </summary>
        public void LoadBodyFromStream(Assembly assembly, string templateName)
        {
            using (Stream strmTemplate = assembly.GetManifestResourceStream(templateName))
            {
                LoadBodyFromStream(strmTemplate);
            }
        }
        /// <summary>
        /// Load email body from Stream.
        /// </summary>
        public void LoadBodyFromStream(Stream strmTemplate)
        {
            if (strmTemplate == null)
            {
                throw new ApplicationException("Undefined HTML e-mail template.");
            }
            using (StreamReader sr = new StreamReader(strmTemplate))
            {
                this.Body = sr.ReadToEnd();
                sr.Close();
            }
            this.IsBodyHtml = (this.Body.IndexOf("<html", StringComparison.InvariantCultureIgnoreCase) > -1);
        }
        #endregion
    }

}
