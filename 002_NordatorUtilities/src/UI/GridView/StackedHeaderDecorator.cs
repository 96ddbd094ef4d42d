/*
 * Draws the nodes of a StackedHeader tree over the column headers of the grid it was made for. Each
 * node becomes one header cell: X comes from its anchor column, Y, Width and Height from Measure,
 * and its Name is centred in the grid's column header style; an empty node gets the cell only.
 */
namespace Nordator.Utilities.UI.GridView;

using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Renderer that StackedHeader.AcceptRenderer hands every drawable node to.
/// </summary>
public class StackedHeaderDecorator
{
    private readonly DataGridView objGrid;

    /// <summary>
    /// The grid whose columns and header style the cells are drawn with.
    /// </summary>
    public StackedHeaderDecorator(DataGridView objGrid)
    {
        this.objGrid = objGrid;
    }

    /// <summary>
    /// Draws one header node; Measure must have run first. A node whose columns are all hidden has
    /// no width and draws nothing.
    /// </summary>
    /// <param name="objHeader">The node to draw</param>
    /// <param name="g">The graphics of the grid</param>
    /// <param name="isEmpty">True to draw the cell without text</param>
    public void Render(StackedHeader objHeader, Graphics g, bool isEmpty)
    {
        if (objHeader.Width == 0)
            return;

        // X is the left edge of the anchor column: the row headers plus the visible columns shown
        // before it, less the horizontal scroll.
        DataGridViewColumn objAnchor = objGrid.Columns[objHeader.ColumnId];
        int x = objGrid.RowHeadersVisible ? objGrid.RowHeadersWidth : 0;
        foreach (DataGridViewColumn objColumn in objGrid.Columns)
        {
            if (objColumn.Visible && objColumn.DisplayIndex < objAnchor.DisplayIndex)
                x += objColumn.Width;
        }
        objHeader.X = x - objGrid.HorizontalScrollingOffset;

        Rectangle rect = new Rectangle(objHeader.X, objHeader.Y, objHeader.Width, objHeader.Height);
        DataGridViewCellStyle objStyle = objGrid.ColumnHeadersDefaultCellStyle;

        using (Brush backBrush = new SolidBrush(objStyle.BackColor))
            g.FillRectangle(backBrush, rect);
        using (Pen gridPen = new Pen(objGrid.GridColor))
            g.DrawRectangle(gridPen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);

        if (!isEmpty)
        {
            using (StringFormat sFormat = new StringFormat())
            using (Brush foreBrush = new SolidBrush(objStyle.ForeColor))
            {
                sFormat.Alignment = StringAlignment.Center;
                sFormat.LineAlignment = StringAlignment.Center;
                g.DrawString(objHeader.Name, objStyle.Font ?? objGrid.Font, foreBrush, rect, sFormat);
            }
        }
    }
}
