/*
 * A checked list box in which entries can be made uncheckable in two ways: by adding the item
 * object to an internal disabled list, or by adding a CheckedListBoxExItem with Enabled set to
 * false. OnItemCheck cancels check changes for such entries, and OnDrawItem hands base drawing a
 * disabled state with gray text. The data-binding properties are redeclared only to make them
 * visible in the designer and the code editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data.Common;

namespace Nordator.Utilities.UI
{
    public class CheckedListBoxEx : CheckedListBox
    {
        //Lista com os itens desabilitados
        private List<Object> lstDisabledItens = new List<object>();

        //Define se determinado item está habilitado ou não
        public void SetItemEnable(int index, bool enable)
        {
            // Indexes outside the list are ignored without error.
            if (index >= 0 && index < this.Items.Count)
            {
                Object item = this.Items[index];
                SetItemEnable(item, enable);
            }
        }   

        //Define se determinado item está habilitado ou não
        public void SetItemEnable(Object item, Boolean enable)
        {
            if (enable)
            {
                if (lstDisabledItens.Contains(item))
                {
                    lstDisabledItens.Remove(item);
                }
            }
            else
            {
                // The Contains check prevents duplicates, so a single Remove fully re-enables an
                // item.
                if (!lstDisabledItens.Contains(item))
                {
                    lstDisabledItens.Add(item);
                }
            }
        }

        //Limpa todos os itens desabilitados
        public void ClearDisabledItems()
        {
            lstDisabledItens.Clear();
        }

        //Recupera se determinado item está habilitado ou não
        public Boolean GetItemEnabled(int index)
        {
            if (index >= 0 && index < this.Items.Count)
            {
                Object item = this.Items[index];
                return GetItemEnabled(item);
            }

            // An index outside the list reports the item as not enabled.
            return false;
        }

        //Recupera se determinado item está habilitado ou não
        public Boolean GetItemEnabled(Object item)
        {
            // Only this list is checked, so a CheckedListBoxExItem whose Enabled is false still
            // returns true here.
            return !lstDisabledItens.Contains(item);
        }


        /// <summary>
        /// Redeclared with Browsable and EditorBrowsable set to Always; both accessors just pass
        /// through to the base.
        /// </summary>
        [
        BrowsableAttribute(true),
        EditorBrowsableAttribute(EditorBrowsableState.Always)
        ]
        public new Object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {
                base.DataSource = value;
            }
        }

        [
        BrowsableAttribute(true),
        EditorBrowsableAttribute(EditorBrowsableState.Always)
        ]
        public new String DisplayMember
        {
            get
            {
                return base.DisplayMember;
            }
            set
            {
                base.DisplayMember = value;
            }
        }

        [
        BrowsableAttribute(true),
        EditorBrowsableAttribute(EditorBrowsableState.Always)
        ]
        public new String ValueMember
        {
            get
            {
                return base.ValueMember;
            }
            set
            {
                base.ValueMember = value;
            }
        }
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Items that are enabled are drawn with the original arguments unchanged.
            DrawItemEventArgs newE = e;

            if (e.Index >= 0 && e.Index < this.Items.Count)
            {
                Object item = Items[e.Index];

                if (item != null)
                {
                    CheckedListBoxExItem clie = item as CheckedListBoxExItem;

                    if ((clie != null && !clie.Enabled) || (lstDisabledItens.Contains(item)))
                    {
                        // Keeps the graphics, font, bounds and back color but replaces the state
                        // with Disabled alone, dropping selection and focus, and uses GrayText as
                        // the text color.
                        newE = new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, DrawItemState.Disabled, SystemColors.GrayText, e.BackColor);
                    }
                }
            }

            base.OnDrawItem(newE);
        }

        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            Object item = Items[ice.Index];

            if (item != null)
            {
                CheckedListBoxExItem clie = item as CheckedListBoxExItem;

                if (clie != null && !clie.Enabled || (lstDisabledItens.Contains(item)))
                {
                    // Setting NewValue back to CurrentValue cancels the change, and returning
                    // early skips the base call, so ItemCheck handlers never see it.
                    ice.NewValue = ice.CurrentValue;
                    return;
                }
            }

            base.OnItemCheck(ice);
        }
    }

    /// <summary>
    /// Pairs a value with display text and an enabled flag; the list shows Description because
    /// ToString returns it.
    /// </summary>
    public class CheckedListBoxExItem
    {
        public CheckedListBoxExItem(Object item, String description)
            : this(item, description, true)
        {
        }

        public CheckedListBoxExItem(Object item, String description, Boolean enabled)
        {
            this.Item = item;
            this.Description = description;
            this.Enabled = enabled;
        }

        public Object Item { get; set; }
        public String Description { get; set; }
        public Boolean Enabled { get; set; }

        public override string ToString()
        {
            return Description;
        }
    }

}
