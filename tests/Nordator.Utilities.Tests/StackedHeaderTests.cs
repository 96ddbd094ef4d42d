/*
 * Measures a two-level stacked header and a single leaf over a shown DataGridView, then draws them
 * onto a bitmap. The checks cover the computed bounds and the border, background and text pixels.
 * Measure must run before AcceptRenderer because drawing uses the bounds it sets.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Nordator.Utilities.UI.GridView;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class StackedHeaderTests
    {
        [Fact]
        public void U72_HeadersMeasuredAndDrawnOverTheirColumns()
        {
            using (var form = new Form { Width = 400, Height = 200 })
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, RowHeadersWidth = 40, GridColor = Color.Black };
                grid.ColumnHeadersDefaultCellStyle.BackColor = Color.White;
                grid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Red;
                grid.Columns.Add("a", "a");
                grid.Columns.Add("b", "b");
                grid.Columns.Add("c", "c");
                grid.Columns[0].Width = 80;
                grid.Columns[1].Width = 60;
                grid.Columns[2].Width = 70;
                form.Controls.Add(grid);
                form.Show();

                // "Period" spans columns 0 and 1; column 2 has an unnamed leaf.
                var period = new StackedHeader { Name = "Period" };
                period.Children.Add(new StackedHeader { Name = "From", ColumnId = 0 });
                period.Children.Add(new StackedHeader { Name = "To", ColumnId = 1 });
                var total = new StackedHeader { ColumnId = 2 };
                // Measure starts each header at the given level top 0 with a level height of 20,
                // so the children of "Period" land on the second band at Y 20.
                period.Measure(grid, 0, 20);
                total.Measure(grid, 0, 20);

                using (var bmp = new Bitmap(400, 40))
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Blue);
                    var decorator = new StackedHeaderDecorator(grid);
                    period.AcceptRenderer(decorator, g);
                    total.AcceptRenderer(decorator, g, true);

                    // X starts after the 40-pixel row headers, and "Period" spans 80 + 60 = 140.
                    // "To" starts at 40 + 80 = 120, and the leaf over column 2 starts at 40 + 140
                    // = 180.
                    Assert.Equal(new[] { 40, 0, 140, 20 }, new[] { period.X, period.Y, period.Width, period.Height });
                    Assert.Equal(new[] { 120, 20, 60, 20 }, new[] { period.Children[1].X, period.Children[1].Y, period.Children[1].Width, period.Children[1].Height });
                    Assert.Equal(180, total.X);

                    // Borders in the grid colour at each cell's edges, background inside, text only
                    // in the named cells.
                    Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(39, 10).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(40, 10).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(179, 10).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(119, 30).ToArgb());
                    Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(42, 2).ToArgb());
                    // Red text appears in both named headers, but none over the unnamed leaf.
                    Assert.True(RedPixels(bmp, new Rectangle(40, 0, 140, 20)) > 0);
                    Assert.True(RedPixels(bmp, new Rectangle(120, 20, 60, 20)) > 0);
                    Assert.Equal(0, RedPixels(bmp, new Rectangle(180, 0, 70, 20)));
                    Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(249, 10).ToArgb());
                }
                form.Close();
            }
        }

        /// <summary>
        /// Counts strongly red pixels in the rectangle, so anti-aliased glyph edges drawn in the
        /// red header ForeColor still count while black, white and blue pixels do not.
        /// </summary>
        private static int RedPixels(Bitmap bmp, Rectangle r)
        {
            int n = 0;
            for (int x = r.Left; x < r.Right; x++)
                for (int y = r.Top; y < r.Bottom; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    if (c.R > 150 && c.G < 100 && c.B < 100) n++;
                }
            return n;
        }
    }
}
