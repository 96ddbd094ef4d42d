/*
 * A grid column for flat text cells. Its ValidationType, MaxInputLength and MultiLine settings are
 * kept in fields and, on each change, pushed to the cell template and to the cell in this column
 * of every existing row. Cells left unset read the column's values in
 * DataGridViewFlatTextBoxCell.InitializeEditingControl. Clone copies the three settings into the
 * new column.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewFlatTextBoxColumn : DataGridViewColumn
    {
        /// <summary>
        /// These field defaults match the DefaultValue attributes, so the designer treats untouched
        /// properties as default and does not serialize them.
        /// </summary>
        private eValidationType valType = eValidationType.Text;
        private bool multiLine = false;
        private int maxLength = 0;

        public DataGridViewFlatTextBoxColumn() : base(new DataGridViewFlatTextBoxCell())
        {
            // The base DataGridViewColumn is not sortable by default. Automatic lets a header
            // click sort rows by this column.
            SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        }

        private static DataGridViewTriState TriBool(bool value)
        {
            return value ? DataGridViewTriState.True : DataGridViewTriState.False;
        }

        public override DataGridViewCell CellTemplate
        {
            get { return base.CellTemplate; }
            set
            {
                // Ensure that cell template is always based upon
                // DataGridViewFlatTextBoxCell.
                if ((value != null) && (!typeof(DataGridViewFlatTextBoxCell).IsAssignableFrom(value.GetType())))
                {
                    throw new System.InvalidCastException("Cell type is not based upon the MaskedTextBoxCell.");
                }
                base.CellTemplate = value;
            }
        }

        [DefaultValue(eValidationType.Text)]
        public virtual eValidationType ValidationType
        {
            get { return valType; }
            set
            {
                // The loop casts Cells[this.Index] in every row, so each row must hold a
                // DataGridViewFlatTextBoxCell in this column or the setter throws.
                if (valType != value)
                {
                    valType = value;
                    ((DataGridViewFlatTextBoxCell)this.CellTemplate).ValidationType = value;
                    if (this.DataGridView != null)
                    {
                        // Overwrites every existing row's cell, including cells that had their own
                        // value, so setting the column replaces earlier per-cell settings.
                        foreach (var row in this.DataGridView.Rows)
                        {
                            ((DataGridViewFlatTextBoxCell)((DataGridViewRow)row).Cells[this.Index]).ValidationType = value;
                        }
                    }
                }
            }
        }

        [DefaultValue(0)]
        public virtual int MaxInputLength
        {
            get { return maxLength; }
            set
            {
                if (maxLength != value)
                {
                    // MaxInputLength is the inherited DataGridViewTextBoxCell property, so the
                    // limit is stored on each cell rather than in a cell field.
                    maxLength = value;
                    ((DataGridViewFlatTextBoxCell)this.CellTemplate).MaxInputLength = value;
                    if (this.DataGridView != null)
                    {
                        foreach (var row in this.DataGridView.Rows)
                        {
                            ((DataGridViewFlatTextBoxCell)((DataGridViewRow)row).Cells[this.Index]).MaxInputLength = value;
                        }
                    }
                }
            }
        }

        [DefaultValue(false)]
        public virtual bool MultiLine
        {
            get { return multiLine; }
            set
            {
                if (multiLine != value)
                {
                    multiLine = value;
                    ((DataGridViewFlatTextBoxCell)this.CellTemplate).MultiLine = value;
                    if (this.DataGridView != null)
                    {
                        foreach (var row in this.DataGridView.Rows)
                        {
                            ((DataGridViewFlatTextBoxCell)((DataGridViewRow)row).Cells[this.Index]).MultiLine = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// base.Clone creates a new column of the same type. Each setter then acts only when the
        /// value differs from the clone's field default, and because the clone has no grid yet,
        /// only its template is updated.
        /// </summary>
        public override object Clone()
        {
            DataGridViewFlatTextBoxColumn _ret = base.Clone() as DataGridViewFlatTextBoxColumn;

            _ret.ValidationType = ValidationType;
            _ret.MultiLine = MultiLine;
            _ret.MaxInputLength = MaxInputLength;

            return _ret;
        }
    }
}
