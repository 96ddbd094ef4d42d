using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class EmailAccountProfileSlipTests
    {
        // Issue 6 item 5: an empty or bad port part gives the default port the format message names.
        [Fact]
        public void U32_EmptyOrBadPortGivesTheDefault()
        {
            Assert.Equal(25, new EmailAccountProfile(EmailAccountProfile.MailProfileType.Smtp, "mail.local;;False;u;p").Port);
            Assert.Equal(110, new EmailAccountProfile(EmailAccountProfile.MailProfileType.Pop3, "mail.local;abc;True;;").Port);
            Assert.Equal(587, new EmailAccountProfile(EmailAccountProfile.MailProfileType.Smtp, "mail.local;587;True;;").Port);
        }
    }
}
