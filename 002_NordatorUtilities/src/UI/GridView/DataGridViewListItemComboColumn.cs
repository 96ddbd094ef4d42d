/*
 * Column of integer-coded cells shown through descriptions from a ListItem list; its cells are
 * DataGridViewListItemComboCell.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewListItemComboColumn : DataGridViewColumn
    {
        /// <summary>
        /// When true, each cell copies the column's items on first use instead of sharing the
        /// column's list.
        /// </summary>
        [Category("Behaviour"), DefaultValue(false),
         Description("Each cell has its own list of items")]
        public bool ItemsByCell { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public List<ListItem> Items { get; set; }

        public DataGridViewListItemComboColumn()
            : base(new DataGridViewListItemComboCell())
        {
            Items = new List<ListItem>();
        }

        public override DataGridViewCell CellTemplate
        {
            get { return base.CellTemplate; }
            // Setting a non-null template throws InvalidCastException unless its type is
            // assignable from DataGridViewListItemComboCell.
            set
            {
                if (value != null && !value.GetType().IsAssignableFrom(typeof (DataGridViewListItemComboCell)))
                {
                    throw new System.InvalidCastException("Cell type is not based upon the ListItemComboCell.");
                }
                base.CellTemplate = value;
            }
        }
    }
}
