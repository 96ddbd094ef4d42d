/*
 * Drawing styles offered for a split pane.
 */
namespace Nordator.Utilities.UI
{
public enum VisualStyles
{
    Mozilla,
    XP,
    Win9x,
    DoubleDots,
    Lines
}
}
