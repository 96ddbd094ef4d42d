/*
 * DataGrid that tracks which column header the mouse is over and raises ColumnHoverChanged when
 * that column changes. Each mouse move hit-tests the pointer and records the header's column
 * index, or -1 elsewhere. Leaving the control resets the value to -1. Handlers read
 * CurrentColumnHover for the new value.
 */
namespace Nordator.Utilities.UI.DataGrid;

using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Custom grid control that publishes events.
/// </summary>
public class SolsariaGrid : System.Windows.Forms.DataGrid
{

    private System.Windows.Forms.DataGrid.HitTestInfo _hitTestInfo;

    /// <summary>
    /// Event to indicate that the hover column has been changed.
    /// </summary>
    public event ColumnHoverChangedEventHandler ColumnHoverChanged;

    private int colHoverCurColumn = -1;
    /// <summary>
    /// Constructor.
    /// </summary>
    public SolsariaGrid()
    {
    }

    /// <summary>
    /// Called when the column hover has changed.
    /// </summary>
    protected void OnColumnHoverChanged()
    {
        // Raise event
        if (this.ColumnHoverChanged != null)
            this.ColumnHoverChanged(this, new System.EventArgs());
    }

    /// <summary>
    /// Current column that the mouse is hovering over. -1 if not hovering.
    /// </summary>
    /// <value>The current column that the mouse is hovering over. -1 if not hovering.</value>
    public int CurrentColumnHover
    {
        get { return this.colHoverCurColumn; }
    }

    /// <inheritdoc />
    protected override void OnMouseLeave(System.EventArgs e)
    {
        // Call base method first
        base.OnMouseLeave(e);

        // If no longer hovering over a column, just set curColumn to -1
        this.colHoverCurColumn = -1;

        // Raised on every leave, even when the value was already -1.
        OnColumnHoverChanged();
    }

    /// <inheritdoc />
    protected override void OnMouseMove(MouseEventArgs e)
    {
        int oldCurColumn = this.colHoverCurColumn;

        _hitTestInfo = this.HitTest(new Point(e.X, e.Y));
        // Only header hits count; a pointer over a data cell of the same column still gives -1.
        if (_hitTestInfo.Type == HitTestType.ColumnHeader)
        {
            this.colHoverCurColumn = _hitTestInfo.Column;
        }
        else
        {
            this.colHoverCurColumn = -1;
        }

        // Compares with the value from before the hit test, so the event fires once per change and
        // not on every move.
        if (oldCurColumn != this.colHoverCurColumn)
            OnColumnHoverChanged();

        // call up the base-class method.
        base.OnMouseMove(e);
    }
}
