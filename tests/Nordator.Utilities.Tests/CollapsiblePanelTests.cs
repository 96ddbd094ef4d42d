/*
 * Checks that CollapsiblePanelBar stacks its panels with a fixed gap, restacks them when one
 * collapses and expands, and raises PanelStateChanged with the new state each time.
 */
using System.Windows.Forms;
using Nordator.Utilities.UI.CollapsiblePanel;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class CollapsiblePanelTests
    {
        [Fact]
        public void U55_CollapsingTheTopPanelMovesTheOthersUpAndBack()
        {
            using (var form = new Form { Width = 300, Height = 500 })
            {
                var bar = new CollapsiblePanelBar { Dock = DockStyle.Fill };
                form.Controls.Add(bar);
                var first = new CollapsiblePanel { Text = "First", Height = 100 };
                var second = new CollapsiblePanel { Text = "Second", Height = 80 };
                var third = new CollapsiblePanel { Text = "Third", Height = 60 };
                // Each panel added later goes below the ones before it.
                bar.Controls.Add(first);
                bar.Controls.Add(second);
                bar.Controls.Add(third);
                form.Show();
                Application.DoEvents();

                // Panels start 8 pixels from the top with 8 between them: 8 + 100 + 8 = 116 and
                // 116 + 80 + 8 = 204.
                Assert.Equal(8, first.Top);
                Assert.Equal(116, second.Top);
                Assert.Equal(204, third.Top);

                PanelState seen = PanelState.Expanded;
                first.PanelStateChanged += (s, e) => seen = e.PanelState;
                first.PanelState = PanelState.Collapsed;
                Assert.Equal(PanelState.Collapsed, seen);
                // Collapsed, the panel shrinks to CollapsedHeight and the panels below move up,
                // keeping the 8 pixel gap.
                Assert.Equal(first.CollapsedHeight, first.Height);
                Assert.Equal(first.Bottom + 8, second.Top);
                Assert.Equal(second.Bottom + 8, third.Top);

                first.PanelState = PanelState.Expanded;
                Assert.Equal(PanelState.Expanded, seen);
                // Expanding restores the earlier 100 pixel height, so the others return to 116 and
                // 204.
                Assert.Equal(100, first.Height);
                Assert.Equal(116, second.Top);
                Assert.Equal(204, third.Top);
                form.Close();
            }
        }
    }
}
