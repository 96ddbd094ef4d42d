/*
 * Underline styles and colors for rich text. Every color is a multiple of 0x10, so it uses only
 * the high four bits of a byte, and the 14 style values, 0 to 13, fit in four bits.
 */
namespace Nordator.Utilities.UI
{
    public enum UnderlineStyle
    {
        None,
        Normal,
        Word,
        Double,
        Dotted,
        Dash,
        DashDot,
        DashDotDot,
        Wave,
        Thick,
        HairLine,
        DoubleWave,
        HeavyWave,
        LongDash
    }
    public enum UnderlineColor
    {
        Black = 0x00,
        /// <summary>
        /// None shares 0x00 with Black, so the two cannot be told apart, and ToString on zero may
        /// return either name.
        /// </summary>
        None = 0x00,
        Blue = 0x10,
        Cyan = 0x20,
        LimeGreen = 0x30,
        Magenta = 0x40,
        Red = 0x50,
        Yellow = 0x60,
        White = 0x70,
        DarkBlue = 0x80,
        DarkCyan = 0x90,
        Green = 0xA0,
        DarkMagenta = 0xB0,
        Brown = 0xC0,
        OliveGreen = 0xD0,
        DarkGray = 0xE0,
        Gray = 0xF0
    }
}
