/*
 * Defines a grid column whose cells are DataGridViewFlagCheckComboBoxCell instances. It adds a
 * DisplayType setting that the cell and its editing control read to choose how checked items are
 * shown. The CellTemplate setter throws InvalidCastException for any other non-null cell type.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewFlagCheckComboBoxColumn : DataGridViewCheckComboBoxColumn
    {
        /// <summary>
        /// BuildSelectedItems shows the checked items' descriptions joined by "; ". ValuesSum shows
        /// the bitwise OR of their values as one number.
        /// </summary>
        public enum CheckComboBoxDisplayType { BuildSelectedItems, ValuesSum };

        [Browsable(true), DefaultValue(CheckComboBoxDisplayType.BuildSelectedItems)]
        public CheckComboBoxDisplayType DisplayType { get; set; }

        public DataGridViewFlagCheckComboBoxColumn()
            : base(new DataGridViewFlagCheckComboBoxCell()) { }

        public override DataGridViewCell CellTemplate
        {
            get { return base.CellTemplate; }
            set
            {
                // Ensure that cell template is always based upon DataGridViewFlagCheckComboBoxCell.
                if ((value != null) && (!(typeof(DataGridViewFlagCheckComboBoxCell).IsAssignableFrom(value.GetType()))))
                    throw new System.InvalidCastException("Cell type is not based upon the DataGridViewFlagCheckComboBoxCell.");
                base.CellTemplate = value;
            }
        }
    }
}
