/*
 * Stores a multi-choice selection as a semicolon-separated string of integer ids and turns it into
 * readable names for display. When editing begins, the cell copies the owning column's settings
 * into the editing control and hands it the raw stored ids. The control later returns a new id
 * string, which ParseFormattedValue passes through unchanged. The display text is rebuilt on every
 * format by looking up each id, either in the column's DataSource through a BindingSource or in
 * its Items list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Data;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewCheckComboBoxCell : DataGridViewTextBoxCell
    {
        public DataGridViewCheckComboBoxCell()
        { 
        }
        
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue
            , DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            // Both casts expect the grid's editing control and the owning column to be the
            // check-combo types named by EditType and by the column class.
            var editingControl = this.DataGridView.EditingControl as DataGridViewCheckComboBoxEditingControl;
            var column = this.OwningColumn as DataGridViewCheckComboBoxColumn;

            editingControl.DisplayMember = column.DisplayMember ?? "Description";
            editingControl.ValueMember = column.ValueMember ?? "Value";
            // The data source is set before the checked values below, so the stored ids can be
            // matched against items that are already loaded. A DataSource on the column takes
            // precedence over Items.
            editingControl.DataSource = column.DataSource ?? column.Items;
            editingControl.MaxDropDownItems = column.MaxDropDownItems;

            if (column.AutoFitComboItems)
            {
                editingControl.AdjustDropDownWidth();
            }
            else
            {
                editingControl.DropDownWidth = editingControl.Width = column.Width;
            }
            // Passes the raw stored string, such as "3;7", rather than the display names, because
            // the control's setter splits it back into ids.
            editingControl.EditingControlFormattedValue = this.GetValue(rowIndex);     
        }

        public override System.Type EditType
        {
            get
            {
                return typeof(DataGridViewCheckComboBoxEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(string);
            }
        }
        
        public override object ParseFormattedValue(object formattedValue,
            DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter,
            TypeConverter valueTypeConverter)
        {
            // A cleared selection arrives from the editing control as DBNull and is stored as the
            // style's DataSourceNullValue. Strings are kept exactly as given, and any other object
            // is converted through ToString before the base parse.
            if (formattedValue == null || formattedValue == DBNull.Value)
            {
                return cellStyle.DataSourceNullValue;
            }

            if (formattedValue is string)
            {
                return formattedValue;
            }

            return base.ParseFormattedValue(formattedValue.ToString(), cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        protected override object GetFormattedValue(object value, int rowIndex
            , ref DataGridViewCellStyle cellStyle
            , TypeConverter valueTypeConverter
            , TypeConverter formattedValueTypeConverter
            , DataGridViewDataErrorContexts context)
        {
            var valor = new StringBuilder();
            
            if (value != null && value != DBNull.Value)
            {
                var column = (DataGridViewCheckComboBoxColumn)this.OwningColumn;
                var valueMember = column.ValueMember ?? "Value";
                var displayMember = column.DisplayMember ?? "Description";
                // Each part must parse as an int; empty or non-numeric parts are skipped without
                // error. Example: the value "3;7" with Items 3=Red and 7=Blue gives "Red; Blue",
                // in the order of the stored ids, and "3;3" gives "Red; Red".
                var itens = value.ToString().Split(';');

                foreach (var itemValue in itens)
                {
                    int id;
                    if (int.TryParse(itemValue, out id))
                    {
                        if (column.DataSource != null)
                        {
                            // A new BindingSource is built for every id, so each id scans the
                            // whole source, and disposed after it. Wrapping the source this way
                            // lets tables, views and lists all be enumerated the same way.
                            using var items = new BindingSource();
                            items.DataSource = column.DataSource;

                            foreach (var itemBind in items)
                            {
                                Type itemType = null;
                                if (itemType == null) itemType = itemBind.GetType();

                                // DataRowView items are read by column name; any other item is
                                // read by reflection on the properties named by ValueMember and
                                // DisplayMember.
                                if (itemType == typeof(DataRowView))
                                {
                                    DataRowView row = (DataRowView)itemBind;
                                    // The comparison is on text, so a bound value of 7 matches id
                                    // 7, while a bound value of "07" would not.
                                    if (row[valueMember].ToString() == id.ToString())
                                    {
                                        if (valor.Length > 0) valor.Append("; ");
                                        valor.Append(row[displayMember].ToString());
                                    }
                                }
                                else
                                {
                                    PropertyInfo propertyInfo = itemType.GetProperty(valueMember);
                                    if (propertyInfo.GetValue(itemBind, null)?.ToString() == id.ToString())
                                    {
                                        if (valor.Length > 0) valor.Append("; ");
                                        propertyInfo = itemType.GetProperty(displayMember);
                                        valor.Append(propertyInfo.GetValue(itemBind, null)?.ToString());
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The Items path matches on the integer Value and takes the first
                            // match; an id that is not in the list adds nothing.
                            var item = column.Items.Find(p => p.Value == id);
                            if (item != null)
                            {
                                if (valor.Length > 0) valor.Append("; ");
                                valor.Append(item.Description);
                            }
                        }
                    }
                }
            }

            // A null, DBNull or empty value, or one with no matching ids, formats as an empty
            // string.
            return valor.ToString();        
        }

    }
}
