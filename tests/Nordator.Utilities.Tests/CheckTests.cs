/*
 * Checks drawn controls by rendering them to a bitmap and reading pixels. CheckedListBoxEx items
 * that are disabled must refuse to be checked and must draw in grey. The box of FlatCheckBox and
 * FlatRadioButton must grow to the control height when ResizeBox is on.
 */
using System.Drawing;
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class CheckTests
    {
        static Bitmap Draw(Control c)
        {
            // Renders through DrawToBitmap, so no screen capture is needed; the caller disposes
            // the bitmap.
            var bmp = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
            return bmp;
        }

        // Darkest brightness of the item texts in the given rows.
        static float Darkest(Bitmap bmp, int top, int bottom)
        {
            // Brightness runs from 0 (black) to 1 (white), so starting at 1 and keeping the
            // minimum finds the darkest pixel; columns from 20 on leave out the check box at the
            // left.
            float min = 1;
            for (int y = top; y < bottom; y++)
                for (int x = 20; x < bmp.Width; x++)
                    min = System.Math.Min(min, bmp.GetPixel(x, y).GetBrightness());
            return min;
        }

        [Fact]
        public void U57_DisabledItemsCannotBeCheckedAndDrawGrey()
        {
            using (var form = new Form())
            {
                var list = new CheckedListBoxEx { Size = new Size(150, 100) };
                list.Items.Add("Um");
                // This item is created with false and is never enabled by the test, yet checking
                // index 1 fails below, so the false starts it disabled; plain strings start
                // enabled.
                list.Items.Add(new CheckedListBoxExItem(2, "Dois", false));
                list.Items.Add("Três");
                form.Controls.Add(list);
                form.Show();
                list.SetItemEnable(2, false);

                list.SetItemChecked(0, true);
                list.SetItemChecked(1, true);
                list.SetItemChecked(2, true);
                // Only index 0 stays checked, because checking the disabled items 1 and 2 is
                // ignored.
                Assert.Equal(new[] { 0 }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<int>(list.CheckedIndices)));
                Assert.False(list.GetItemEnabled(2));
                // Items can be re-enabled by their text as well as by index.
                list.SetItemEnable("Três", true);
                list.SetItemChecked(2, true);
                Assert.True(list.GetItemChecked(2));

                // Rows 0 and 1 are now disabled and should draw light (brightness above 0.3); row
                // 2 is enabled with dark text (below 0.2). Each row is ItemHeight pixels tall.
                list.SetItemEnable(0, false);
                using (Bitmap bmp = Draw(list))
                {
                    int h = list.ItemHeight;
                    Assert.True(Darkest(bmp, 0, h) > 0.3f);
                    Assert.True(Darkest(bmp, h, 2 * h) > 0.3f);
                    Assert.True(Darkest(bmp, 2 * h, 3 * h) < 0.2f);
                }
                form.Close();
            }
        }

        // Rows that the box paints at the left edge of the control.
        static int BoxHeight(Control c)
        {
            using (Bitmap bmp = Draw(c))
            {
                // The top-right pixel is taken as background; a row counts when any of its 14
                // leftmost pixels differs, so the count is the height of the box drawn there.
                Color back = bmp.GetPixel(bmp.Width - 1, 0);
                int rows = 0;
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < 14; x++)
                        if (bmp.GetPixel(x, y) != back)
                        {
                            rows++;
                            break;
                        }
                return rows;
            }
        }

        [Fact]
        public void U62_FlatCheckBoxAndRadioButtonBoxFollowTheHeight()
        {
            using (var form = new Form())
            {
                var check = new FlatCheckBox { AutoSize = false, Size = new Size(120, 40), Text = "Sim", Checked = true };
                var radio = new FlatRadioButton { AutoSize = false, Top = 50, Size = new Size(120, 40), Text = "Não", Checked = true };
                form.Controls.Add(check);
                form.Controls.Add(radio);
                form.Show();
                // Measured before ResizeBox, the boxes keep their normal small size inside a 40
                // pixel tall control.
                int small = BoxHeight(check);
                int smallRadio = BoxHeight(radio);

                check.ResizeBox = true;
                radio.ResizeBox = true;
                Assert.True(small < 20);
                Assert.True(smallRadio < 20);
                // With ResizeBox on, the check box should nearly fill the 40 pixels; the radio
                // circle is allowed down to 30.
                Assert.InRange(BoxHeight(check), 36, 40);
                Assert.InRange(BoxHeight(radio), 30, 40);
                form.Close();
            }
        }
    }
}
