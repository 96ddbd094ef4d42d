/*
 * Runs the Credits control through one scroll cycle on a shown form. Each time the inner
 * WebBrowser moves, its Top is recorded, and the positions are then compared with a climb in
 * JumpSize steps followed by a restart lower down.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class CreditsTests
    {
        [Fact]
        public void U58_CreditsScrollUpAndStartAgainFromTheBottom()
        {
            string file = Path.Combine(Path.GetTempPath(), "u58-credits.html");
            File.WriteAllText(file, "<html><body><p>Nordator</p></body></html>");
            using (var form = new Form())
            {
                // With ContentHeight 150 and JumpSize 50, the page goes from 0 to -50, -100 and
                // -150, which is minus the content height. The next step puts it back at 120, and
                // it then climbs to 70.
                var credits = new Credits { HtmlFile = file, ContentHeight = 150, JumpSize = 50, JumpSpeed = 10 };
                form.Controls.Add(credits);
                form.Show();
                WebBrowser page = credits.Controls.OfType<WebBrowser>().Single();
                Assert.Equal(0, page.Top);

                var tops = new System.Collections.Generic.List<int>();
                page.LocationChanged += (s, e) => tops.Add(page.Top);
                credits.Running = true;
                // Messages are pumped until five positions arrive or ten seconds pass, so a
                // stalled control fails the assertion instead of hanging the test.
                DateTime end = DateTime.Now.AddSeconds(10);
                while (tops.Count < 5 && DateTime.Now < end) Application.DoEvents();
                credits.Running = false;
                Assert.Equal(new[] { -50, -100, -150, 120, 70 }, tops.Take(5));
                form.Close();
            }
            File.Delete(file);
        }
    }
}
