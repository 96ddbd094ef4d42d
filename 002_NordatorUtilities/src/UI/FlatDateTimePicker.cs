/*
 * Date picker with the flat look of the other Flat controls: after each WM_PAINT the native frame
 * is painted over with a one-pixel border.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
    public class FlatDateTimePicker : DateTimePicker
    {
        private const int WM_PAINT = 0x000F;

        public FlatDateTimePicker()
        {
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The second pixel of the native frame goes in BackColor, the outer one in ActiveBorder.
            if (m.Msg == WM_PAINT)
            {
                using (Graphics g = this.CreateGraphics())
                {
                    using (Pen pen = new Pen(this.BackColor))
                        g.DrawRectangle(pen, 1, 1, Width - 3, Height - 3);
                    ControlPaint.DrawBorder(g, this.ClientRectangle, SystemColors.ActiveBorder, ButtonBorderStyle.Solid);
                }
            }
        }
    }
}
