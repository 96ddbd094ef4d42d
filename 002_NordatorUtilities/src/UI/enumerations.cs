/*
 * Delegates for item-check, list-item and data-grid events, and an internal interface through
 * which a grid part raises an event to disable a cell. ColumnHoverChangedEventHandler takes plain
 * EventArgs, so its handlers get no column data from the arguments.
 */
namespace Nordator.Utilities.UI
{
public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);
}

namespace Nordator.Utilities.UI.GridView
{
public delegate void ListItemEventHandler(object sender, ListItemEventArgs e);
}

namespace Nordator.Utilities.UI.DataGrid
{
public delegate void ColumnHoverChangedEventHandler(object sender, System.EventArgs e);

public delegate void DataGridDisableCellHandler(object sender, DataGridDisableCellEventArgs e);

internal interface IDataGridDisableCell
{
    event DataGridDisableCellHandler DataGridDisableCell;
}
}
