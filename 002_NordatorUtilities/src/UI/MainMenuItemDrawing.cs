/*
 * Owner-draws one menu entry: the item state picks one of three backgrounds, then the item text is
 * drawn centred in UIGlobals colors and font. A hot-lit item gets a white-to-CheckBoxColor
 * gradient and a selected one a MenuBgColor-to-MenuDarkColor2 gradient, both with a black border;
 * any other item gets a flat MainColor fill.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
    internal class MainMenuItemDrawing
    {
        public static void DrawMenuItem(DrawItemEventArgs e, MenuItem mi)
        {
            //Has mouse over?
            if ((e.State & DrawItemState.HotLight) == DrawItemState.HotLight)
            {
                // HotLight is tested first, so an item that is both hot-lit and selected gets the
                // hover look.
                DrawHoverRect(e, mi);
            }
            else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                DrawSelectionRect(e, mi);
            }
            else
            {
                // Fill and outline use the same color, so the area looks flat.
                Rectangle r = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height - 1);

                using (SolidBrush sb = new SolidBrush(UIGlobals.MainColor))
                {
                    e.Graphics.FillRectangle(sb, r);
                }
                using (Pen cp = new Pen(UIGlobals.MainColor))
                {
                    e.Graphics.DrawRectangle(cp, r);
                }
            }

            //Text
            using (StringFormat sf = new StringFormat())
            using (SolidBrush brush = new SolidBrush(UIGlobals.TextColor))
            {
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;
                // The text uses the full bounds rather than the shrunken rectangle, so it is
                // centred the same way over every background.
                e.Graphics.DrawString(mi.Text, UIGlobals.menuFont, brush, e.Bounds, sf);
            }
        }

        private static void DrawHoverRect(DrawItemEventArgs e, MenuItem mi)
        {
            // Inset one pixel at top and bottom: bounds at Y 0 with height 20 give Y 1, height 18.
            // The 90-degree gradient runs from top to bottom.
            Rectangle r = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 2);

            using (Brush b = new LinearGradientBrush(r, Color.White, UIGlobals.CheckBoxColor, 90f, false))
            {
                e.Graphics.FillRectangle(b, r);
            }
            using (Pen p = new Pen(Color.Black))
            {
                e.Graphics.DrawRectangle(p, r);
            }
        }

        private static void DrawSelectionRect(DrawItemEventArgs e, MenuItem mi)
        {
            Rectangle r = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 2);

            using (Brush b = new LinearGradientBrush(r, UIGlobals.MenuBgColor, UIGlobals.MenuDarkColor2, 90f, false))
            {
                e.Graphics.FillRectangle(b, r);
            }
            using (Pen p = new Pen(Color.Black))
            {
                e.Graphics.DrawRectangle(p, r);
            }
        }
    }
}
