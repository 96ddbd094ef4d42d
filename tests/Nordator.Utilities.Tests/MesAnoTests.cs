/*
 * Sets MesAno's Text as six digits, year then month, and checks that Year and Month follow and
 * that ValueChanged fires at least twice. It then checks that empty text resets the month to 0 and
 * reads back as six zeros.
 */
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class MesAnoTests
    {
        [Fact]
        public void U76_TextSetsMonthAndYear()
        {
            using (var form = new Form())
            {
                var mesAno = new MesAno();
                form.Controls.Add(mesAno);
                form.Show();
                int changes = 0;
                mesAno.ValueChanged += (s, e) => changes++;

                mesAno.Text = "202504";
                Assert.Equal(2025, mesAno.Year);
                Assert.Equal(4, mesAno.Month);
                Assert.Equal("202504", mesAno.Text);
                // Year and month change separately, so at least two events are expected.
                Assert.True(changes >= 2);

                mesAno.Text = "";
                Assert.Equal(0, mesAno.Month);
                Assert.Equal("000000", mesAno.Text);
                form.Close();
            }
        }
    }
}
