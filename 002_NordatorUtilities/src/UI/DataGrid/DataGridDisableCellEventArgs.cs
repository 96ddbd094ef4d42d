/*
 * Event data for DataGridDisableCell: the row and column of the cell being painted or edited, and
 * EnableValue, which a handler clears to grey out the cell and block its editing. EnableValue
 * starts true, so a cell stays enabled when nobody handles the event.
 */
namespace Nordator.Utilities.UI.DataGrid;

using System;

public class DataGridDisableCellEventArgs : EventArgs
{
    private int _row;
    private int _column;
    private bool _enableValue = true;

    public DataGridDisableCellEventArgs(int row, int column)
    {
        this._row = row;
        this._column = column;
    }

    public int Row
    {
        get { return this._row; }
    }

    public int Column
    {
        get { return this._column; }
    }

    public bool EnableValue
    {
        get { return this._enableValue; }
        set { this._enableValue = value; }
    }
}
