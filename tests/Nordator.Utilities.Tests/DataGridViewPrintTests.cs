/*
 * Prints a DataGridView that has one hidden column through DataGridViewPrint, shows the same
 * document in its preview, and then reads the PDF that the print queue writes back as text. The
 * output folder comes from an environment variable. Files listed before printing let the new PDF
 * be found. Run starts pdfinfo and pdftotext to check the page count and the words on the page.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Nordator.Utilities.UI.GridView;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class DataGridViewPrintTests
    {
        /// <summary>
        /// libgdiplus places text on a PostScript page in points while it scales shapes and clip
        /// rectangles from hundredths of an inch, so text in a layout rectangle is clipped away; drawing
        /// in points scaled by 0.72 gives the same page for both.
        /// </summary>
        private class PointUnitPrintController : StandardPrintController
        {
            public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
            {
                Graphics g = base.OnStartPage(document, e);
                g.PageUnit = GraphicsUnit.Point;
                // With PageUnit set to points, a 0.72 scale makes one unit a hundredth of an inch:
                // 100 units x 0.72 = 72 points, one inch.
                g.ScaleTransform(0.72f, 0.72f);
                return g;
            }
        }

        private static string Run(string file, string args)
        {
            var psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
            using (Process p = Process.Start(psi))
            {
                // Standard output is read to the end before waiting, since waiting first can block
                // once the redirected pipe fills. A non-zero exit gives null, which the polling
                // loop treats as not ready yet.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode == 0 ? output : null;
            }
        }

        [Fact]
        public void U71_PrintsAndPreviewsVisibleColumnsOfTheGrid()
        {
            string pdfDir = Environment.GetEnvironmentVariable("NORDATOR_PDF_DIR");
            Assert.False(string.IsNullOrEmpty(pdfDir), "NORDATOR_PDF_DIR is set by test.sh once the CUPS PDF queue runs");
            // These are the PDFs already present, so the one printed here is the only new file.
            string[] before = Directory.GetFiles(pdfDir, "*.pdf");

            using (var f = new Form())
            using (var dlg = new DataGridViewPrint { PageHeader = "Clients", UserName = "tester" })
            {
                var grid = new DataGridView { AllowUserToAddRows = false, Dock = DockStyle.Fill };
                grid.Columns.Add("name", "Name");
                grid.Columns.Add("secret", "Secret");
                grid.Columns.Add("address", "Address");
                grid.Rows.Add("Alice", "s1", "Avenida da Liberdade 1250, Lisboa");
                grid.Rows.Add("Bob", "s2", "Rua Augusta 7");
                grid.Rows.Add("Carol", "s3", "Praça do Comércio 2");
                // The hidden column must not reach the printout; the last checks look for its
                // header and a value.
                grid.Columns["secret"].Visible = false;
                // Mono's column InheritedStyle leaves out the grid's default font and colour.
                foreach (DataGridViewColumn c in grid.Columns)
                {
                    c.DefaultCellStyle.Font = grid.DefaultCellStyle.Font;
                    c.DefaultCellStyle.ForeColor = Color.Black;
                }
                f.Controls.Add(grid);
                f.Show();

                PrintController controller = dlg.Document.PrintController;
                // The point-unit controller is used only for the real print. The original is put
                // back before the preview runs.
                dlg.Document.PrintController = new PointUnitPrintController();
                dlg.Print(grid);
                dlg.Document.PrintController = controller;

                int previewPages = 0;
                Exception previewError = null;
                dlg.Document.PrintPage += (s, e) => previewPages++;
                // An exception thrown in the preview's message loop is stored and closes the
                // dialog, so it fails the test after ShowDialog returns.
                ThreadExceptionEventHandler onError = (s, e) => { previewError = e.Exception; dlg.Close(); };
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                int ticks = 0;
                // Closes the preview once a page has been rendered, or after 50 ticks of 200 ms,
                // about ten seconds.
                timer.Tick += (s, e) => { if (previewPages > 0 || ++ticks > 50) dlg.Close(); };
                Application.ThreadException += onError;
                timer.Start();
                dlg.ShowDialog(f);
                timer.Dispose();
                Application.ThreadException -= onError;
                Assert.Null(previewError);
                Assert.Equal(1, previewPages);
                f.Close();
            }

            string pdf = null, pages = null, text = null;
            // Polls up to 150 times, 200 ms apart, about 30 seconds. A successful pdfinfo shows
            // the new file is readable before pdftotext writes its text to standard output.
            for (int i = 0; i < 150 && text == null; i++)
            {
                Thread.Sleep(200);
                pdf = Directory.GetFiles(pdfDir, "*.pdf").Except(before).FirstOrDefault();
                if (pdf != null && (pages = Run("pdfinfo", "\"" + pdf + "\"")) != null)
                    text = Run("pdftotext", "-layout \"" + pdf + "\" -");
            }
            Assert.NotNull(text);
            Assert.Matches(@"Pages:\s+1\n", pages);
            // The title, the visible headers, cell values, the page counter and the user name must
            // all appear.
            foreach (string s in new[] { "Clients", "Name", "Address", "Alice", "Avenida da Liberdade 1250, Lisboa", "Praça do Comércio 2", "Pág 1/1", "tester" })
                Assert.Contains(s, text);
            Assert.DoesNotContain("Secret", text);
            Assert.DoesNotContain("s2", text);
        }
    }
}
