/*
 * Adapts FlatCheckComboBox so a DataGridView can host it as the editor for check-combo cells. The
 * grid reads and writes the selection through EditingControlFormattedValue as a
 * semicolon-separated id string. Every change of a tick marks the grid's current cell dirty, so
 * the edit gets committed. This happens whether the user changes the tick or the value is set in
 * code.
 */
using System;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewCheckComboBoxEditingControl : FlatCheckComboBox, IDataGridViewEditingControl
    {
        public DataGridViewCheckComboBoxEditingControl()
        {
        }

        protected override void OnItemCheckChanged(int index, object item)
        {
            // Runs the base handling first, then flags the change so the grid will commit the new
            // selection.
            base.OnItemCheckChanged(index, item);

            this.NotifyDataGridViewOfValueChange();
        }
   
        protected virtual void NotifyDataGridViewOfValueChange()
        {
            // The flag is set even when no grid is attached. The grid relies on the flag and on
            // NotifyCurrentCellDirty to know that the cell must be saved.
            this.EditingControlValueChanged = true;
            if (this.EditingControlDataGridView != null)
            {
                
                this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
            }
        }

        #region IDataGridViewEditingControl Members

        public Cursor EditingPanelCursor
        {
            get
            {
                return Cursors.IBeam;
            }
        }

        public DataGridView EditingControlDataGridView { get; set; }
        
        public virtual object EditingControlFormattedValue
        {
            get
            {
                var valor = this.GetCheckedValuesAsString(true, ";");
                // An empty selection is reported as DBNull, which the cell's ParseFormattedValue
                // turns into the style's DataSourceNullValue.
                if (valor.Length == 0) return DBNull.Value;
                else return valor;
            }
            set
            {
                // All ticks are cleared first, so ticks from a previously edited row do not carry
                // over. A null or DBNull value leaves nothing ticked, and setting a value also
                // marks the cell dirty.
                this.SetCheckToAll(false);                
                if (value != null && value != DBNull.Value)
                {
                    this.SetCheckedValues(value.ToString().Split(';'), true);
                }

                this.NotifyDataGridViewOfValueChange();                    
            }
        }
        
        public virtual object GetEditingControlFormattedValue(
            DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }


        public bool EditingControlWantsInputKey(
            Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                {
                    // Once the selection has changed, the control keeps the paging keys for
                    // itself. Otherwise it takes a key, like every other key, only when the grid
                    // does not want it.
                    if (this.EditingControlValueChanged)
                    {
                        return true;
                    }
                    else
                    {
                        return !dataGridViewWantsInputKey;
                    }
                }
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // The selectAll flag is ignored.
            this.SetDropDown();
        }

        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                return false;
            }
        }

        public int EditingControlRowIndex
        {
            get;
            set;
        }

        public void ApplyCellStyleToEditingControl(
            DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.ForeColor = dataGridViewCellStyle.ForeColor;
            this.BackColor = dataGridViewCellStyle.BackColor;
        }

        public bool EditingControlValueChanged
        {
            get;
            set;
        }

        #endregion

    }
}
