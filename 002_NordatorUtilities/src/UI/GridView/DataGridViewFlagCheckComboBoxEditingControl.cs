/*
 * Edits a flag cell by mapping between an integer mask and the checked state of the drop-down
 * items. Setting the formatted value clears every check, re-checks each item whose bits all lie in
 * the mask, and marks the cell dirty. Reading it returns GetCheckedValuesSum's result, or null
 * when that is not positive. OwningColumn must be assigned before ValuesSum display takes effect
 * here.
 */
using System;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewFlagCheckComboBoxEditingControl : DataGridViewCheckComboBoxEditingControl
    {
        public DataGridViewFlagCheckComboBoxColumn OwningColumn { get; set; }

        public override object EditingControlFormattedValue
        {
            get
            {
                int flags = GetCheckedValuesSum(true);
                return flags > 0 ? flags : (int?)null;
            }
            set
            {
                // Clearing first means a null, non-integer or non-positive value leaves every item
                // unchecked.
                SetCheckToAll(false);

                if (value is int?)
                {
                    int? _value = (int?)value;
                    if (_value > 0)
                    {
                        for (int i = 0; i < Items.Count; i++)
                        {
                            ListItem item = (ListItem)Items[i];

                            // Uses the same all-bits rule as the cell's display: mask 6 checks
                            // items 2 and 4 but not item 1.
                            if (item.Value == (_value & item.Value))
                            {
                                SetChecked(i, true);
                            }
                        }
                    }
                }

                NotifyDataGridViewOfValueChange();
            }
        }

        public override void UpdateCheckedItems()
        {
            // When OwningColumn is null, the base text is used even if the column is set to
            // ValuesSum.
            if (OwningColumn != null && OwningColumn.DisplayType == DataGridViewFlagCheckComboBoxColumn.CheckComboBoxDisplayType.ValuesSum)
            {
                Text = EditingControlFormattedValue != null ? EditingControlFormattedValue.ToString() : String.Empty;
            }
            else
            {
                base.UpdateCheckedItems();
            }
        }
    }
}
