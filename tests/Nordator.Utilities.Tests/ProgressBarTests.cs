/*
 * Checks ColorProgressBar's value clamping, stepping, colour thresholds and drawn fill, reading
 * the fill width back from a bitmap render.
 */
using System.Drawing;
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class ProgressBarTests
    {
        // Right end of the fill drawn in the bar's colour along the middle row.
        static int FillEnd(ColorProgressBar bar)
        {
            // Renders the bar and scans row 5 for strongly blue pixels, returning the rightmost x.
            // It gives -1 when nothing blue is drawn.
            using (var bmp = new Bitmap(bar.Width, bar.Height))
            {
                bar.DrawToBitmap(bmp, new Rectangle(0, 0, bar.Width, bar.Height));
                int end = -1;
                for (int x = 0; x < bmp.Width; x++)
                {
                    Color c = bmp.GetPixel(x, 5);
                    if (c.B > 150 && c.R < 100 && c.G < 100) end = x;
                }
                return end;
            }
        }

        [Fact]
        public void U56_ValueStepsThresholdColoursAndFill()
        {
            using (var form = new Form())
            {
                var bar = new ColorProgressBar { FillStyle = ColorProgressBar.eFillStyles.Solid, Step = 15 };
                form.Controls.Add(bar);
                form.Show();
                // Thresholds pick the colour for the current value: 20 falls under 30 and is red,
                // 50 under 70 is blue, and 100, above every threshold, stays blue.
                bar.AddBarColor(30, Color.Red);
                bar.AddBarColor(70, Color.Blue);

                bar.Value = 20;
                Assert.Equal(Color.Red, bar.BarColor);
                // Values past Maximum are clamped to 100, and the fill then reaches nearly the
                // full width. At 50 it reaches about half.
                bar.Value = 150;
                Assert.Equal(100, bar.Value);
                Assert.Equal(Color.Blue, bar.BarColor);
                Assert.InRange(FillEnd(bar), 140, 149);
                bar.Value = 50;
                Assert.Equal(Color.Blue, bar.BarColor);
                Assert.InRange(FillEnd(bar), 65, 80);
                // PerformStep adds Step, 15, giving 65. Plus 10 minus 5 then gives 70. At 0 no
                // blue is drawn at all.
                bar.PerformStep();
                Assert.Equal(65, bar.Value);
                bar.Increment(10);
                bar.Decrement(5);
                Assert.Equal(70, bar.Value);
                bar.Value = 0;
                Assert.Equal(-1, FillEnd(bar));
                form.Close();
            }
        }

        // Issue 13 item 3: steps stop at the ends, as the Value setter does.
        [Fact]
        public void U56_StepsStopAtTheEnds()
        {
            using (var bar = new ColorProgressBar { Step = 10 })
            {
                bar.Value = 95;
                bar.PerformStep();
                Assert.Equal(100, bar.Value);
                bar.Value = 5;
                bar.PerformStepBack();
                Assert.Equal(0, bar.Value);
                bar.Value = 95;
                bar.Increment(20);
                Assert.Equal(100, bar.Value);
                bar.Value = 5;
                bar.Decrement(20);
                Assert.Equal(0, bar.Value);
            }
        }

        [Fact]
        public void U56_FillCountsFromMinimum()
        {
            using (var form = new Form())
            {
                // Fill is proportional to Value minus Minimum over the range: 100 within 50 to 150
                // is half, the same width as 50 within 0 to 100.
                var bar = new ColorProgressBar { FillStyle = ColorProgressBar.eFillStyles.Solid, BarColor = Color.Blue, Maximum = 150, Minimum = 50 };
                form.Controls.Add(bar);
                form.Show();
                bar.Value = 100;
                Assert.InRange(FillEnd(bar), 65, 80);
                form.Close();
            }
        }
    }
}
