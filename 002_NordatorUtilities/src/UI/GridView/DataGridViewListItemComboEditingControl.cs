/*
 * Drop-down list editor for DataGridViewListItemComboCell, plus the event data the cell sends when
 * the selection changes. The editor turns the chosen ListItem into its Value as text for the grid
 * to parse, and marks the current cell dirty whenever the selection or the value changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    public class ListItemEventArgs : EventArgs
    {
        public ListItem item;
        public ComboBox combo;
        public ListItemEventArgs(ListItem li, ComboBox combo)
        {
            this.item = li;
            this.combo = combo;
        }
    }

    public class DataGridViewListItemComboEditingControl : FlatComboBox, IDataGridViewEditingControl
    {

        protected int rowIndex;
        protected DataGridView dataGridView;
        protected bool valueChanged;

        /// <summary>
        /// A list-only flat combo that shows up to 20 items, so the user can pick only codes
        /// already in the list.
        /// </summary>
        public DataGridViewListItemComboEditingControl()
        {
            AutoFit = true;
            MaxDropDownItems = 20;
            DropDownStyle = ComboBoxStyle.DropDownList;
            FlatStyle = FlatStyle.Flat;
        }
        
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            NotifyDataGridViewOfValueChange();
        }

        /// <summary>
        /// Marks the grid's current cell dirty so the edit gets committed.
        /// </summary>
        protected virtual void NotifyDataGridViewOfValueChange()
        {
            valueChanged = true;
            if (dataGridView != null)
                dataGridView.NotifyCurrentCellDirty(true);
        }

        #region IDataGridViewEditingControl Members

        public Cursor EditingPanelCursor
        {
            get { return Cursors.IBeam; }
        }

        public DataGridView EditingControlDataGridView
        {
            get { return dataGridView; }
            set { dataGridView = value; }
        }

        public object EditingControlFormattedValue
        {
            // No selection gives DBNull; otherwise it gives the item's Value as text, which the
            // cell's ParseFormattedValue turns into an int, or into DBNull for 0.
            get { return SelectedIndex < 0 ? DBNull.Value : (object)(SelectedItem as ListItem).Value.ToString(); }
            set {
                // A non-numeric value selects nothing, and the cell is marked dirty in every case.
                if (value != null && value != DBNull.Value)
                {
                    int ix;
                    if (int.TryParse(value.ToString(), out ix))
                        ListItem.SelectByValue(this, ix);
                }
                NotifyDataGridViewOfValueChange();
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Home, End, Up and Down stay with the combo for moving through its items; other keys
            // go to it only when the grid doesn't want them.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.End:
                case Keys.Home:
                case Keys.Up:
                case Keys.Down:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // Calls Win32.DropDownCombo with this control when editing starts; selectAll is not
            // used.
            Win32.DropDownCombo(this);
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public int EditingControlRowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.ForeColor = dataGridViewCellStyle.ForeColor;
            this.BackColor = dataGridViewCellStyle.BackColor;
        }

        public bool EditingControlValueChanged
        {
            get { return valueChanged; }
            set { valueChanged = value; }
        }

        #endregion

    }
}
