/*
 * Tests the flat text controls: FlatLongTime's hour and minute fields, FlatTextBox's input
 * filtering, placeholder and search condition, and FlatTextBoxSuggest's completion. Small
 * subclasses and a reflection helper reach the protected OnKeyPress and OnKeyDown, so keystrokes
 * are simulated without a keyboard. CountPixels reads the control back from the screen to tell
 * whether the placeholder was drawn.
 */
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Nordator.Utilities;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class FlatTextControlTests
    {
        private class KeyTextBox : FlatTextBox
        {
            /// <summary>
            /// Returns e.Handled, so true means the filter rejected the character.
            /// </summary>
            public bool Press(char c)
            {
                var e = new KeyPressEventArgs(c);
                OnKeyPress(e);
                return e.Handled;
            }
        }

        private class KeySuggest : FlatTextBoxSuggest
        {
            public void Key(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
        }

        private static void KeyDown(Control c, Keys k)
        {
            // OnKeyDown is protected on Control. Reflection calls it on the inner minutes TextBox,
            // which the test cannot subclass.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new KeyEventArgs(k) });
        }

        private static int CountPixels(Control c, Color color)
        {
            // The client area is converted to screen coordinates because the pixels are copied
            // from the screen, which needs the control shown on top.
            Rectangle r = c.RectangleToScreen(c.ClientRectangle);
            int n = 0;
            using (var bmp = new Bitmap(r.Width, r.Height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(r.Location, Point.Empty, r.Size);
                // Only exact ARGB matches are counted, so antialiased shades of the colour do not
                // add to n.
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        if (bmp.GetPixel(x, y).ToArgb() == color.ToArgb()) n++;
            }
            return n;
        }

        [Fact]
        public void U65_HoursAndMinutesClampWrapAndFormat()
        {
            using (var f = new Form())
            {
                var t = new FlatLongTime();
                int changes = 0;
                t.ValueChanged += (s, e) => changes++;
                f.Controls.Add(t);
                f.Show();
                var minutes = (TextBox)t.Controls["txtMinutes"];

                // 135 minutes splits into 2 hours and 15 minutes.
                t.TimeInMinutes = 135;
                Assert.Equal(2, t.Hours);
                Assert.Equal(15, t.Minutes);
                Assert.Equal("02:15", t.Text);
                Assert.Equal(new System.TimeSpan(2, 15, 0), t.TimeOfDay);
                Assert.True(changes > 0);

                // Minutes 75 is capped at 59 and hours 30 at 23, which gives 23:59.
                t.Minutes = 75;
                t.Hours = 30;
                Assert.Equal("23:59", t.Text);
                // Up at 23:59 wraps to 00:00, and Down then wraps back to 23:59, which is 1439
                // minutes.
                KeyDown(minutes, Keys.Up);
                Assert.Equal("00:00", t.Text);
                KeyDown(minutes, Keys.Down);
                Assert.Equal(1439, t.TimeInMinutes);

                // Raising MaxHour lets hours go past 23; 150 is capped at 100, and the hours part
                // widens to three digits.
                t.MaxHour = 100;
                t.Hours = 150;
                Assert.Equal("100:59", t.Text);
                f.Close();
            }
        }

        [Fact]
        public void U66_ValidationTypesPlaceholderAndSearchCondition()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture makes '.' the decimal separator for the Numeric and Percent
            // cases below. The caller's culture is restored in the finally block.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                using (var f = new Form())
                {
                    var t = new KeyTextBox { Width = 120, BackColor = Color.White, Placeholder = "Search", PlaceholderTextColor = Color.Red };
                    f.Controls.Add(t);
                    f.Show();
                    Application.DoEvents();
                    t.Refresh();
                    // While the box is empty, the placeholder is drawn in its red colour.
                    Assert.True(CountPixels(t, Color.Red) > 0);

                    t.Text = "a1b2";
                    Assert.Equal("a1b2", t.Text);
                    t.Refresh();
                    // Once there is text, no red pixel remains.
                    Assert.Equal(0, CountPixels(t, Color.Red));
                    SearchConditionItem item = (SearchConditionItem)t.GetSearchCondition("Name")[0];
                    Assert.Equal(eSearchByOperator.Like, item.Operator);
                    // A text search uses Like with the value wrapped in %.
                    Assert.Equal("%a1b2%", item.Value);

                    t.ValidationType = eValidationType.Integer;
                    t.Text = "-1x2-3";
                    // Integer keeps the digits and a leading minus only: "-1x2-3" becomes "-123".
                    Assert.Equal("-123", t.Text);
                    // The letter is rejected and the digit accepted.
                    Assert.True(t.Press('a'));
                    Assert.False(t.Press('4'));
                    item = (SearchConditionItem)t.GetSearchCondition("Qty")[0];
                    Assert.Equal(eSearchFieldType.Number, item.Type);
                    Assert.Equal(eSearchByOperator.Equal, item.Operator);
                    Assert.Equal("-123", item.Value);

                    t.ValidationType = eValidationType.Numeric;
                    t.Text = "1,2.3";
                    // The comma is dropped and the dot kept, so "1,2.3" becomes "1.23".
                    Assert.Equal("1.23", t.Text);
                    // The comma is rejected because the current decimal separator is '.'.
                    Assert.True(t.Press(','));

                    t.ValidationType = eValidationType.Percent;
                    t.Text = "-1.2.3%4";
                    // Only the first dot is kept and the '%' ends the text, so "-1.2.3%4" becomes
                    // "-1.23%".
                    Assert.Equal("-1.23%", t.Text);
                    f.Close();
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void U67_SuggestsTextContainedAnywhereIgnoringAccents()
        {
            using (var f = new Form())
            {
                var t = new KeySuggest();
                f.Controls.Add(t);
                f.Show();
                // With contained text, an entry is suggested wherever the typed text occurs inside
                // it, not only at its start.
                t.AutoSuggestContainedText = true;
                t.AutoSuggestSource = new[] { "Évora", "Lisboa", "Porto" };
                t.Focus();

                // A letter key goes down before each Text assignment, as it would when the user
                // types.
                t.Key(Keys.A);
                t.Text = "bo";
                // Return accepts the match: "bo" occurs only in Lisboa.
                t.Key(Keys.Return);
                Assert.Equal("Lisboa", t.Text);

                t.Key(Keys.A);
                t.Text = "evora";
                // No Return is sent here, and the text already reads Évora; "evora" differs from
                // it only by the accent.
                Assert.Equal("Évora", t.Text);

                t.Key(Keys.A);
                t.Text = "or";
                t.Key(Keys.Return);
                // "or" occurs in both Évora and Porto, so Return leaves the text as typed, and
                // Down then takes Évora, the first suggestion.
                Assert.Equal("or", t.Text);
                t.Key(Keys.Down);
                Assert.Equal("Évora", t.Text);

                // With accents counted, "evo" matches nothing, so Return leaves the text as typed.
                t.AutoSuggestAccentInsensitive = false;
                t.Focus();
                t.Key(Keys.A);
                t.Text = "evo";
                t.Key(Keys.Return);
                Assert.Equal("evo", t.Text);
                f.Close();
            }
        }

        [Fact]
        public void U67_CompletedSuggestionRaisesTextChanged()
        {
            using (var f = new Form())
            {
                var t = new KeySuggest();
                f.Controls.Add(t);
                f.Show();
                t.AutoSuggestContainedText = true;
                t.AutoSuggestSource = new[] { "Lisboa", "Porto" };
                string changed = null;
                t.TextChanged += (s, e) => changed = t.Text;
                t.Focus();

                t.Key(Keys.A);
                t.Text = "bo";
                t.Key(Keys.Return);
                // The completed text reaches TextChanged, so handlers see "Lisboa", not only the
                // typed "bo".
                Assert.Equal("Lisboa", changed);
                f.Close();
            }
        }
    }
}
