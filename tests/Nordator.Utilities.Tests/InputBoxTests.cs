/*
 * Drives the modal InputBox from a WinForms timer so that InputBox.Show returns without user
 * input. Answer waits for the first modal form, types text into its FlatTextBox and clicks the
 * button with the chosen result. The test checks that the typed text comes back on OK, that null
 * comes back on Cancel even with a preset value, and that integer validation keeps only digits.
 */
using System.Linq;
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class InputBoxTests
    {
        // Types text into the first InputBox that opens and closes it with the button of the given result.
        static Timer Answer(string text, DialogResult button)
        {
            // The timer ticks on the UI thread while the modal loop inside InputBox.Show is
            // running, which is how it reaches the dialog.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null)
                    return;
                // The timer is stopped first, so the handler answers only one dialog.
                timer.Stop();
                dialog.Controls.OfType<Panel>().Single().Controls.OfType<FlatTextBox>().Single().Text = text;
                dialog.Controls.OfType<Button>().Single(b => b.DialogResult == button).PerformClick();
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void U47_ReturnsTypedTextOnOkNullOnCancelAndValidates()
        {
            using (var form = new Form())
            {
                form.Show();
                using (Answer("Ana Silva", DialogResult.OK))
                    Assert.Equal("Ana Silva", InputBox.Show("Name?", "U47", messageBoxIcon: MessageBoxIcon.Question));
                using (Answer("Ana Silva", DialogResult.Cancel))
                    Assert.Null(InputBox.Show("Name?", "U47", "old"));
                using (Answer("12a-3", DialogResult.OK))
                    Assert.Equal("123", InputBox.Show("Age?", "U47", validationType: eValidationType.Integer));
                form.Close();
            }
        }
    }
}
