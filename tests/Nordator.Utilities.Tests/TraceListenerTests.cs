/*
 * Checks that attaching WinTraceListener opens a visible tracer window whose single grid shows
 * traced lines, and that detaching closes it and clears Current.
 */
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Nordator.Utilities.SystemManagement;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class TraceListenerTests
    {
        [Fact]
        public void U37_TraceWindowShowsTracedLines()
        {
            WinTraceListener.Attach();
            try
            {
                var frm = Application.OpenForms.Cast<Form>().Single(f => f.Text == "NordaTor Tracer");
                Assert.True(frm.Visible);
                var grid = frm.Controls.OfType<DataGridView>().Single();

                Trace.WriteLine("first line");
                Trace.WriteLine("second");
                // Write without a newline continues the last row, so "second" and " line" form one
                // row.
                Trace.Write(" line");

                // Newest lines come first: row 0 holds "second line" and row 1 "first line", with
                // the text in column 1.
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("second line", grid[1, 0].Value);
                Assert.Equal("first line", grid[1, 1].Value);
            }
            finally
            {
                WinTraceListener.Detach();
            }
            Assert.Null(WinTraceListener.Current);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Text == "NordaTor Tracer");
        }
    }
}
