/*
 * Covers FontComboBox, ToolTipMultiCol and the ToolStrip hosts for a check box, a date picker and
 * a track bar. TestFontCombo records each measured index and the tallest item, and exposes
 * OnDrawItem so one item can be drawn into a bitmap; DrawBitmap and SamePixels compare that
 * drawing with reference renderings. The tooltip test reads the size the Popup event reports. The
 * tool strip test checks that each host forwards its value to the hosted control and raises events
 * with the expected sender.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Nordator.Utilities.UI.Toolstrip;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class FontComboToolTipToolStripTests
    {
        private class TestFontCombo : FontComboBox
        {
            public System.Collections.Generic.List<int> Measured = new System.Collections.Generic.List<int>();
            public int TallestItem;
            protected override void OnMeasureItem(MeasureItemEventArgs e)
            {
                base.OnMeasureItem(e);
                Measured.Add(e.Index);
                TallestItem = Math.Max(TallestItem, e.ItemHeight);
            }
            /// <summary>
            /// DrawItemState.None draws the item without selection or focus styling, so it can
            /// match the plain reference drawings.
            /// </summary>
            public void Draw(Graphics g, int index, Rectangle bounds) { OnDrawItem(new DrawItemEventArgs(g, Font, bounds, index, DrawItemState.None)); }
        }

        private static Bitmap DrawBitmap(Action<Graphics> draw)
        {
            // The 300 by 20 size matches the item bounds used below.
            var bmp = new Bitmap(300, 20);
            using (Graphics g = Graphics.FromImage(bmp))
                draw(g);
            return bmp;
        }

        private static bool SamePixels(Bitmap a, Bitmap b)
        {
            for (int x = 0; x < a.Width; x++)
                for (int y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y)) return false;
            return true;
        }

        [Fact]
        public void U69_ListsFontFamiliesDrawnAndSizedInTheirOwnFace()
        {
            using (var f = new Form())
            {
                var c = new TestFontCombo();
                int dropDowns = 0;
                c.DropDown += (s, e) => dropDowns++;
                f.Controls.Add(c);
                f.Show();
                c.Populate();
                // Only families that offer a Regular style are listed, in the order
                // FontFamily.Families returns them.
                Assert.Equal(FontFamily.Families.Where(ff => ff.IsStyleAvailable(FontStyle.Regular)).Select(ff => ff.Name), c.Items.Cast<string>());
                // After Populate, the first family is selected.
                Assert.Equal(0, c.SelectedIndex);

                c.DroppedDown = true;
                Assert.Equal(1, dropDowns);
                // Items are measured once the list drops down.
                Assert.NotEmpty(c.Measured);
                Assert.InRange(c.TallestItem, 1, 20);
                int widest = 0;
                using (Graphics g = c.CreateGraphics())
                    foreach (string name in c.Measured.Select(i => (string)c.Items[i]))
                        using (var font = new Font(name, 10))
                            widest = Math.Max(widest, g.MeasureString(name, font).ToSize().Width);
                // The width is the widest measured name, each drawn in its own face at 10 points,
                // plus 30; only measured items count.
                Assert.Equal(widest + 30, c.DropDownWidth);
                c.DroppedDown = false;

                // This relies on the DejaVu Sans Mono font being installed; without it IndexOf
                // returns -1.
                int mono = c.Items.IndexOf("DejaVu Sans Mono");
                var bounds = new Rectangle(0, 0, 300, 20);
                using (Bitmap drawn = DrawBitmap(g => c.Draw(g, mono, bounds)))
                using (Bitmap ownFace = DrawBitmap(g =>
                {
                    g.FillRectangle(SystemBrushes.Window, bounds);
                    using (var font = new Font("DejaVu Sans Mono", 10))
                        g.DrawString("DejaVu Sans Mono", font, SystemBrushes.WindowText, 0, 0);
                }))
                using (Bitmap otherFace = DrawBitmap(g =>
                {
                    g.FillRectangle(SystemBrushes.Window, bounds);
                    using (var font = new Font("DejaVu Serif", 10))
                        g.DrawString("DejaVu Sans Mono", font, SystemBrushes.WindowText, 0, 0);
                }))
                {
                    // The drawn item matches its name drawn in its own face at 10 points, at the
                    // origin, over the Window background.
                    Assert.True(SamePixels(drawn, ownFace));
                    // Drawing the same text in a serif face gives different pixels, so the drawing
                    // really uses the item's own face.
                    Assert.False(SamePixels(drawn, otherFace));
                }
                f.Close();
            }
        }

        [Fact]
        public void U78_ToolTipSizedToColumnsOrRows()
        {
            using (var f = new Form())
            using (var tip = new ToolTipMultiCol())
            using (var font = new Font("DejaVu Sans", 9f))
            {
                var b = new Button();
                f.Controls.Add(b);
                f.Show();
                // The text has two rows with two tab-separated columns in each.
                const string text = "a\tbbbbbb\ncccccc\td";
                Size size = Size.Empty;
                tip.Font = font;
                tip.Popup += (s, e) => size = e.ToolTipSize;
                tip.SetToolTip(b, text);
                Func<string, int> w = s => TextRenderer.MeasureText(s, font).Width;

                tip.Show(text, b);
                // In columns mode the width is 8 + 10 plus the widest cell of each column
                // ("cccccc" in the first, "bbbbbb" in the second). The height is 4 plus one font
                // height per row.
                Assert.Equal(new Size(8 + 10 + w("cccccc") + w("bbbbbb"), 4 + 2 * font.Height), size);
                tip.Hide(b);

                tip.ShowInColumns = false;
                tip.DrawGrid = true;
                tip.Show(text, b);
                // In rows mode the width is 8 plus the widest whole line, tab included. DrawGrid
                // adds 2 to the height.
                Assert.Equal(new Size(8 + Math.Max(w("a\tbbbbbb"), w("cccccc\td")), 4 + 2 * font.Height + 2), size);
                tip.Hide(b);
                f.Close();
            }
        }

        [Fact]
        public void U79_CheckBoxDatePickerAndTrackBarInToolStrip()
        {
            using (var f = new Form())
            {
                var check = new ToolStripCheckBox { Text = "Only open" };
                var date = new ToolStripDateTimePicker { Format = DateTimePickerFormat.Short };
                var track = new ToolStripTrackBar { Maximum = 10 };
                var strip = new ToolStrip();
                strip.Items.AddRange(new ToolStripItem[] { check, date, track });
                f.Controls.Add(strip);
                f.Show();
                object checkSender = null, dateSender = null, enterSender = null, trackSender = null;
                check.CheckedChanged += (s, e) => checkSender = s;
                date.ValueChanged += (s, e) => dateSender = s;
                date.EnterPressed += (s, e) => enterSender = s;
                track.ValueChanged += (s, e) => trackSender = s;

                check.Checked = true;
                Assert.True(check.Control.Checked);
                // The sender is the ToolStripCheckBox item, not its hosted control.
                Assert.Same(check, checkSender);

                date.Value = new DateTime(2024, 2, 29);
                Assert.Equal(new DateTime(2024, 2, 29), date.Control.Value.Date);
                Assert.Same(date, dateSender);
                MethodInfo onKeyUp = typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance);
                // Only Return raises EnterPressed, and it does so with the item as sender.
                onKeyUp.Invoke(date.Control, new object[] { new KeyEventArgs(Keys.A) });
                Assert.Null(enterSender);
                onKeyUp.Invoke(date.Control, new object[] { new KeyEventArgs(Keys.Return) });
                Assert.Same(date, enterSender);

                track.Value = 15;
                // 15 is capped at Maximum 10.
                Assert.Equal(10, track.TrackBar.Value);
                // Unlike the other two hosts, the track bar's event sender is the hosted TrackBar.
                Assert.Same(track.TrackBar, trackSender);
                track.Value = -3;
                // -3 is raised to 0, the default Minimum.
                Assert.Equal(0, track.Value);
                // A fresh ToolStripTrackBar defaults to 200 by 16.
                Assert.Equal(new Size(200, 16), new ToolStripTrackBar().Size);
                f.Close();
            }
        }
    }
}
