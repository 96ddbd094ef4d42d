/*
 * A text cell that carries optional per-cell validation and multi-line settings and hands them to
 * the flat editing control when editing begins. A null setting means the cell has no value of its
 * own, so the column's value is used instead.
 */
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    internal class DataGridViewFlatTextBoxCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Null means not set on this cell. The DataGridViewFlatTextBoxColumn setters assign
        /// concrete values here for the template and existing rows.
        /// </summary>
        private eValidationType? valType;
        private bool? multiLine;

        public DataGridViewFlatTextBoxCell() : base() { }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            DataGridViewFlatTextBoxEditingControl ctl = DataGridView.EditingControl as DataGridViewFlatTextBoxEditingControl;
            DataGridViewFlatTextBoxColumn col = OwningColumn as DataGridViewFlatTextBoxColumn;
            if (ctl != null)
            {
                // The cell's own setting wins over the column's. If neither exists (unset, and not
                // in a flat column), the control keeps whatever value it already holds, because
                // the grid reuses one editing control per type.
                if (this.ValidationType.HasValue)
                    ctl.ValidationType = this.ValidationType.Value;
                else if (col != null)
                    ctl.ValidationType = col.ValidationType;

                // A true value sets AcceptsReturn, which EditingControlWantsInputKey reads to keep
                // Enter, Up and Down inside the text box.
                if (this.MultiLine.HasValue)
                    ctl.AcceptsReturn = this.MultiLine.Value;
                else if (col != null)
                    ctl.AcceptsReturn = col.MultiLine;

                // A null initial value leaves Text as the base call left it.
                if (initialFormattedValue != null)
                    ctl.Text = initialFormattedValue.ToString();
            }
        }

        public override System.Type EditType { get { return typeof(DataGridViewFlatTextBoxEditingControl); } }

        public virtual eValidationType? ValidationType
        {
            get { return valType; }
            set { valType = value; }
        }

        public virtual bool? MultiLine
        {
            get { return multiLine; }
            set { multiLine = value; }
        }
    }
}
