/*
 * Combo box with the flat look of the other Flat controls: after each WM_PAINT the native frame is
 * painted over with a one-pixel border and a flat drop-down button as wide as a vertical scroll
 * bar. With AutoFit the list opens at least as wide as its widest item text, and every width change
 * made here is announced through OnDropDownWidthChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
    public class FlatComboBox : ComboBox
    {
        private const int WM_PAINT = 0x000F;

        public FlatComboBox()
        {
        }

        /// <summary>
        /// When true, AdjustDropDownWidth runs each time the list opens.
        /// </summary>
        [Browsable(true), DefaultValue(false),
        Category("Behavior"), Description("Widens the drop-down list to its widest item when it opens.")]
        public bool AutoFit
        {
            get;
            set;
        }

        /// <summary>
        /// Read through SelectedIndex, so a subclass that overrides SelectedIndex gets its own
        /// item; .NET's ComboBox does so, Mono's reads its own field.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new object SelectedItem
        {
            get { return SelectedIndex == -1 ? null : Items[SelectedIndex]; }
            set { base.SelectedItem = value; }
        }

        /// <summary>
        /// In drop-down list style the text is that of SelectedItem above, for the same reason.
        /// </summary>
        public override string Text
        {
            get { return DropDownStyle == ComboBoxStyle.DropDownList && SelectedItem != null ? GetItemText(SelectedItem) : base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// Width in pixels of the widest item text in the current font.
        /// </summary>
        public virtual int GetLargestTextExtent()
        {
            int largest = 0;
            using (Graphics g = this.CreateGraphics())
            {
                foreach (object item in Items)
                    largest = Math.Max(largest, (int)g.MeasureString(GetItemText(item), Font).Width);
            }
            return largest;
        }

        /// <summary>
        /// Same rule as DataGridViewComboBoxColumnExt: the widest text plus 25 for padding, border
        /// and button, plus the scroll bar when there are more items than MaxDropDownItems, and
        /// never narrower than the control itself.
        /// </summary>
        public void AdjustDropDownWidth()
        {
            int width = GetLargestTextExtent() + 5 + 2 + 18;
            if (Items.Count > MaxDropDownItems)
                width += SystemInformation.VerticalScrollBarWidth;
            width = Math.Max(width, Width);

            if (width != DropDownWidth)
            {
                DropDownWidth = width;
                OnDropDownWidthChanged();
            }
        }

        /// <summary>
        /// Called after FlatComboBox has changed DropDownWidth.
        /// </summary>
        protected virtual void OnDropDownWidthChanged()
        {
        }

        protected override void OnDropDown(EventArgs e)
        {
            if (AutoFit)
                AdjustDropDownWidth();
            base.OnDropDown(e);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // Painted after the base handler: the second pixel of the native frame in BackColor,
            // the flat button on the right, and the one-pixel border in ActiveBorder around all.
            if (m.Msg == WM_PAINT)
            {
                using (Graphics g = this.CreateGraphics())
                {
                    using (Pen pen = new Pen(this.BackColor))
                        g.DrawRectangle(pen, 1, 1, Width - 3, Height - 3);
                    ControlPaint.DrawComboButton(g,
                        new Rectangle(Width - SystemInformation.VerticalScrollBarWidth - 1, 1, SystemInformation.VerticalScrollBarWidth, Height - 2),
                        Enabled ? ButtonState.Flat : ButtonState.Flat | ButtonState.Inactive);
                    ControlPaint.DrawBorder(g, this.ClientRectangle, SystemColors.ActiveBorder, ButtonBorderStyle.Solid);
                }
            }
        }
    }
}
