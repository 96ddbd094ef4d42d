/*
 * Checks how the library draws a main-menu item in each state. It calls the library's internal
 * drawing method through reflection on an 80×20 bitmap and samples pixels. UIGlobals colours are
 * read the same way, so the expectations follow whatever palette the library defines. A plain item
 * fills with MainColor. Hover, with or without selection, gives a black left edge, a transparent
 * top row and a gradient from near white to near CheckBoxColor. Selection alone gives a gradient
 * from MenuBgColor to MenuDarkColor2. Every state must show text in TextColor.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class MainMenuItemDrawingTests
    {
        /// <summary>
        /// The library assembly, reached through a public type, so its non-public UI classes can be
        /// found by name.
        /// </summary>
        private static readonly Assembly Library = typeof(FlatTextBox).Assembly;

        private static Color Global(string name)
        {
            // GetField(name) without binding flags finds only public fields, so each colour must
            // be a public static field.
            return (Color)Library.GetType("Nordator.Utilities.UI.UIGlobals").GetField(name).GetValue(null);
        }

        /// <summary>
        /// Draws the item as an owner-drawn menu's DrawItem handler does, 80 by 20 pixels.
        /// </summary>
        private static Bitmap Draw(MenuItem item, DrawItemState state)
        {
            var bmp = new Bitmap(80, 20);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // A transparent start leaves undrawn pixels at alpha 0, which the hover check on
                // the top row relies on.
                g.Clear(Color.Transparent);
                Library.GetType("Nordator.Utilities.UI.MainMenuItemDrawing").GetMethod("DrawMenuItem")
                    .Invoke(null, new object[] { new DrawItemEventArgs(g, SystemFonts.MenuFont, new Rectangle(0, 0, 80, 20), 0, state), item });
            }
            return bmp;
        }

        private static void Near(Color expected, Color actual)
        {
            // Colours count as matching when the sum of the three channel differences is under 40,
            // which allows for gradients and antialiasing.
            Assert.True(Math.Abs(expected.R - actual.R) + Math.Abs(expected.G - actual.G) + Math.Abs(expected.B - actual.B) < 40,
                "expected about " + expected + ", got " + actual);
        }

        private static bool HasTextPixels(Bitmap bmp)
        {
            Color text = Global("TextColor");
            // Searches the band x 20–59, y 4–15 for any pixel within 60 of TextColor, summed over
            // the channels.
            for (int x = 20; x < 60; x++)
                for (int y = 4; y < 16; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    if (Math.Abs(c.R - text.R) + Math.Abs(c.G - text.G) + Math.Abs(c.B - text.B) < 60) return true;
                }
            return false;
        }

        [Fact]
        public void U77_DrawsMenuItemStatesInUIGlobalsColors()
        {
            using (var item = new MenuItem("File"))
            {
                using (Bitmap plain = Draw(item, DrawItemState.None))
                {
                    Assert.Equal(Global("MainColor").ToArgb(), plain.GetPixel(0, 0).ToArgb());
                    Assert.Equal(Global("MainColor").ToArgb(), plain.GetPixel(5, 10).ToArgb());
                    Assert.True(HasTextPixels(plain));
                }

                foreach (DrawItemState hover in new[] { DrawItemState.HotLight, DrawItemState.HotLight | DrawItemState.Selected })
                    using (Bitmap hot = Draw(item, hover))
                    {
                        Assert.Equal(Color.Black.ToArgb(), hot.GetPixel(0, 10).ToArgb());
                        // The top row is left untouched, so its alpha stays 0.
                        Assert.Equal(0, hot.GetPixel(5, 0).A);
                        // Near the top the fill is close to white; near the bottom it is close to
                        // CheckBoxColor.
                        Near(Color.White, hot.GetPixel(5, 2));
                        Near(Global("CheckBoxColor"), hot.GetPixel(5, 17));
                        Assert.True(HasTextPixels(hot));
                    }

                using (Bitmap selected = Draw(item, DrawItemState.Selected))
                {
                    Assert.Equal(Color.Black.ToArgb(), selected.GetPixel(0, 10).ToArgb());
                    Near(Global("MenuBgColor"), selected.GetPixel(5, 2));
                    Near(Global("MenuDarkColor2"), selected.GetPixel(5, 17));
                    Assert.True(HasTextPixels(selected));
                }
            }
        }
    }
}
