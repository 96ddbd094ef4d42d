/*
 * Tests EmailAccountProfile parsing, address checks and body loading offline, then real sends to
 * an SMTP server on 127.0.0.1. That server's port and Maildir come from environment variables.
 * Each send gets a subject made unique with a GUID, and Received polls the Maildir for that
 * subject, so tests sharing the server never read each other's mail. Decoded turns base64 parts
 * back into text before the content checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class EmailTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder, removed
        /// with its contents in Dispose.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "nordator-mail-" + Guid.NewGuid().ToString("N"));

        public EmailTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void U32_ProfileParsingAddressChecksAndBodyTemplates()
        {
            // The profile string has five ';'-separated fields: server, port, SSL flag, user name
            // and password.
            var smtp = new EmailAccountProfile(EmailAccountProfile.MailProfileType.Smtp, "mail.example.org;587;true;user;secret");
            Assert.Equal("mail.example.org", smtp.ServerAddress);
            Assert.Equal(587, smtp.Port);
            Assert.True(smtp.UseSSL);
            Assert.Equal("user", smtp.Username);
            Assert.Equal("secret", smtp.Password);

            var pop = new EmailAccountProfile(EmailAccountProfile.MailProfileType.Pop3);
            Assert.Equal(110, pop.Port);
            // An empty server field falls back to localhost, "no" reads as false and an empty user
            // name gives null.
            pop.ParseProfile(";995;no;;");
            Assert.Equal("localhost", pop.ServerAddress);
            Assert.False(pop.UseSSL);
            Assert.Null(pop.Username);
            // Six fields, from a password that holds ';', are rejected.
            Assert.Throws<ApplicationException>(() => pop.ParseProfile("host;995;true;user;pa;ss"));

            Assert.True(EmailUtil.IsValidEmail("ana.silva@example.org"));
            // A ';'-separated list passes, while a partial address or an address inside other text
            // fails. With the second argument true, a display-name form also passes.
            Assert.True(EmailUtil.IsValidEmail("a@example.org;b@example.pt"));
            Assert.False(EmailUtil.IsValidEmail("ana.silva@"));
            Assert.False(EmailUtil.IsValidEmail("write to ana@example.org today"));
            Assert.True(EmailUtil.IsValidEmail("Ana <ana@example.org>", true));
            Assert.False(EmailUtil.IsValidEmail("not an address", true));

            string template = Path.Combine(dir, "body.htm");
            File.WriteAllText(template, "<HTML><body>Hello</body></HTML>");
            var mail = new EmailUtil();
            mail.LoadBodyFromFile(template);
            Assert.Equal("<HTML><body>Hello</body></HTML>", mail.Body);
            // A body starting with an HTML tag marks the mail as HTML, and a plain-text stream
            // clears the flag.
            Assert.True(mail.IsBodyHtml);
            mail.LoadBodyFromStream(new MemoryStream(Encoding.UTF8.GetBytes("plain text")));
            Assert.False(mail.IsBodyHtml);
            // A resource name the assembly does not hold raises ApplicationException.
            Assert.Throws<ApplicationException>(() => mail.LoadBodyFromStream(typeof(EmailTests).Assembly, "no.such.template"));
        }

        /// <summary>Port and Maildir of the SMTP server that test.sh starts on 127.0.0.1.</summary>
        private static int SmtpPort
        {
            get
            {
                string port = Environment.GetEnvironmentVariable("NORDATOR_SMTP_PORT");
                Assert.False(string.IsNullOrEmpty(port), "NORDATOR_SMTP_PORT is not set: run the tests through test.sh, which starts the SMTP server");
                return int.Parse(port);
            }
        }

        private static string Received(string subject)
        {
            string maildir = Path.Combine(Environment.GetEnvironmentVariable("NORDATOR_SMTP_MAILDIR"), "new");
            // Up to 50 checks, 100 ms apart, about five seconds, of the Maildir "new" folder where
            // delivered messages are stored as files.
            for (int i = 0; i < 50; i++)
            {
                if (Directory.Exists(maildir))
                {
                    foreach (string file in Directory.GetFiles(maildir))
                    {
                        string text = File.ReadAllText(file);
                        if (text.Contains("Subject: " + subject))
                            return text;
                    }
                }
                Thread.Sleep(100);
            }
            throw new Exception("No message with subject " + subject + " arrived");
        }

        private EmailUtil NewMail(string subject)
        {
            return new EmailUtil("sender@example.org", "127.0.0.1", null, null, null)
            {
                SmtpPort = SmtpPort,
                Subject = subject
            };
        }

        [Fact]
        public void U33_SendEMailDeliversRecipientsAttachmentAndHtmlBody()
        {
            string attachment = Path.Combine(dir, "report.txt");
            File.WriteAllText(attachment, "attached text");
            string subject = "U33 " + Guid.NewGuid().ToString("N");
            var mail = NewMail(subject);
            mail.To = "ana@example.org; rui@example.org";
            mail.Cc = "eva@example.org";
            mail.Bcc = "hidden@example.org";
            mail.Body = "<html><body><b>Relatorio</b></body></html>";
            mail.IsBodyHtml = true;
            mail.AddAttachment(attachment);

            // The view passed as an argument adds a plain-text alternative alongside the HTML
            // body.
            mail.SendEMail(AlternateView.CreateAlternateViewFromString("plain view", null, MediaTypeNames.Text.Plain));
            mail.ClearAttachments();

            string msg = Received(subject);
            Assert.Matches(@"(?m)^From: .*sender@example\.org", msg);
            Assert.Matches(@"(?m)^To: .*ana@example\.org.*rui@example\.org", msg);
            Assert.Matches(@"(?m)^Cc: .*eva@example\.org", msg);
            // Bcc never shows as a header. The blind copy is checked through the X-RcptTo line the
            // stored message carries.
            Assert.DoesNotMatch(@"(?m)^Bcc:", msg);
            Assert.Matches(@"(?m)^X-RcptTo: .*hidden@example\.org", msg);
            Assert.Matches(@"(?im)^content-disposition: attachment; filename=report\.txt", msg);
            Assert.Contains("attached text", Decoded(msg));
            Assert.Contains("<b>Relatorio</b>", Decoded(msg));
            Assert.Contains("plain view", Decoded(msg));
        }

        [Fact]
        public void U33_SendEMailNeedsServerAndSenderAndSendsTheAlternateViewProperty()
        {
            // A missing SMTP server, then a missing sender, each make SendEMail throw
            // ApplicationException.
            Assert.Throws<ApplicationException>(() => new EmailUtil { FromAddress = "a@example.org", To = "b@example.org" }.SendEMail());
            Assert.Throws<ApplicationException>(() => new EmailUtil { SmtpServer = "127.0.0.1", To = "b@example.org" }.SendEMail());

            string subject = "U33 view " + Guid.NewGuid().ToString("N");
            var mail = NewMail(subject);
            mail.To = "ana@example.org";
            mail.Body = "body";
            // SendEMail called with no argument sends this property's view.
            mail.AlternateView = AlternateView.CreateAlternateViewFromString("<p>view from the property</p>", null, MediaTypeNames.Text.Html);
            mail.SendEMail();

            Assert.Contains("view from the property", Decoded(Received(subject)));
        }

        [Fact]
        public void U33_SendEMailTwiceSendsTheStoredAttachmentAndViewBothTimes()
        {
            string attachment = Path.Combine(dir, "twice.txt");
            File.WriteAllText(attachment, "sent twice");
            string first = "U33 first " + Guid.NewGuid().ToString("N"), second = "U33 second " + Guid.NewGuid().ToString("N");
            var mail = NewMail(first);
            mail.To = "ana@example.org";
            mail.Body = "body";
            mail.AlternateView = AlternateView.CreateAlternateViewFromString("<p>stored view</p>", null, MediaTypeNames.Text.Html);
            mail.AddAttachment(attachment);
            mail.SendEMail();
            mail.Subject = second;
            // Both messages must carry the attachment and the stored view, so one send does not
            // use them up.
            mail.SendEMail();
            mail.ClearAttachments();

            foreach (string subject in new[] { first, second })
            {
                Assert.Contains("sent twice", Decoded(Received(subject)));
                Assert.Contains("stored view", Decoded(Received(subject)));
            }
        }

        /// <summary>The message text with each base64 body part decoded in place.</summary>
        private static string Decoded(string msg)
        {
            // Group 1 is a part's headers from a base64 transfer-encoding line up to the first
            // blank line. Singleline lets the lazy .*? cross header lines. Group 2 is the run of
            // base64 characters and line breaks that follows, which stops at the '-' of the next
            // MIME boundary. It is replaced by its UTF-8 decoding once its line breaks are
            // removed.
            return Regex.Replace(msg, @"(?i)(content-transfer-encoding: base64.*?\r?\n\r?\n)([A-Za-z0-9+/=\r\n]+)", m =>
                m.Groups[1].Value + Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[2].Value.Replace("\r", "").Replace("\n", ""))) + "\n",
                RegexOptions.Singleline);
        }
    }
}
