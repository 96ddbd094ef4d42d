/*
 * Provides a property grid drop-down for enumeration properties. EditValue fetches the editor
 * service and lists the enum's values, sorted by name if the property carries SortByEnumName. When
 * the property carries FlagsAttribute it shows a CheckedListBox whose checked items are OR-ed
 * together; otherwise it shows a ListBox that closes as soon as an item is picked. The service
 * reference is kept in a field so the selection handler can close the drop-down.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Security.Permissions;
using System.Linq;

namespace Nordator.Utilities.UI
{
    /// <summary>
    /// Marker only: EditValue checks whether the edited property has it and reads nothing from it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SortByEnumName : Attribute
    {
        public SortByEnumName()
        {
        }
    }
    public class EnumEditor: UITypeEditor
    {
        #region Variaveis privadas
        IWindowsFormsEditorService m_objService;
        #endregion

        #region Métodos privados
        /// <summary>
        /// Closes the drop-down as soon as the list box selection changes, which ends the
        /// DropDownControl call in EditValue.
        /// </summary>
        void ItemSelected(object sender, EventArgs e)
        {
            if (m_objService != null)
                //--- close the dropdown
                m_objService.CloseDropDown();
        }
        
        #endregion

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            //--- we want a dropdown editor
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Lets the user resize the drop-down list.
        /// </summary>
        public override bool IsDropDownResizable
        {
            get
            {
                return true;
            }
        }

        [PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            //--- we need the IWindowsFormsEditorService and a valid context instance
            if (context != null && context.Instance != null && provider != null)
            {
                m_objService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (m_objService != null)
                {
                    //--- get the enum value - the type is stored on the edited object
                    Type type = context.PropertyDescriptor.PropertyType;
                    type.GetCustomAttributes(false);
                    // Values in the order Enum.GetValues returns them.
                    IEnumerable<Enum> items = from Enum e in Enum.GetValues(type) select e;
                    if (context.PropertyDescriptor.Attributes.Cast<Attribute>().Where(a => a is SortByEnumName).Any())
                    {
                        // The sort key for -2, -1 and 0 is a run of one, two or three 'a'
                        // characters, which keeps those three in numeric order among themselves;
                        // every other value sorts by its name.
                        items = from e in items orderby (Convert.ToInt32(e) >= -2 && Convert.ToInt32(e) <= 0) ? new String('a', 3 + Convert.ToInt32(e)) : e.ToString() select e; //--- alfabetical instead of numerical
                    }

                    //--- enum is a flag...use CheckedListBox control
                    if (context.PropertyDescriptor.Attributes.Cast<Attribute>().Where(a => a is System.FlagsAttribute).Any())
                    {
                        // The flags test looks at the property's attributes, not at the enum type;
                        // CheckOnClick toggles a box with a single click.
                        CheckedListBox cmbbox = new CheckedListBox();
                        cmbbox.BorderStyle = BorderStyle.None;
                        cmbbox.CheckOnClick = true;

                        int maxw = 0;
                        using (Graphics graphics = cmbbox.CreateGraphics())
                        {
                            foreach (Enum itm in items)
                            {
                                int itV = Convert.ToInt32(itm);
                                // Only positive values are listed, so a zero or negative member
                                // never gets a box; an item is checked when all its bits are set,
                                // e.g. value 5 checks 1 and 4 but not 2.
                                if (itV > 0)
                                {
                                    bool isChecked = ((int)value & itV) == itV;
                                    cmbbox.Items.Add(itm, isChecked);
                                    maxw = Math.Max(maxw, (int)(graphics.MeasureString(itm.ToString(), cmbbox.Font).Width));
                                }
                            }
                        }
                        // Width of the longest name, capped at 300 pixels; height shows at most 15
                        // rows and shrinks to the item count, e.g. 4 items give 4 rows.
                        cmbbox.Width = Math.Min(300, maxw);
                        cmbbox.Height = cmbbox.ItemHeight * 15;									// 15 --- number of rows to show
                        if (cmbbox.Height > cmbbox.Items.Count * cmbbox.ItemHeight)				// adjust height if not mutliple of itemheitght
                            cmbbox.Height = cmbbox.Items.Count * cmbbox.ItemHeight;
                        // Blocks until the drop-down closes; with no selection handler the list
                        // stays open for several checks.
                        m_objService.DropDownControl(cmbbox);
                        //--- get the flags...
                        Int32 fl = 0;
                        // Checked items are OR-ed together, e.g. 1 and 4 give 5; with none checked
                        // the result is 0.
                        for (int i = 0; i < cmbbox.CheckedItems.Count; i++)
                        {
                            int itV = Convert.ToInt32(cmbbox.CheckedItems[i]);
                            fl = fl | itV;
                        }
                        cmbbox.Dispose();
                        value = Enum.ToObject(type, fl);
                    }
                    else //--- not a flag...use ListBox control
                    {
                        ListBox lstbox = new ListBox();
                        lstbox.BorderStyle = BorderStyle.None;
                        int maxw = 0;
                        using (Graphics graphics = lstbox.CreateGraphics())
                        {
                            foreach (Enum itm in items)
                            {
                                lstbox.Items.Add(itm);
                                maxw = Math.Max(maxw, (int)(graphics.MeasureString(itm.ToString(), lstbox.Font).Width));
                            }
                        }
                        lstbox.Width = Math.Min(300, maxw);
                        lstbox.Height = lstbox.ItemHeight * 15;									// 15 --- number of rows to show
                        // The current value is selected before the handler is attached, so this
                        // initial selection does not close the drop-down; a value that is not in
                        // the list leaves nothing selected.
                        lstbox.SelectedIndex = lstbox.Items.IndexOf(value);
                        lstbox.SelectedIndexChanged += new EventHandler(this.ItemSelected);
                        if (lstbox.Height > lstbox.Items.Count * lstbox.ItemHeight)				// adjust height if not mutliple of itemheitght
                            lstbox.Height = lstbox.Items.Count * lstbox.ItemHeight;
                        m_objService.DropDownControl(lstbox);
                        // The chosen item is converted back by name; closing without a selection
                        // keeps the old value.
                        if (lstbox.SelectedItem != null)
                            value = Enum.Parse(type, Convert.ToString(lstbox.SelectedItem));
                        lstbox.Dispose();
                    }
                }
            }
            return value;
        }
    }
}
