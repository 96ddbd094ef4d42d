/*
 * Image column whose cells draw nothing, instead of the standard missing-image picture, when their
 * value is null or the row is the new-row placeholder.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewNullableImageColumn : DataGridViewImageColumn
    {
        public DataGridViewNullableImageColumn(bool valuesAreIcons)
            : this()
        {
            this.ValuesAreIcons = valuesAreIcons;
        }

        public DataGridViewNullableImageColumn()
        {
            this.Image = null;
            // With NullValue set to null, null cells draw blank. The template set next supplies a
            // blank value for the new row.
            this.DefaultCellStyle.NullValue = null;
            this.CellTemplate = new DataGridViewNullableImageCell();
        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                if (value != null
                    && !typeof(DataGridViewNullableImageCell).IsAssignableFrom(value.GetType()))
                    throw new InvalidCastException("The CellTemplate has to derive from DataGridViewNullableImageCell.");
                base.CellTemplate = value;
            }
        }
    }
}
