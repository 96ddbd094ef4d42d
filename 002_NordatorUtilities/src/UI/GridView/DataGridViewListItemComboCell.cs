/*
 * Grid cell that stores an integer code and shows the Description of the ListItem whose Value
 * matches it, editing through a drop-down list control. Painting, formatting and preferred size
 * all go through GetItemDescription. InitializeEditingControl fills the editor from Items and
 * selects the stored code, and picking an item raises SelectedItemChanged on the cell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewListItemComboCell : DataGridViewTextBoxCell
    {
        private List<ListItem> items;
        public List<ListItem> Items
        {
            get
            {
                // Items are built on first read and need the owning column to be a
                // DataGridViewListItemComboColumn: with ItemsByCell each cell gets clones of the
                // column's items, otherwise it holds the column's own list, so a change to that
                // list shows in every cell.
                if (items == null)
                {
                    var col = OwningColumn as DataGridViewListItemComboColumn;
                    if (col.ItemsByCell)
                    {
                        items = new List<ListItem>(col.Items.Count);
                        col.Items.ForEach(
                            li => { items.Add((ListItem) li.Clone()); });
                    }
                    else
                        items = col.Items;
                }
                return items;
            }
            set { items = value; }
        }

        public event ListItemEventHandler SelectedItemChanged;

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            // The editor's list is refilled from this cell's items on every edit, then the stored
            // code is selected.
            var c = DataGridView.EditingControl as DataGridViewListItemComboEditingControl;
            c.Items.Clear();
            c.Items.AddRange(Items.ToArray());
            c.EditingControlFormattedValue = GetValue(rowIndex);
            // The handler is attached after the initial selection, so that selection does not
            // raise SelectedItemChanged through it, once however often the grid initializes the
            // same edit again; DetachEditingControl removes it.
            c.SelectedIndexChanged -= ctrl_SelectedIndexChanged;
            c.SelectedIndexChanged += ctrl_SelectedIndexChanged;
        }

        public override void DetachEditingControl()
        {
            // The grid reuses its editing control for the next cell edited, so this cell's
            // handler comes off it when the edit ends.
            var c = DataGridView.EditingControl as DataGridViewListItemComboEditingControl;
            if (c != null)
                c.SelectedIndexChanged -= ctrl_SelectedIndexChanged;
            base.DetachEditingControl();
        }

        public override Type EditType
        {
            get { return typeof(DataGridViewListItemComboEditingControl); }
        }

        /// <summary>
        /// Stored values are integers; ParseFormattedValue turns 0 into DBNull.
        /// </summary>
        public override Type ValueType
        {
            get { return typeof(int); }
        }

        protected override object GetFormattedValue(
            object value,
            int rowIndex,
            ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            // The formatted value is the matching Description, or null when the value is empty or
            // no item matches it.
            return GetItemDescription(value);
        }

        public override object ParseFormattedValue(
            object formattedValue,
            DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter,
            TypeConverter valueTypeConverter)
        {
            // Null, DBNull or the text 0 all store DBNull, so a code of 0 means no value.
            if (formattedValue == null || formattedValue == DBNull.Value || formattedValue.ToString() == "0")
            {
                return DBNull.Value;
            }
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        void ctrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            var ctrl = sender as DataGridViewListItemComboEditingControl;
            if (SelectedItemChanged != null)
                SelectedItemChanged(this, new ListItemEventArgs(ctrl.SelectedItem as ListItem, ctrl));
        }

        /// <summary>
        /// Converts the value to an int and returns the first item with that Value, so with
        /// duplicate codes the first item wins.
        /// </summary>
        private string GetItemDescription(object value)
        {
            if (value != null && value != DBNull.Value)
            {
                var iVal = Convert.ToInt32(value);
                var li = Items.FirstOrDefault(l => l.Value == iVal);
                return li == null ? null : li.Description;
            }
            else
                return null;
        }

        protected override void Paint(
            Graphics graphics,
            Rectangle clipBounds,
            Rectangle cellBounds,
            int rowIndex,
            DataGridViewElementStates cellState,
            object value,
            object formattedValue,
            string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Paints the selection or normal back colour over the clipped cell area, then the
            // border, then the description left-aligned and vertically centred; a code with no
            // matching item leaves the cell blank.
            bool isSelected = ((cellState & DataGridViewElementStates.Selected) != 0);
            using (SolidBrush cellBackground = new SolidBrush(isSelected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
            {
                Rectangle rcClip = cellBounds;
                rcClip.Intersect(clipBounds);
                graphics.FillRectangle(cellBackground, rcClip);
            }
            base.PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

            string desc = GetItemDescription(value);
            if (!string.IsNullOrEmpty(desc))
            {
                using (SolidBrush cellForeground = new SolidBrush(isSelected ? cellStyle.SelectionForeColor : cellStyle.ForeColor))
                {
                    using (StringFormat sf = new StringFormat())
                    {
                        sf.Alignment = StringAlignment.Near;
                        sf.LineAlignment = StringAlignment.Center;
                        graphics.DrawString(desc, cellStyle.Font, cellForeground, cellBounds, sf);
                    }
                }
            }
        }

        protected override Size GetPreferredSize(
            Graphics graphics,
            DataGridViewCellStyle cellStyle,
            int rowIndex,
            Size constraintSize)
        {
            // Height is at least the editing control's height plus 1, and width at least the
            // description's width plus 10; any exception while measuring is ignored and the base
            // size is returned.
            Size preferredSize = base.GetPreferredSize(graphics, cellStyle, rowIndex, constraintSize);
            try
            {
                var ctrl = DataGridView.EditingControl as DataGridViewListItemComboEditingControl;
                if (ctrl != null)
                    preferredSize.Height = Math.Max(ctrl.Height + 1, preferredSize.Height);
                string desc = GetItemDescription(GetValue(rowIndex));
                if (!string.IsNullOrEmpty(desc))
                    preferredSize.Width = Math.Max((int)graphics.MeasureString(desc, cellStyle.Font).Width + 10, preferredSize.Width);
            }
            catch { }
            return preferredSize;
        }
    }
}
