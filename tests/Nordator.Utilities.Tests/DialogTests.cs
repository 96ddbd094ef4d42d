using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Nordator.Utilities;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class DialogTests
    {
        // Closes the first modal dialog that opens with the given result.
        static Timer CloseModalWith(DialogResult result)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    timer.Stop();
                    dialog.DialogResult = result;
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void U46_ResultsWithoutTimeoutComeBackAsDialogResultEx()
        {
            using (CloseModalWith(DialogResult.No))
                Assert.Equal(DialogResultEx.No, MessageBoxEx.Show("Save changes?", "U46", MessageBoxButtons.YesNo));
            using (var dlg = new ColorDialog())
            using (CloseModalWith(DialogResult.OK))
                Assert.Equal(DialogResultEx.OK, CommonDialogEx.ShowDialog(dlg, 0));
            Assert.Equal(DialogResultEx.None, CommonDialogEx.ShowDialog(null, 0));
        }

        [Fact]
        public void U59_CursorThatCannotLoadGivesTheDefault()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "not a cursor");
                Assert.Same(Cursors.Hand, CursorFactory.Create(path, Cursors.Hand));
                using (var stream = new MemoryStream(new byte[] { 0, 0, 2, 0, 1, 0 }))
                    Assert.Same(Cursors.Cross, CursorFactory.Create(stream, Cursors.Cross));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
