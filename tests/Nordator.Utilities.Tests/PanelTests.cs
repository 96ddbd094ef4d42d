/*
 * Drives the WinForms panels inside a real shown Form so that layout runs: collapsing and
 * expanding TitledPanel and TitledPanel2 through their title button, lining up inner controls, and
 * a standalone GradientBar's check, button and read-only behaviour. It also paints a bar to a
 * bitmap to check that the title text stays clear of the button area.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class PanelTests
    {
        /// <summary>
        /// Finds the title button as the only ImageButton inside the only GradientBar directly
        /// under the control. On the form this finds the standalone bar, because the panels' bars
        /// sit one level deeper.
        /// </summary>
        static ImageButton TitleButton(Control panel)
        {
            return panel.Controls.OfType<GradientBar>().Single().Controls.OfType<ImageButton>().Single();
        }

        [Fact]
        public void U54_TitledPanelsCollapseToTheTitleAndBack()
        {
            using (var form = new Form { ClientSize = new Size(500, 300) })
            {
                var panel = new TitledPanel { TitleText = "Dados" };
                var panel2 = new TitledPanel2 { Left = 250, TitleText = "Mais" };
                var text = new TextBox { Dock = DockStyle.Top };
                panel.Controls.Add(text);
                panel2.InnerPanel.Controls.Add(new TextBox());
                panel2.InnerPanel.Controls.Add(new TextBox { Height = 40 });
                form.Controls.Add(panel);
                form.Controls.Add(panel2);
                form.Show();
                int changes = 0;
                panel.CollapsedChanged += (s, e) => changes++;

                // Collapsing leaves only the 22-pixel title. Height assignments are ignored while
                // collapsed, and expanding restores 96. CollapsedChanged fires once per toggle,
                // and the top-docked text box sits at 23, just below the title.
                TitleButton(panel).PerformClick();
                Assert.True(panel.Collapsed);
                Assert.Equal(22, panel.Height);
                panel.Height = 200;
                Assert.Equal(22, panel.Height);
                TitleButton(panel).PerformClick();
                Assert.Equal(96, panel.Height);
                Assert.Equal(2, changes);
                Assert.Equal(23, text.Top);

                // LineUpContent stacks the inner controls from 0 with a 2-pixel gap, so the second
                // starts at the first's height plus 2.
                panel2.LineUpContent();
                Assert.Equal(new[] { 0, text.Height + 2 }, panel2.InnerControls.Select(c => c.Top));
                TitleButton(panel2).PerformClick();
                Assert.Equal(22, panel2.Height);
                // Turning off AllowCollapse on a collapsed panel expands it again to its full
                // height.
                panel2.AllowCollapse = false;
                Assert.False(panel2.Collapsed);
                Assert.Equal(96, panel2.Height);

                var bar = new GradientBar { Top = 150, AllowChecks = true, ShowButton = true };
                form.Controls.Add(bar);
                int checks = 0, clicks = 0;
                bar.CheckedChanged += (s, e) => checks++;
                bar.ButtonClicked += (s, e) => clicks++;
                // Setting Checked fires CheckedChanged once and a click fires ButtonClicked once.
                // ReadOnly then disables both the check box and the button.
                bar.Checked = true;
                TitleButton(form).PerformClick();
                bar.ReadOnly = true;
                Assert.False(bar.Controls.OfType<CheckBox>().Single().Enabled);
                Assert.False(TitleButton(form).Enabled);
                Assert.Equal(1, checks);
                Assert.Equal(1, clicks);
                form.Close();
            }
        }

        [Fact]
        public void U54_GradientBarTextStopsAtTheButton()
        {
            using (var form = new Form())
            {
                // White on white makes only the text dark. The 40-pixel button with no margin
                // covers x 160 to 199, so right-aligned text must stop before it.
                var bar = new GradientBar
                {
                    Size = new Size(200, 32), ColorInicio = Color.White, ColorFim = Color.White, ForeColor = Color.Black,
                    ShowButton = true, ButtonSize = new Size(40, 32), ButtonMargin = new Padding(0),
                    TextAlign = ContentAlignment.MiddleRight, Text = "Título da barra"
                };
                form.Controls.Add(bar);
                form.Show();
                using (var bmp = new Bitmap(200, 32))
                {
                    bar.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 32));
                    bool underButton = false, beside = false;
                    for (int x = 0; x < 200; x++)
                        for (int y = 0; y < 32; y++)
                            if (bmp.GetPixel(x, y).GetBrightness() < 0.5f)
                            {
                                // Any dark pixel at x 160 or above means text was drawn under the
                                // button.
                                if (x >= 160) underButton = true; else beside = true;
                            }
                    Assert.True(beside);
                    Assert.False(underButton);
                }
                form.Close();
            }
        }

        [Fact]
        public void U54_LineUpContentKeepsTheInnerPanelScrolled()
        {
            using (var form = new Form { ClientSize = new Size(300, 300) })
            {
                // Five 40-pixel boxes with 2-pixel gaps need 208 pixels, more than the 100-pixel
                // panel, so the inner panel can scroll. AutoScrollPosition is set positive but
                // reads back negative.
                var panel = new TitledPanel2 { Height = 100 };
                panel.InnerPanel.AutoScroll = true;
                for (int i = 0; i < 5; i++)
                    panel.InnerPanel.Controls.Add(new TextBox { Multiline = true, Height = 40 });
                form.Controls.Add(panel);
                form.Show();
                panel.LineUpContent();
                panel.InnerPanel.AutoScrollPosition = new Point(0, 60);
                Assert.Equal(-60, panel.InnerPanel.AutoScrollPosition.Y);

                // A second line-up while scrolled must place the controls relative to the scrolled
                // origin. Adding the offset back gives 0, 42, 84 and onward.
                panel.LineUpContent();
                int scrolled = panel.InnerPanel.AutoScrollPosition.Y;
                Assert.Equal(new[] { 0, 42, 84, 126, 168 }, panel.InnerControls.Select(c => c.Top - scrolled));
                form.Close();
            }
        }
    }
}
