/*
 * Shows a FlatComboBox on a form and checks two things. With AutoFit, the drop-down width grows to
 * fit the widest item. The control also paints a flat one-pixel border instead of a 3D frame,
 * which is read back from screen pixels.
 */
using System.Drawing;
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class FlatComboBoxTests
    {
        [Fact]
        public void U63_AutoFitWidensTheListAndTheFrameIsFlat()
        {
            using (var form = new Form { Width = 300, Height = 200 })
            {
                var combo = new FlatComboBox { Width = 60, MaxDropDownItems = 2, DropDownStyle = ComboBoxStyle.DropDownList, AutoFit = true };
                combo.Items.AddRange(new object[] { "a", "a much longer item text", "b" });
                form.Controls.Add(combo);
                form.Show();
                // Pumping messages lets the form and combo finish creating and painting before
                // anything is measured.
                Application.DoEvents();

                // Widest text plus 25, plus the scroll bar as three items exceed MaxDropDownItems.
                int text;
                // The text is measured with the combo's own font and graphics and truncated to
                // int, matching how the expected width is built.
                using (Graphics g = combo.CreateGraphics())
                    text = (int)g.MeasureString("a much longer item text", combo.Font).Width;
                combo.DroppedDown = true;
                Application.DoEvents();
                Assert.Equal(text + 25 + SystemInformation.VerticalScrollBarWidth, combo.DropDownWidth);
                combo.DroppedDown = false;

                // One pixel of border, then the background where a 3D frame would have its shadow.
                combo.Refresh();
                // The bitmap is filled from the screen, so the combo must be visible and uncovered
                // at this point.
                using (var bmp = new Bitmap(combo.Width, combo.Height))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                        g.CopyFromScreen(combo.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                    int mid = combo.Height / 2;
                    // At mid-height, column 0 is the border and column 1 is already the
                    // background.
                    Assert.Equal(SystemColors.ActiveBorder.ToArgb(), bmp.GetPixel(0, mid).ToArgb());
                    Assert.Equal(combo.BackColor.ToArgb(), bmp.GetPixel(1, mid).ToArgb());
                    // Near the top edge, at x = 10 and y = 1, the pixel is background where a 3D
                    // frame would draw its shadow.
                    Assert.Equal(combo.BackColor.ToArgb(), bmp.GetPixel(10, 1).ToArgb());
                }
                form.Close();
            }
        }
    }
}
