/*
 * Check box that, with ResizeBox on and neither AutoSize nor button appearance, paints its own
 * square box scaled to the control's inner height and draws the text beside it, following
 * CheckAlign, TextAlign, FlatStyle and the mnemonic settings.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;

namespace Nordator.Utilities.UI
{
	public class FlatCheckBox : CheckBox
	{
		private bool bResizeBox;

		public FlatCheckBox()
		{
		}
		[Category("Appearance"), DefaultValue(false), Description("If true, the CheckBox is resized acording to the size of the control")]
		public bool ResizeBox {
			get { return bResizeBox; }
			set {
				bResizeBox = value;
				// Repaints right away so a change of mode shows without any other change.
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Any of these conditions uses the stock check box painting.
			if (AutoSize || !ResizeBox || Appearance == Appearance.Button)
			{
				base.OnPaint(e);
			}
			else
			{
				base.OnPaintBackground(e);

				// The box is a square as tall as the space inside top and bottom padding, e.g.
				// Height 24 with padding 2 and 2 gives a 20 by 20 box.
				int boxHeight = Height - (Padding.Top + Padding.Bottom);
				Rectangle boxRect;
				RectangleF textRect;
				// A right-side CheckAlign puts the box at the right edge and the text from the
				// left padding; otherwise the box is on the left and the text starts after it.
				if ((CheckAlign & (ContentAlignment.TopRight
																| ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) > 0)
				{
					boxRect = new Rectangle(new Point(Width - Padding.Right - boxHeight, Padding.Top), new Size(boxHeight, boxHeight));
					textRect = new RectangleF(Padding.Left, Padding.Top, Width - boxHeight - Padding.Left - Padding.Right, boxHeight);
				}
				else
				{
					boxRect = new Rectangle(new Point(Padding.Left, Padding.Top), new Size(boxHeight, boxHeight));
					textRect = new RectangleF(Padding.Left + boxHeight, Padding.Top, Width - boxHeight - Padding.Left - Padding.Right, boxHeight);
				}
				ControlPaint.DrawCheckBox(e.Graphics, boxRect, (FlatStyle == FlatStyle.Flat ? ButtonState.Flat : ButtonState.Normal) | (Checked ? ButtonState.Checked : ButtonState.Normal));

				using (StringFormat sFormat = new StringFormat())
				{
					using (SolidBrush sBrush = new SolidBrush(ForeColor))
					{
						// Middle values center vertically, top values go near and the rest far;
						// the horizontal alignment below maps center, left and right the same way.
						sFormat.LineAlignment = (TextAlign & (ContentAlignment.MiddleLeft
																									| ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0 ? StringAlignment.Center : (TextAlign & (ContentAlignment.TopLeft
																									| ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0 ? StringAlignment.Near : StringAlignment.Far;
						sFormat.Alignment = (TextAlign & (ContentAlignment.BottomCenter
																									| ContentAlignment.MiddleCenter | ContentAlignment.TopCenter)) != 0 ? StringAlignment.Center : (TextAlign & (ContentAlignment.BottomLeft
																									| ContentAlignment.MiddleLeft | ContentAlignment.TopLeft)) != 0 ? StringAlignment.Near : StringAlignment.Far;
						// Prefix characters are handled only with UseMnemonic, and the underline
						// shows only when keyboard cues are on.
						sFormat.HotkeyPrefix = UseMnemonic ? ShowKeyboardCues ? HotkeyPrefix.Show : HotkeyPrefix.Hide : HotkeyPrefix.None;
						e.Graphics.DrawString(Text, Font, sBrush, textRect, sFormat);
					}
				}
			}

			// Focus is drawn over the clip area only when there is no text.
			if (Focused && string.IsNullOrEmpty(Text))
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, e.ClipRectangle, ForeColor, BackColor);
			}
		}
	}
}
