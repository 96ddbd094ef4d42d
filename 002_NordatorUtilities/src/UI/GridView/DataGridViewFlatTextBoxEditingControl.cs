/*
 * Hosts a FlatTextBox as the grid's editor for flat text cells by implementing
 * IDataGridViewEditingControl. Every text change, whether typed or set through
 * EditingControlFormattedValue, sets valueChanged and marks the current cell dirty so the grid
 * knows it must commit. The grid reads the edited text back through the formatted-value members
 * and resets the flag through EditingControlValueChanged. EditingControlWantsInputKey decides, key
 * by key, whether the text box or the grid handles navigation, Delete and Enter.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewFlatTextBoxEditingControl : FlatTextBox, IDataGridViewEditingControl
    {
        protected int rowIndex;
        protected DataGridView dataGridView;
        /// <summary>
        /// EditingControlWantsInputKey reads this to keep PageUp and PageDown in the control after
        /// an edit.
        /// </summary>
        protected bool valueChanged = false;

        /// <summary>
        /// Notifies the DataGridView that the contents of the cell have changed.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Typing raises this event, so every keystroke marks the cell dirty.
            NotifyDataGridViewOfValueChange();
        }

        /// <summary>
        /// Notifies the DataGridView that the contents of the cell have changed.
        /// </summary>
        protected virtual void NotifyDataGridViewOfValueChange()
        {
            // dataGridView stays null until the grid assigns EditingControlDataGridView, so
            // changes made before then only set the flag.
            valueChanged = true;
            if (dataGridView != null)
                dataGridView.NotifyCurrentCellDirty(true);
        }

        public Cursor EditingPanelCursor
        {
            get { return System.Windows.Forms.Cursors.IBeam; }
        }

        /// <summary>
        /// Returns the DataGridView that contains the editing control.
        /// </summary>
        public DataGridView EditingControlDataGridView
        {
            get { return dataGridView; }
            set { dataGridView = value; }
        }

        /// <summary>
        /// Returns the current value of the editing control. 
        /// </summary>
        public object EditingControlFormattedValue
        {
            get { return this.Text; }
            set
            {
                // The explicit notify call below marks the cell dirty even when setting Text
                // raises no TextChanged. A null value clears the text.
                this.Text = value != null ? value.ToString() : null;

                NotifyDataGridViewOfValueChange();
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return this.Text;
        }

        /// <summary>
        /// Returns true when the current character represents
        /// an input key that the editing control wants to process.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Returning true keeps the key in the text box. Breaking out falls through to the last
            // line, which gives the key to the grid only when the grid wants it.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Right:
                    // Right goes to the grid only when the caret is at the end with no selection.
                    // In "abc", a caret at 3 lets the grid move to the next cell; a caret at 1
                    // moves the caret.
                    if ((this.SelectionLength == 0 && this.SelectionStart == this.Text.Length))
                        break;
                    return true;
                case Keys.Down:
                    // Up and Down stay in the box only in multi-line mode, where they move between
                    // lines.
                    if (AcceptsReturn)
                        return true;
                    break;
                case Keys.Up:
                    if (AcceptsReturn)
                        return true;
                    break;
                case Keys.Left:
                    // Left mirrors Right: the grid gets it only when the caret is at position 0
                    // with no selection.
                    if (this.SelectionLength == 0 && this.SelectionStart == 0)
                        break;
                    return true;
                case Keys.Home:
                case Keys.End:
                    // Home and End go to the grid when all text is selected, which includes empty
                    // text because 0 equals 0. Otherwise they move the caret.
                    if (this.SelectionLength == this.Text.Length)
                        break;
                    return true;
                case Keys.Next:
                case Keys.Prior:
                    // After an edit, PageUp and PageDown stay in the control, so the grid does not
                    // page away while a change is pending.
                    if (valueChanged)
                        return true;
                    break;
                case Keys.Delete:
                    // Delete stays in the box while there is a selection or a character after the
                    // caret.
                    if (this.SelectionLength > 0 || this.SelectionStart < this.Text.Length)
                        return true;
                    break;
                case Keys.Return:
                    // In multi-line mode Enter stays in the box to insert a line break. Otherwise
                    // the grid uses Enter to commit and move down.
                    if (AcceptsReturn)
                        return true;
                    break;
            }

            // Keys not claimed above go to the control unless the grid wants them.
            return !dataGridViewWantsInputKey;
        }

        /// <summary>
        /// Prepares the currently selected cell for editing.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
                this.SelectAll();
            else
                this.SelectionStart = this.ToString().Length;
        }

        /// <summary>
        /// Indicates whether the editing control needs to be
        /// repositioned when its value changes.
        /// </summary>
        public bool RepositionEditingControlOnValueChange
        {
            // Value changes never resize or move the editor, even when multi-line text grows.
            get { return false; }
        }

        /// <summary>
        /// Returns or sets the row index of the cell being
        /// edited as it is known to the hosted editing control.
        /// </summary>
        public int EditingControlRowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }

        /// <summary>
        /// Prepares the hosted editing control
        /// using the specified style.
        /// </summary>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.ForeColor = dataGridViewCellStyle.ForeColor;
            this.BackColor = dataGridViewCellStyle.BackColor;
            // A TextBox has no vertical alignment, so only the horizontal part of the cell
            // alignment is applied.
            this.TextAlign = translateAlignment(dataGridViewCellStyle.Alignment);
        }

        /// <summary>
        /// Returns or sets a value indicating whether the cell contents have been modified.
        /// </summary>
        public bool EditingControlValueChanged
        {
            get { return valueChanged; }
            set { valueChanged = value; }
        }

        private static HorizontalAlignment translateAlignment(DataGridViewContentAlignment align)
        {
            switch (align)
            {
                case DataGridViewContentAlignment.TopLeft:
                case DataGridViewContentAlignment.MiddleLeft:
                case DataGridViewContentAlignment.BottomLeft:
                    return HorizontalAlignment.Left;
                case DataGridViewContentAlignment.TopCenter:
                case DataGridViewContentAlignment.MiddleCenter:
                case DataGridViewContentAlignment.BottomCenter:
                    return HorizontalAlignment.Center;
                case DataGridViewContentAlignment.TopRight:
                case DataGridViewContentAlignment.MiddleRight:
                case DataGridViewContentAlignment.BottomRight:
                    return HorizontalAlignment.Right;
                default:
                    // NotSet and any other value end up here and throw, so the cell style must
                    // carry an explicit alignment.
                    throw new ArgumentException("Error: Invalid Content Alignment!");
            }
        }
    }
}
