/*
 * Node in a tree of grouped column headers for a DataGridView: leaves point at real grid columns
 * through ColumnId, and inner nodes span their children. Measure walks the tree top-down, giving
 * each level its Y and height and summing visible leaf widths upward. AcceptRenderer walks
 * children first and hands each node that has a column to a StackedHeaderDecorator for drawing.
 * Measure must run before rendering so widths are current; neither method sets X.
 */
namespace Nordator.Utilities.UI.GridView;

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// This class represent a virtual stacked header.  The properties defined in this class are populated either during the binding process of after Measure has been called.
/// </summary>
public class StackedHeader
{
    /// <summary>
    /// List of child columns for this stacked header.
    /// </summary>
    public List<StackedHeader> Children { get; set; }

    /// <summary>
    /// Text associated with this virtual column
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Top left X coordinate of this virtual column
    /// </summary>
    public int X { get; set; }
    /// <summary>
    /// Top left Y coordinate of this virtual column
    /// </summary>
    public int Y { get; set; }

    /// <summary>
    /// Width of this virtual column
    /// </summary>
    public int Width { get; set; }
    /// <summary>
    /// Height of this virtual column
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// The id of the real grid column
    /// </summary>
    public int ColumnId { get; set; }

    public StackedHeader()
    {
        Name = string.Empty;
        Children = new List<StackedHeader>();
        // -1 marks a node with no grid column; a leaf keeps it unless assigned, and an inner node
        // takes one during Measure.
        ColumnId = -1;
    }

    /// <summary>
    /// Calculate the Y, Width and Height properties of this virtual column from the provided DataGridView
    /// </summary>
    /// <param name="objGrid">The grid view to be used for the calculation</param>
    /// <param name="iY">The top Y coordinate of this header level</param>
    /// <param name="iHeight">The height of each header level</param>
    public void Measure(DataGridView objGrid, int iY, int iHeight)
    {
        // Reset on each call so repeated measuring does not pile up width.
        Width = 0;

        if (Children.Count > 0)
        {
            //If we have children then find their sum widths.
            int iChildY = iY + iHeight;

            bool foundFirstColumnId = false;

            foreach (StackedHeader objHeader in Children)
            {
                objHeader.Measure(objGrid, iChildY, iHeight);

                Width += objHeader.Width;

                // An inner node takes the ColumnId of its first child with non-zero width, so a
                // group whose leading columns are hidden is anchored to its first visible one;
                // child widths 0, 80 and 60 give Width 140 and the second child's id.
                if (!foundFirstColumnId && Width > 0)
                {
                    ColumnId = objHeader.ColumnId;
                    foundFirstColumnId = true;
                }
            }
        }
        else
        {
            // Hidden columns and unassigned leaves contribute zero width, which hides them from
            // their group's span.
            if (ColumnId != -1 && objGrid.Columns[ColumnId].Visible)
            {
                Width = objGrid.Columns[ColumnId].Width;
            }
        }

        // Every node on a level gets the same Y and height, and the children sit one header height
        // lower.
        Y = iY;
        Height = iHeight;
    }

    /// <summary>
    /// This method traverses all the children of each stack header via a lambda function and call their AcceptRenderer method.  When the recursion ends the function will 
    /// then call the Render method of the renderer object.
    /// </summary>
    /// <param name="objRenderer"></param>
    /// <param name="g"></param>
    /// <param name="renderEmptyCells"></param>
    public void AcceptRenderer(StackedHeaderDecorator objRenderer, Graphics g, bool renderEmptyCells = false)
    {
        // A named node lets its whole subtree draw, so unnamed children under a named group still
        // render; an unnamed node draws only when an ancestor is named or the caller asks for
        // empty cells.
        bool renderCell = renderEmptyCells || !string.IsNullOrEmpty(Name);

        Children.ForEach(objChild =>
            objChild.AcceptRenderer(objRenderer, g, renderCell));

        // Children have already rendered by this point; nodes with ColumnId -1 are skipped, and
        // the last argument tells the renderer the cell has no text.
        if (ColumnId != -1 & renderCell)
        {
            objRenderer.Render(this, g, string.IsNullOrEmpty(Name));
        }
    }
}
