/*
 * Shows trace messages in a grid with the newest first. WinTraceListener calls AddLine to start a
 * new line and AddToCurrentLine to extend the top row, and both do nothing while the capture
 * button is unchecked. A text filter hides rows whose message lacks the typed text. The copy
 * button puts every row on the clipboard, and a toggle keeps the window on top.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Nordator.Utilities.SystemManagement
{
    internal partial class frmTraceListener : Form
    {
        public frmTraceListener()
        {
            InitializeComponent();
        }

        private void cmdClear_Click(object sender, EventArgs e)
        {
            grdEvents.Rows.Clear();
        }

        public void AddLine(string msg)
        {
            // The parsed pair's Key is used as the time and its Value as the message text.
            var line = MemoryTraceListener.ParseTraceLine(msg);
            AddLine(line.Key, line.Value);
        }

        public void AddLine(DateTime hora, string msg)
        {
            if (cmdCatch.Checked)
            {

                // Inserting at index 0 keeps the newest message on top, which is also the row
                // AddToCurrentLine extends. The filter is applied to the new row at once, so a
                // filtered view stays consistent.
                grdEvents.Rows.Insert(0, hora.ToString("HH:mm:ss"), msg);
                grdEvents.Rows[0].Selected = true;
                ApplyFilter(grdEvents.Rows[0]);

                Application.DoEvents();
            }
        }

        public void AddToCurrentLine(string msg)
        {
            if (cmdCatch.Checked)
            {
                // With an empty grid, a blank row is added first so there is a row 0 to append to.
                // Its time cell stays empty.
                if (grdEvents.Rows.Count == 0)
                {
                    grdEvents.Rows.Add();
                }

                grdEvents[this.ColMsg.Index, 0].Value = (string)grdEvents[this.ColMsg.Index, 0].Value + msg;
                grdEvents.Rows[0].Selected = true;
                ApplyFilter(grdEvents.Rows[0]);

                Application.DoEvents();
            }
        }

        private void grdEvents_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                MessageBox.Show(
                    this,
                    "Hora: " + grdEvents[ColData.Index, e.RowIndex].Value?.ToString() + "\r\n\r\nMensagem: " + grdEvents[ColMsg.Index, e.RowIndex].Value?.ToString(),
                    "NordaTor Tracer",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );
            }
        }

        private void cmdTop_Click(object sender, EventArgs e)
        {
            if (this.TopMost != cmdTop.Checked)
            {
                this.TopMost = cmdTop.Checked;
            }
        }

        /// <summary>
        /// Copies the TopMost value set before the form was shown into the toggle, so the button
        /// starts in step with the window.
        /// </summary>
        private void frmTraceListener_Load(object sender, EventArgs e)
        {
            cmdTop.Checked = this.TopMost;
        }

        private void frmTraceListener_Activated(object sender, EventArgs e)
        {
            if (cmdTop.Checked)
            {
                TopMost = true;
            }
        }

        private void ApplyFilter()
        {
            foreach (DataGridViewRow Gr in grdEvents.Rows)
            {
                ApplyFilter(Gr);
            } 
        }

        private void ApplyFilter(DataGridViewRow row)
        {
            // A case-sensitive substring match on the message column. An empty filter text matches
            // every row.
            row.Visible = row.Cells[1].Value.ToString().Contains(txtFilter.Text);
        }

        private void txtFilter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
            {
                this.ApplyFilter();
            }
        }

        private void cmdCopy_Click(object sender, EventArgs e)
        {
            var sb = new StringBuilder();

            // RowCount includes rows hidden by the filter, so the copy holds every message, one
            // tab-separated line per row. With no rows, nothing is copied and no message is shown.
            for (int r = 0; r < grdEvents.RowCount; r++)
            {
                for (int c = 0; c < grdEvents.ColumnCount; c++)
                {
                    sb.Append(grdEvents[c, r].FormattedValue);
                    if (c < grdEvents.ColumnCount - 1)
                    {
                        sb.Append("\t");
                    }
                }
                sb.AppendLine();
            }

            
            var sText = sb.ToString();
            if (sText.Length > 0)
            {
                Clipboard.SetText(sText);
                MessageBox.Show(
                   this,
                   "All messages copied to clipboard!",
                   "NordaTor Tracer",
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Asterisk
               );
            }
        }
    }
}
