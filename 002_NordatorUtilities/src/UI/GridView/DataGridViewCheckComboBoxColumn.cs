/*
 * Defines a grid column whose cells show several options chosen from a fixed list or from a bound
 * data source. The column only holds settings: the item list, the data source, the member names,
 * the dropdown size and the auto-fit flag. DataGridViewCheckComboBoxCell reads these settings to
 * build its display text and to set up its editing control each time editing starts. A changed
 * setting therefore takes effect at the next edit or repaint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewCheckComboBoxColumn : DataGridViewColumn
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
         Browsable(false),
         DefaultValue(null)]
        public List<ListItem> Items { get; set; }

        [DefaultValue(null)]
        public string DisplayMember { get; set; }

        [DefaultValue(null)]
        public string ValueMember{ get; set; }

        [AttributeProvider(typeof(IListSource)),
         RefreshProperties(RefreshProperties.Repaint),
         DefaultValue(null)]
        public object DataSource { get; set; }

        [DefaultValue(20)]
        public int MaxDropDownItems { get; set; }

        /// <summary>
        /// Ajusta o tamanho dos itens dropdown para caber o item mais largo
        /// </summary>
        [DefaultValue(true)]
        public bool AutoFitComboItems { get; set; }

        public DataGridViewCheckComboBoxColumn()
            : base(new DataGridViewCheckComboBoxCell())
        {
            // Both constructors set the same defaults as the DefaultValue attributes, so the
            // designer treats untouched properties as defaults. Null member names make the cell
            // fall back to "Value" and "Description".
            this.Items = new List<ListItem>();
            this.DisplayMember = this.ValueMember = null;
            this.MaxDropDownItems = 20;        
            this.AutoFitComboItems = true;
        }

        protected DataGridViewCheckComboBoxColumn(DataGridViewCell cell)
            : base(cell)
        {
            this.Items = new List<ListItem>();
            this.DisplayMember = this.ValueMember = null;
            this.MaxDropDownItems = 20;
            this.AutoFitComboItems = true;
        }
       
        /// <summary>
        /// Appends to Items, which the cell uses only while DataSource is null.
        /// </summary>
        public void AddItem(int valor, string descricao)
        {
            this.Items.Add(new ListItem(valor, descricao));
        }
             
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }

            set
            {
                // A null template is accepted. Any other template must pass this assignability
                // check against DataGridViewCheckComboBoxCell, or an InvalidCastException is
                // thrown before the base template changes.
                if (value != null
                    && !typeof(DataGridViewCheckComboBoxCell).IsAssignableFrom(value.GetType()))
                {
                    throw new InvalidCastException("Cell type is not based upon the DataGridViewCheckComboBoxCell.");
                }

                base.CellTemplate = value;
            }
        }
    }
}
