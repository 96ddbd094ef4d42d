/*
 * Colors and font shared by the owner-drawn menus (MainMenuItemDrawing): the flat item fill, the
 * text, the hover gradient end and the two ends of the selection gradient.
 */
using System.Drawing;

namespace Nordator.Utilities.UI
{
    internal static class UIGlobals
    {
        public static Color MainColor = SystemColors.Control;
        public static Color TextColor = SystemColors.MenuText;
        public static Color CheckBoxColor = Color.FromArgb(255, 192, 111);
        public static Color MenuBgColor = Color.FromArgb(227, 239, 255);
        public static Color MenuDarkColor2 = Color.FromArgb(135, 173, 228);
        public static Font menuFont = SystemFonts.MenuFont;
    }
}
