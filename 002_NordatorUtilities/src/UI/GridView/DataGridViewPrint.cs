/*
 * Prints a DataGridView's rows as a bordered table, either straight to the printer or through this
 * preview dialog, whose tool strip gets its own Print and page-setup buttons. BeginPrint resets
 * the row cursor and page number. The first PrintPage call measures row height, column widths and
 * the page range once, and each later call resumes from the row index left in m_rowPos. Every page
 * draws an optional bold title, a shaded heading row, as many rows as fit above the footer, and a
 * footer with date, page number of total and user name. The DataGridView property must be set
 * before printing starts, since every print handler reads it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Nordator.Utilities.Properties;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewPrint : PrintPreviewDialog
    {
        /// <summary>
        /// The document that every print and preview runs through; its handlers share the fields
        /// below across the PrintPage calls of one run.
        /// </summary>
        private PrintDocument printDocument1;
        private string m_pageHeader = "";
        private StringFormat m_stringFormat;
        private StringFormat m_headerFormat;
        /// <summary>
        /// Inset, in page units, of cell text from the left edge of its column box.
        /// </summary>
        private const int HORIZONTAL_MARGIN = 2;
        /// <summary>
        /// Space kept free above the bottom margin for the footer line when deciding whether
        /// another row fits.
        /// </summary>
        private const int FOOTER_HEIGHT = 25;
        /// <summary>
        /// Fixed vertical offset added below the title when one is drawn, whatever the title's
        /// measured height.
        /// </summary>
        private const int HEADER_HEIGHT = 25;
        private double m_totalWidth;
        /// <summary>
        /// Index of the next grid row to print; it persists between PrintPage calls so each page
        /// resumes where the previous one stopped.
        /// </summary>
        private int m_rowPos;
        /// <summary>
        /// Exclusive end row index for this run, narrowed by CalculateSizes when a page range is
        /// chosen.
        /// </summary>
        private int m_rowFim;
        /// <summary>
        /// True when the next row printed must be preceded by the title and heading row.
        /// </summary>
        private bool m_newPage;
        /// <summary>
        /// Page number shown in the footer; it starts at FromPage when a range is printed.
        /// </summary>
        private int m_pageNo;
        /// <summary>
        /// Height of one text line in the grid's default cell font, used to place the footer text.
        /// </summary>
        private int m_fontHeight;
        /// <summary>
        /// One text line plus 11 of padding, set in CalculateSizes.
        /// </summary>
        private int m_rowHeight;
        /// <summary>
        /// Total shown in the footer's page count; 0 means not yet known, and DrawFooter or the end
        /// of PrintPage fills it in.
        /// </summary>
        private int m_pageCount;
        /// <summary>
        /// Parallel lists with one left edge and one width per column (0 for a hidden one), filled
        /// once per run by CalculateSizes.
        /// </summary>
        private List<int> m_columnLefts = new List<int>();
        private List<int> m_columnWidths = new List<int>();

        public DataGridViewPrint()
        {
            printDocument1 = new PrintDocument();
            printDocument1.BeginPrint += printDocument1_BeginPrint;
            printDocument1.PrintPage += printDocument1_PrintPage;
            printDocument1.EndPrint += printDocument1_EndPrint;
            // Margins are in hundredths of an inch, so 40 gives 0.4 inch on every side.
            printDocument1.DefaultPageSettings.Margins = new Margins(40, 40, 40, 40);
            this.Document = printDocument1;
            this.UseAntiAlias = true;

            // Swaps the tool strip's first item for a separator plus Print and page-setup buttons,
            // so printing from the preview goes through cmdPrint_Click and its PrintDialog; only
            // the first ToolStrip found is changed.
            foreach (Control ctrl in this.Controls)
            {
                if (ctrl is ToolStrip)
                {
                    ToolStrip ts = ctrl as ToolStrip;
                    ts.Items.RemoveAt(0);
                    ts.Items.Add(new ToolStripSeparator());
                    ToolStripButton butPrint = new ToolStripButton("Print");
                    butPrint.Image = Resources.Printer_16x16_out;
                    butPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    butPrint.ToolTipText = "Print";
                    butPrint.Click += new EventHandler(cmdPrint_Click);
                    ts.Items.Add(butPrint);
                    butPrint = new ToolStripButton("Config");
                    butPrint.Image = Resources.Tools;
                    butPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    butPrint.ToolTipText = "Setup page";
                    butPrint.Click += new EventHandler(cmdConfig_Click);
                    ts.Items.Add(butPrint);
                    break;
                }
            }
        }

        /// <summary>
        /// Unhooks the three print handlers before disposing the document, and disposes any
        /// StringFormat still held if EndPrint never ran.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (printDocument1 != null)
                {
                    printDocument1.BeginPrint -= printDocument1_BeginPrint;
                    printDocument1.PrintPage -= printDocument1_PrintPage;
                    printDocument1.EndPrint -= printDocument1_EndPrint;
                    printDocument1.Dispose();
                    printDocument1 = null;
                }
                if (m_stringFormat != null)
                {
                    m_stringFormat.Dispose();
                    m_stringFormat = null;
                }
                if (m_headerFormat != null)
                {
                    m_headerFormat.Dispose();
                    m_headerFormat = null;
                }
            }
            base.Dispose(disposing);
        }


        public DataGridView DataGridView { get; set; }
        public string PageHeader
        {
            get { return m_pageHeader; }
            // Null becomes empty and surrounding blanks are dropped, so a blank title counts as no
            // title in DrawHeader and CalculateSizes.
            set { m_pageHeader = value == null ? "" : value.Trim(); }
        }

        public string UserName { get; set; }

        /// <summary>
        /// Prints with the current printer settings without showing the preview; the grid is
        /// assigned first because BeginPrint and PrintPage read it.
        /// </summary>
        public void Print(DataGridView grd)
        {
            this.DataGridView = grd;
            this.printDocument1.Print();
        }

        /// <summary>
        /// While no grid is assigned, the base Shown handling, including the Shown event, is
        /// skipped.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (DataGridView != null)
            {
                base.OnShown(e);
            }
        }

        private void cmdConfig_Click(object sender, EventArgs e)
        {
            using (PageSetupDialog dialog = new PageSetupDialog())
            {
                // The default printer's hard margins become the smallest margins the user may
                // pick, and EnableMetric lets the dialog convert margin values for metric regions.
                dialog.MinMargins.Left = (int)printDocument1.PrinterSettings.DefaultPageSettings.HardMarginX;
                dialog.MinMargins.Top = (int)printDocument1.PrinterSettings.DefaultPageSettings.HardMarginY;
                dialog.EnableMetric = true;
                dialog.Document = printDocument1;

                // On OK the preview is redrawn so the new page settings show at once.
                if (dialog.ShowDialog() == DialogResult.OK)
                    this.PrintPreviewControl.InvalidatePreview();
            }
        }

        private void cmdPrint_Click(object sender, EventArgs e)
        {
            using (PrintDialog printDialog = new PrintDialog())
            {
                // Page ranges and the current page may be chosen; selection and print-to-file may
                // not.
                printDialog.AllowCurrentPage = true;
                printDialog.AllowPrintToFile = false;
                printDialog.AllowSelection = false;
                printDialog.AllowSomePages = true;
                printDialog.PrintToFile = false;
                printDialog.ShowHelp = false;
                printDialog.ShowNetwork = false;
                // The document's margins, orientation and paper are copied to the dialog's default
                // page settings, and the document keeps them after taking the printer settings it
                // returns, so the choices made in page setup carry into the print.
                printDialog.PrinterSettings.DefaultPageSettings.Margins = printDocument1.DefaultPageSettings.Margins;
                printDialog.PrinterSettings.DefaultPageSettings.Landscape = printDocument1.DefaultPageSettings.Landscape;
                printDialog.PrinterSettings.DefaultPageSettings.PaperSize = printDocument1.DefaultPageSettings.PaperSize;
                printDialog.PrinterSettings.DefaultPageSettings.PaperSource = printDocument1.DefaultPageSettings.PaperSource;
                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    // Taking the dialog's printer settings brings its FromPage and ToPage into
                    // CalculateSizes; the preview closes once the job is sent.
                    printDocument1.DocumentName = m_pageHeader.IsEmpty() ? "document" : m_pageHeader;
                    // Taking new printer settings resets the document's page settings to that
                    // printer's defaults, so they are put back, bound to the printer chosen.
                    PageSettings pageSettings = printDocument1.DefaultPageSettings;
                    printDocument1.PrinterSettings = printDialog.PrinterSettings;
                    pageSettings.PrinterSettings = printDialog.PrinterSettings;
                    printDocument1.DefaultPageSettings = pageSettings;
                    printDocument1.Print();
                    this.Close();
                }
            }
        }

        private void printDocument1_BeginPrint(object sender, PrintEventArgs e)
        {
            // Both formats are created for each run and disposed in EndPrint: cells are
            // left-aligned, vertically centred and cut with an ellipsis, and headings are centred
            // and not trimmed.
            m_stringFormat = new StringFormat();
            m_stringFormat.Alignment = StringAlignment.Near;
            m_stringFormat.LineAlignment = StringAlignment.Center;
            m_stringFormat.Trimming = StringTrimming.EllipsisCharacter; ;
            m_headerFormat = new StringFormat();
            m_headerFormat.Alignment = StringAlignment.Center;
            m_headerFormat.LineAlignment = StringAlignment.Center;
            m_headerFormat.Trimming = StringTrimming.None;
            // Sum of every column's width, hidden columns included.
            m_totalWidth = 0;
            foreach (DataGridViewColumn colonna in this.DataGridView.Columns)
            {
                m_totalWidth += colonna.Width;
            }


            // Resets the cursor for a fresh run; on the first page CalculateSizes may move
            // m_rowPos, m_pageNo and m_rowFim when a range is set.
            m_pageNo = 1;
            m_newPage = true;
            m_rowPos = 0;
            m_rowFim = this.DataGridView.RowCount;
        }

        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {

            double nRowsPerPage = 0;
            int nTop = e.MarginBounds.Top;

            // Sizes are measured only on the first page call, while m_pageNo still holds the value
            // set in BeginPrint or by the range.
            if (m_pageNo == 1)
            {
                this.CalculateSizes(e.Graphics, e.MarginBounds);
            }

            // When nothing is left in the range the page is cancelled, for example when FromPage
            // points past the last row.
            if (m_rowPos >= this.m_rowFim)
            {
                e.Cancel = true;
                return;
            }

            // Rows print until the range ends or the next one would run into the footer area;
            // hidden rows are skipped and don't count towards nRowsPerPage.
            while (m_rowPos < this.m_rowFim)
            {
                DataGridViewRow gridRow = this.DataGridView.Rows[m_rowPos];

                if (!gridRow.Visible)
                {
                    m_rowPos++;
                    continue;
                }

                // With Top 40, Height 1020 and m_rowHeight 24, a row starting at nTop 1012 needs
                // 1012 + 24 + 25 = 1061, which reaches 1060, so the footer is drawn and another
                // page is requested; m_rowPos is not advanced, so that row opens the next page.
                if (nTop + m_rowHeight + FOOTER_HEIGHT >= e.MarginBounds.Height + e.MarginBounds.Top)
                {
                    DrawFooter(e, nRowsPerPage);
                    m_newPage = true;
                    m_pageNo++;
                    e.HasMorePages = true;
                    return;
                }
                
                // On the first visible row of a page: restart at the top margin, draw the title if
                // there is one, then a shaded, bordered heading box for each column in the
                // column's inherited font and colour.
                if (m_newPage)
                {
                    nTop = e.MarginBounds.Top;

                    if (this.DrawHeader(e))
                        nTop += HEADER_HEIGHT;

                    for (int i = 0; i < DataGridView.Columns.Count; i++)
                    {
                        if (!DataGridView.Columns[i].Visible) continue;
                        e.Graphics.FillRectangle(Brushes.LightGray, new System.Drawing.Rectangle(m_columnLefts[i], nTop, m_columnWidths[i], m_rowHeight));
                        e.Graphics.DrawRectangle(Pens.Gray, new System.Drawing.Rectangle(m_columnLefts[i], nTop, m_columnWidths[i], m_rowHeight));
                        using (Brush brush = new SolidBrush(DataGridView.Columns[i].InheritedStyle.ForeColor))
                        {
                            e.Graphics.DrawString(this.DataGridView.Columns[i].HeaderText, DataGridView.Columns[i].InheritedStyle.Font,
                                brush, new RectangleF(m_columnLefts[i], nTop, m_columnWidths[i], m_rowHeight), m_headerFormat);
                        }
                    }
                    this.m_newPage = false;
                    nTop += m_rowHeight;
                }

                // Each cell shows its edited formatted text, or nothing when Value is null, inset
                // by HORIZONTAL_MARGIN and cut with an ellipsis to fit its column box, then gets a
                // grey border.
                for (int i = 0; i < this.DataGridView.Columns.Count; i++)
                {
                    if (!DataGridView.Columns[i].Visible) continue;
                    string value = string.Empty;
                    if (gridRow.Cells[i].Value != null)
                    {
                        value = gridRow.Cells[i].EditedFormattedValue.ToString();
                    }
                    using (Brush brush = new SolidBrush(gridRow.Cells[i].InheritedStyle.ForeColor))
                    {
                        e.Graphics.DrawString(value, gridRow.Cells[i].InheritedStyle.Font, brush,
                            new RectangleF(m_columnLefts[i] + HORIZONTAL_MARGIN, nTop, m_columnWidths[i] - HORIZONTAL_MARGIN, m_rowHeight), m_stringFormat);
                    }
                    e.Graphics.DrawRectangle(Pens.Gray, new System.Drawing.Rectangle(this.m_columnLefts[i], nTop, m_columnWidths[i], m_rowHeight));
                }
                nTop += m_rowHeight;
                this.m_rowPos++;
                nRowsPerPage++;
            }

            // Reached only when the range is finished; if no earlier page set the total, the
            // current page number is the total, so a single-page run prints 1/1.
            if (m_pageCount == 0)
            {
                m_pageCount = m_pageNo;
            }

            this.DrawFooter(e, nRowsPerPage);
            e.HasMorePages = false;
        }

        /// <summary>
        /// Disposes the formats created in BeginPrint; the next run makes new ones.
        /// </summary>
        private void printDocument1_EndPrint(object sender, PrintEventArgs e)
        {
            m_stringFormat.Dispose();
            m_headerFormat.Dispose();
            m_stringFormat = null;
            m_headerFormat = null;
        }

        /// <summary>
        /// Works out the row height, how many rows a page holds, the row range for the chosen
        /// pages, and each visible column's left edge and width.
        /// </summary>
        private void CalculateSizes(Graphics g, Rectangle marginBounds)
        {
            int nLeft = marginBounds.Left;
            this.m_columnLefts.Clear();
            this.m_columnWidths.Clear();
            // Establece as alturas das líneas
            SizeF size = g.MeasureString("Anything", this.DataGridView.DefaultCellStyle.Font);
            this.m_fontHeight = Convert.ToInt32(size.Height);
            this.m_rowHeight = this.m_fontHeight + 11;
            // onPage counts the rows that fit below the title, less 25 for the footer and one for
            // the heading row; for example, a height of 1020 with a title and m_rowHeight 24 gives
            // floor(970 / 24) - 1 = 39.
            int onPage = Convert.ToInt32(Math.Floor((float)(marginBounds.Height - FOOTER_HEIGHT - (m_pageHeader.Length > 0 ? HEADER_HEIGHT : 0)) / (float)m_rowHeight)) - 1;

            this.m_pageCount = 0;
            // Determina a linha a ser impressa (última + 1)
            if (printDocument1.PrinterSettings.FromPage > 0)
            {
                // Pages map to rows through onPage: with 39 rows a page, FromPage 2 starts at row
                // 39 and is numbered 2, and ToPage 3 ends before row min(RowCount, 117).
                m_rowPos = ((printDocument1.PrinterSettings.FromPage - 1) * onPage);
                m_pageNo = printDocument1.PrinterSettings.FromPage;
            }
            else
                m_rowPos = 0;

            // Determina a ultima linha a ser impressa
            if (printDocument1.PrinterSettings.ToPage > 0)
                m_rowFim = Math.Min(DataGridView.RowCount, printDocument1.PrinterSettings.ToPage * (onPage));
            else
                m_rowFim = DataGridView.RowCount;


            int col = 0;
            // Define as larguras das colunas na página visualizada
            foreach (DataGridViewColumn c in this.DataGridView.Columns)
            {
                if (c.Visible)
                {
                    // A visible column is as wide as its widest text plus 4, taken over the header
                    // and every visible row's cell; text is measured in the header font or the
                    // row's font, falling back to the grid's default cell font.
                    Font ff = this.DataGridView.ColumnHeadersDefaultCellStyle.Font;
                    if (ff == null)
                        ff = this.DataGridView.DefaultCellStyle.Font;

                    // maior largura de linha
                    SizeF newSize = g.MeasureString(c.HeaderText, ff);
                    float wd = newSize.Width;

                    foreach (DataGridViewRow r in DataGridView.Rows)
                    {
                        if (r.Visible)
                        {
                            ff = r.DefaultCellStyle.Font;
                            if (ff == null)
                                ff = this.DataGridView.DefaultCellStyle.Font;
                            newSize = g.MeasureString(r.Cells[col].EditedFormattedValue.ToString(), ff);
                            if (newSize.Width > wd) wd = newSize.Width;
                        }
                    }
                    // The width is capped at what is left of the margin width, so columns never
                    // run past the right margin: with 770 wide, 700 already used and 120 measured,
                    // the column gets min(124, 70) = 70.
                    int nColumnWidth = Convert.ToInt32(Math.Min(wd + (4), marginBounds.Width - this.m_columnWidths.Sum()));
                    this.m_columnLefts.Add(nLeft);
                    this.m_columnWidths.Add(nColumnWidth);
                    nLeft += nColumnWidth;
                }
                else
                {
                    this.m_columnLefts.Add(nLeft);
                    this.m_columnWidths.Add(0);
                }
                col++;
            }
        }

        /// <summary>
        /// Draws the footer as one line at the bottom margin: date and time on the left, page
        /// number of total centred, and the user name right-aligned when it isn't blank.
        /// </summary>
        private void DrawFooter(PrintPageEventArgs e, double nRowsPerPage)
        {
            // The total is first estimated from the first full page's row count, so 100 rows at 37
            // a page gives ceiling(100 / 37) = 3; if no row was printed yet it falls back to 1.
            if (this.m_pageCount == 0)
            {
                if (nRowsPerPage > 0)
                {
                    this.m_pageCount = Convert.ToInt32(
                        Math.Ceiling(Convert.ToDouble(this.DataGridView.Rows.Count) / nRowsPerPage));
                }
                else
                    this.m_pageCount = 1;
            }

            // Imprime a data e no rodapé da página.
            string strDate = DateTime.Now.ToLongDateString() + " - " +
                DateTime.Now.ToShortTimeString();

            // The text starts m_fontHeight above the bottom margin so the line ends on it.
            e.Graphics.DrawString
                (strDate, this.DataGridView.Font,
                Brushes.Black, e.MarginBounds.Left,
                e.MarginBounds.Top +
                e.MarginBounds.Height - m_fontHeight);

            // Imprime o número de página (atual e total de páginas).
            string strPageNum = string.Format("Pág {0}/{1}", this.m_pageNo.ToString(), this.m_pageCount.ToString());

            // Centred by moving right by half the width left over after measuring the text within
            // the margin width.
            e.Graphics.DrawString
                (strPageNum, this.DataGridView.Font,
                System.Drawing.Brushes.Black,
                e.MarginBounds.Left +
                (e.MarginBounds.Width - e.Graphics.MeasureString
                (strPageNum, this.DataGridView.Font,
                e.MarginBounds.Width).Width) / 2,
                e.MarginBounds.Top + e.MarginBounds.Height -
                m_fontHeight);

            // Imprime o nome do usuario.
            if (this.UserName != null && this.UserName.Trim().Length > 0)
            {
                // Right-aligned by starting at the margin width minus the measured text width.
                e.Graphics.DrawString
                    (this.UserName, this.DataGridView.Font,
                    System.Drawing.Brushes.Black,
                    e.MarginBounds.Left +
                    (e.MarginBounds.Width - e.Graphics.MeasureString
                    (this.UserName, this.DataGridView.Font,
                    e.MarginBounds.Width).Width),
                    e.MarginBounds.Top + e.MarginBounds.Height -
                    m_fontHeight);
            }
        }

        /// <summary>
        /// Draws the title in a bold form of the grid font, centred at the top margin, and returns
        /// whether one was drawn so the caller can move down HEADER_HEIGHT.
        /// </summary>
        private bool DrawHeader(PrintPageEventArgs e)
        {
            if (m_pageHeader.Length > 0)
            {
                using (Font font = new Font(this.DataGridView.Font, FontStyle.Bold))
                {
                    SizeF size = e.Graphics.MeasureString(m_pageHeader, font, e.MarginBounds.Width);
                    e.Graphics.DrawString(m_pageHeader, font, Brushes.Black,
                        (e.MarginBounds.Left + ((e.MarginBounds.Width - size.Width) / 2)), e.MarginBounds.Top);
                }
                return true;
            }
            else
                return false;
        }
    }
}
