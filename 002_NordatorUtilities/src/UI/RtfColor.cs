/*
 * Sixteen colors numbered 0 to 15, which is exactly the range of a four-bit index.
 */
namespace Nordator.Utilities.UI
{
public enum RtfColor
{
    Black = 0,
    Maroon = 0x1,
    Green = 0x2,
    Olive = 0x3,
    Navy = 0x4,
    Purple = 0x5,
    Teal = 0x6,
    Gray = 0x7,
    Silver = 0x8,
    Red = 0x9,
    Lime = 0xa,
    Yellow = 0xb,
    Blue = 0xc,
    Fuchsia = 0xd,
    Aqua = 0xe,
    White = 0xf
}
}
