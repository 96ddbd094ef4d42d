/*
 * Image cell used by DataGridViewImageButtonColumn that holds its own normal, hover, pressed and
 * read-only pictures and decides which picture to draw. Formatting applies the column's new-row
 * rule and the read-only state before looking at the stored value. It falls back to the column's
 * pictures when the cell's own are null.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewImageButtonCell : DataGridViewImageCell
    {
        #region Additional Properties

        public new DataGridViewImageButtonColumn OwningColumn
        {
            get
            {
                // A cell placed in a column of another type makes this cast throw.
                return (DataGridViewImageButtonColumn)base.OwningColumn;
            }
        }

        public override bool ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                // Repaints only on a real change, so when the column re-applies read-only to every
                // row, unchanged cells are not invalidated.
                if (base.ReadOnly != value)
                {
                    base.ReadOnly = value;
                    if (this.DataGridView != null)
                        this.DataGridView.InvalidateCell(this);
                }
            }
        }

        public override object DefaultNewRowValue
        {
            get
            {
                // Returning null here lets the column's NewRowBehavior decide what the placeholder
                // row shows.
                return null;
            }
        }

        #endregion

        #region Value fetching modifications

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            //Check for exceptions to the normal image behavior.
            bool isNewRow = rowIndex == this.DataGridView.NewRowIndex || rowIndex < 0;
            // The row being formatted is rowIndex, as a shared cell's own RowIndex is -1; a
            // rowIndex below zero is treated like the new row.
            // Example: with HideImage, the placeholder row formats to null and draws nothing.
            if (isNewRow && OwningColumn.NewRowBehavior == DataGridViewImageButtonColumn.eNewRowBehavior.HideImage)
                return null;

            // The read-only state takes precedence over the stored value, so a hover or pressed
            // picture never shows on a read-only cell.
            if (ReadOnly || (isNewRow && OwningColumn.NewRowBehavior == DataGridViewImageButtonColumn.eNewRowBehavior.ShowReadOnlyImage))
                return ImageReadOnly ?? OwningColumn.ImageReadOnly;

            //If no icon is set, fall back on the Column's icon
            //Note: This is handled automatically when the icon is stored as base.Value
            //Corner-case: Not using icons, but showing an image
            if (value == null && !ValueIsIcon)
                return OwningColumn.Image;

            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        #endregion

        #region Custom Properties

        public Image Image { get; set; }

        public Image ImageMouseOver { get; set; }

        public Image ImageMouseClick { get; set; }

        public Image ImageReadOnly { get; set; }

        #endregion
    }
}
