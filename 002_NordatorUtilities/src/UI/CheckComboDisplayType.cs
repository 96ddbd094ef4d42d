/*
 * Two ways a check combo can display its choice.
 */
namespace Nordator.Utilities.UI
{
public enum CheckComboDisplayType
{
    BuildSelectedItems,
    SelectedText
}
}
