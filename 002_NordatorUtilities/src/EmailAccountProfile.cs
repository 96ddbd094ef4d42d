/*
 * Holds the settings of one POP3 or SMTP account: server, port, SSL flag and credentials. Each
 * constructor sets Type first and then takes the standard port for that type. The second
 * constructor then overwrites these defaults from a semicolon-separated profile string through
 * ParseProfile, which can also be called later on an existing instance. Empty server, username or
 * password parts leave those fields as they were.
 */
using System;

namespace Nordator.Utilities
{
    /// <summary>
    /// Class to parse email account profiles from a string for POP3 or SMTP
    /// </summary>
    public class EmailAccountProfile
    {
        /// <summary>
        /// Define the two types of email servers
        /// </summary>
        public enum MailProfileType { Pop3 = 0, Smtp = 1 }

        /// <summary>
        /// Email server address
        /// </summary>
        public string ServerAddress = "localhost";
        
        public MailProfileType Type; // Type of email account
        public int Port; // Port number
        public bool UseSSL; // Use Secure Socket Layer communications
        public string Username; // Account login name
        public string Password; // Account password name
        
        /// <summary>
        /// Instantiate account, set default port
        /// </summary>
        /// <param name="type">Email account type</param>
        public EmailAccountProfile(MailProfileType type)
        {
            this.Type = type;
            // Type must be set before GetDefaultPort runs, because that method switches on it.
            this.Port = this.GetDefaultPort();
        }

        /// <summary>
        /// Instantiate profile and load the profile string
        /// </summary>
        /// <param name="type">Email account type</param>
        /// <param name="mailProfile">Account profile string (format: Server;port;useSSL;username;password)</param>
        public EmailAccountProfile(MailProfileType type, string mailProfile)
        {
            this.Type = type;
            this.Port = this.GetDefaultPort();
            this.ParseProfile(mailProfile);
        }

        /// <summary>
        /// Gets the default port corresponding the profile type using the standard ports for POP3 and SMTP
        /// </summary>        
        private int GetDefaultPort()
        {
            switch (this.Type)
            {
                case MailProfileType.Pop3: return 110; // Read mail port
                case MailProfileType.Smtp: return 25; // Send mail port
                // Reached only for values cast to MailProfileType outside Pop3 and Smtp, so a
                // constructor given such a type throws before Port is set.
                default: throw new ApplicationException("Unknown Email account profile type");
            }
        }

        /// <summary>
        /// Parses the profile value to obtain all mail profile properties
        /// </summary>
        /// <param name="profile">Account profile string (format: Server;port;useSSL;username;password)</param>
        public void ParseProfile(string profile)
        {
            // Exactly five parts are required, as in "host;587;True;u;p"; a semicolon inside any
            // value, such as a password, changes the count and makes parsing throw.
            string[] parts = profile.Split(new char[] { ';' });
            if (parts.Length != 5)
                throw new ApplicationException("Mail profile is not in a valid format: Server[default:localhost];port[default:" + this.GetDefaultPort() + "];useSSL[default:False];username;password");
            // Empty server, username or password parts keep the current values: localhost for the
            // server and null for the credentials on a new instance.
            if (!string.IsNullOrEmpty(parts[0])) this.ServerAddress = parts[0]; // Server address
            if (!int.TryParse(parts[1], out this.Port)) this.Port = this.GetDefaultPort(); // Port
            // bool.TryParse accepts True or False in any letter case and sets UseSSL to false for
            // anything else.
            bool.TryParse(parts[2], out this.UseSSL); // UseSSL
            if (!string.IsNullOrEmpty(parts[3])) this.Username = parts[3]; // Username
            if (!string.IsNullOrEmpty(parts[4])) this.Password = parts[4]; // Password
        }
    }
}
