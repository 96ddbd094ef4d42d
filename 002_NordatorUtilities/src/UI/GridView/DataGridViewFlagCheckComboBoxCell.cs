/*
 * Renders a cell whose stored value is an integer bit mask as text, by testing each item of the
 * owning column against that mask. The cell declares int as its value type and names the flag
 * editing control as its editor, so the grid creates that control when editing starts.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewFlagCheckComboBoxCell : DataGridViewCheckComboBoxCell
    {
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The column goes to the editor first, so that the values set by the base show as ValuesSum.
            ((DataGridViewFlagCheckComboBoxEditingControl)this.DataGridView.EditingControl).OwningColumn = this.OwningColumn as DataGridViewFlagCheckComboBoxColumn;
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
        }

        public override Type EditType
        {
            get
            {
                return typeof(DataGridViewFlagCheckComboBoxEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(int);
            }
        }

        /// <summary>
        /// Returns an empty string for null, DBNull, unparsable or non-positive values. Otherwise
        /// it returns the matched descriptions, or under ValuesSum the OR of the matched item
        /// values.
        /// </summary>
        protected override object GetFormattedValue(object value,
            int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            System.Text.StringBuilder selIts = new System.Text.StringBuilder();
            int chkVal = 0;

            if (value != null && value != System.DBNull.Value)
            {
                int _value = 0;
                // A failed parse leaves _value at 0, so text such as "abc" renders as empty
                // instead of throwing.
                Int32.TryParse(value.ToString(), out _value);

                if (_value > 0)
                {
                    var owningColumn = (DataGridViewFlagCheckComboBoxColumn)OwningColumn;

                    foreach (ListItem _item in owningColumn.Items)
                    {
                        // An item matches when all of its bits are set in the mask. With value 5
                        // and items 1, 2 and 4, items 1 and 4 match, giving "A; C" and chkVal 5.
                        // An item whose Value is 0 always matches.
                        if ((_item.Value & _value) == _item.Value)
                        {
                            if (selIts.Length > 0)
                            {
                                selIts.Append("; ");
                            }
                            selIts.Append(_item.Description);
                            chkVal |= _item.Value;
                        }
                    }

                    // chkVal can differ from the stored value because bits that no item covers are
                    // dropped: mask 9 with items 1, 2 and 4 displays 1.
                    if (chkVal > 0 && owningColumn.DisplayType == DataGridViewFlagCheckComboBoxColumn.CheckComboBoxDisplayType.ValuesSum)
                    {
                        selIts.Clear();
                        selIts.Append(chkVal.ToString());
                    }
                }
            }

            return selIts.ToString();
        }
    }
}
