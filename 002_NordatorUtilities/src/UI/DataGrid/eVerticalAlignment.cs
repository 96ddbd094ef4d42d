/*
 * Vertical alignment inside a data grid cell, from Top at 0 to Bottom at 2.
 */
namespace Nordator.Utilities.UI.DataGrid
{
public enum eVerticalAlignment
{
    Top = 0,
    Center = 1,
    Bottom = 2
}
}
