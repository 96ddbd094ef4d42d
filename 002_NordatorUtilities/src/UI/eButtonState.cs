/*
 * Drawing states of a grid button, from OUT at 0 to DISABLED at 3.
 */
namespace Nordator.Utilities.UI
{
public enum eButtonState
{
    OUT = 0, //DisplayColumnImageList
    HOVER = 1,
    CLICK = 2,
    DISABLED = 3,
}
}
