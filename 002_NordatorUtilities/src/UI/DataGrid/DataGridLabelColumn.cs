/*
 * Grid column that draws each cell's value as text, optionally through a format string, after
 * filling the cell background. ControlSize starts at 20 by 20 and grows as header and cell text
 * are measured during painting, so the preferred size inherited from BaseColumnStyle only ever
 * increases.
 */
namespace Nordator.Utilities.UI.DataGrid;

using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// DataGrid column style to display labels.
/// </summary>
public class DataGridLabelColumn : BaseColumnStyle
{
    /// <summary>
    /// Zero until the first paint, which measures the header text once and caches the width here.
    /// </summary>
    int headerWidth;
    /// <summary>
    /// Constructor.
    /// </summary>
    public DataGridLabelColumn() : base()
    {
        this.ControlSize = new Size(20, 20);
        // With the default zero padding, the initial column width is 20.
        this.Width = this.GetPreferredSize(null, null).Width;
    }

    protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
    {
        // Runs on the first paint only; after that the cached width skips the measurement, unless
        // the header measured zero wide.
        if (this.headerWidth == 0)
        {
            Font headerFont = this.DataGridTableStyle.HeaderFont;
            Size headerSize = g.MeasureString(this.HeaderText, headerFont).ToSize();
            this.headerWidth = headerSize.Width;
            this.ControlSize = new Size(Math.Max(this.ControlSize.Width, headerWidth), Math.Max(this.ControlSize.Height, headerSize.Height));
        }
        using StringFormat format = new();
        switch (Alignment)
        {
            case HorizontalAlignment.Left:
                format.Alignment = StringAlignment.Near;
                break;
            case HorizontalAlignment.Center:
                format.Alignment = StringAlignment.Center;
                break;
            case HorizontalAlignment.Right:
                format.Alignment = StringAlignment.Far;
                break;
        }

        // Just center the text vertically always.
        format.LineAlignment = StringAlignment.Center;
        format.FormatFlags = StringFormatFlags.FitBlackBox;
        g.FillRectangle(backBrush, bounds);
        string text = null;
        if (this.Format != null)
        {
            // Format is a composite format string, e.g. "{0:N2}"; without one, the value's
            // ToString is used.
            text = string.Format(this.Format, this.GetColumnValueAtRow(source, rowNum));
        }
        else
        {
            text = Convert.ToString(this.GetColumnValueAtRow(source, rowNum));
        }
        Font cellFont = this.DataGridTableStyle.DataGrid.Font;
        g.DrawString(text, cellFont, foreBrush, bounds, format);
        Size cellSize = g.MeasureString(text, cellFont).ToSize();
        // In case we need to change the vertical size;
        ControlSize = new Size(Math.Max(this.ControlSize.Width, cellSize.Width), Math.Max(this.ControlSize.Height, cellSize.Height));
    }
}
