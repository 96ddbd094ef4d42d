/*
 * Draws a radio button whose round box is sized to the control's height minus vertical padding,
 * with the caption in the remaining width. Setting ResizeBox repaints the control, and OnPaint
 * falls back to standard drawing when AutoSize is on, ResizeBox is off or the button appearance is
 * used.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
    /// <summary>
    /// Componente RadioButton cuja caixa pode ser ajustada à altura do controlo.
    /// </summary>
    public class FlatRadioButton : RadioButton
    {
        private bool bResizeBox;

        /// <summary>
        /// Inicializa uma nova instância.
        /// </summary>
        public FlatRadioButton()
        {
        }

        /// <summary>
        /// Obtém ou define se a caixa do RadioButton é ajustada à altura do componente.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("If true, the RadioButton is resized acording to the size of the control")]
        public bool ResizeBox
        {
            get
            {
                return bResizeBox;
            }
            set
            {
                bResizeBox = value;
                Invalidate();
            }
        }

        /// <summary>
        /// System call to paint the control.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Any of these conditions leaves all painting to the base class, so the custom layout
            // applies only to a non-autosized, check-style control with ResizeBox set.
            if (AutoSize || !ResizeBox || Appearance == Appearance.Button)
            {
                base.OnPaint(e);
                return;
            }

            // Only the background comes from the base class, because base.OnPaint would also draw
            // the standard box and text under the custom ones.
            base.OnPaintBackground(e);

            //Draw the button
            int iBoxSize = Height - (Padding.Top + Padding.Bottom);

            // The box is square with side Height minus top and bottom padding: Height 24 with
            // padding 2 and 2 gives a 20x20 box at (Padding.Left, 2), and the text area starts at
            // x Padding.Left + 20.
            var rect = new Rectangle(new Point(Padding.Left, Padding.Top), new Size(iBoxSize, iBoxSize));
            var r = new RectangleF(Padding.Left + iBoxSize, Padding.Top, Width - iBoxSize - Padding.Left - Padding.Right, iBoxSize);
            // ContentAlignment values are distinct bits, so a non-zero AND with the three
            // right-hand values puts the box at the right edge and starts the text at
            // Padding.Left.
            if ((CheckAlign & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) > 0)
            {
                rect = new Rectangle(new Point(Width - Padding.Right - iBoxSize, Padding.Top), new Size(iBoxSize, iBoxSize));
                r = new RectangleF(Padding.Left, Padding.Top, Width - iBoxSize - Padding.Left - Padding.Right, iBoxSize);
            }
            ControlPaint.DrawRadioButton(e.Graphics, rect, (FlatStyle == FlatStyle.Flat ? ButtonState.Flat : ButtonState.Normal) | (Checked ? ButtonState.Checked : ButtonState.Normal));

            using (StringFormat strFormat = new StringFormat())
            {
                using (var brush = new SolidBrush(ForeColor))
                {
                    // The row of TextAlign picks the vertical alignment and its column the
                    // horizontal one, with middle and right as fallbacks.
                    strFormat.LineAlignment = (TextAlign & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0 ? StringAlignment.Far : ((TextAlign & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0 ? StringAlignment.Near : StringAlignment.Center);
                    strFormat.Alignment = (TextAlign & (ContentAlignment.BottomCenter | ContentAlignment.MiddleCenter | ContentAlignment.TopCenter)) != 0 ? StringAlignment.Center : ((TextAlign & (ContentAlignment.BottomLeft | ContentAlignment.MiddleLeft | ContentAlignment.TopLeft)) != 0 ? StringAlignment.Near : StringAlignment.Far);
                    strFormat.HotkeyPrefix = UseMnemonic ? (ShowKeyboardCues ? HotkeyPrefix.Show : HotkeyPrefix.Hide) : HotkeyPrefix.None;

                    e.Graphics.DrawString(Text, Font, brush, r, strFormat);
                }
            }
        }
    }
}
