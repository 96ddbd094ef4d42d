/*
 * Abstract DataGrid column style that places a fixed-size control inside a cell, using padding
 * plus vertical and horizontal alignment. Preferred size, preferred height and minimum height all
 * come from ControlSize plus padding, so changing either one changes how the grid sizes the column
 * and its rows. GetControlBounds turns a cell rectangle into control bounds for subclasses. The
 * edit and paint overrides here do nothing and Commit always reports success, so subclasses supply
 * the real drawing.
 */
namespace Nordator.Utilities.UI.DataGrid;

using System;
using System.Drawing;
using System.Windows.Forms;

#region BaseColumnStyle

/// <summary>
/// Base column style object for DataGrid.
/// </summary>
public abstract class BaseColumnStyle : DataGridColumnStyle
{

    #region Member Variables
    
    private string format;
    private ColumnStylePadding _padding;
    /// <summary>
    /// Backing value for ControlSize, which subclasses may override or grow.
    /// </summary>
    private Size _size;
    private eVerticalAlignment _verticalAlignment;
    
    #endregion

    #region Properties

    /// <summary>
    /// Padding inside cell.
    /// </summary>
    /// <value>Column Padding</value>
    public ColumnStylePadding Padding
    {
        get { return _padding; }
    }

    #endregion

    /// <summary>
    /// Constructor for column style object.
    /// </summary>
    public BaseColumnStyle()
    {
        _padding = new ColumnStylePadding(0);
        // Width is read during construction, so the control width starts at whatever column width
        // the base class holds at that moment; the height starts at 24.
        _size = new Size(Width, 24);
        _verticalAlignment = eVerticalAlignment.Center;
    }

    /// <inheritdoc />
    public virtual int MinimumWidth
    {
        // GetPreferredSize as implemented here ignores both null arguments, so this is the control
        // width plus the left and right padding.
        get { return this.GetPreferredSize(null, null).Width; }
    }

    /// <inheritdoc />
    public virtual int MinimumHeight
    {
        get { return GetMinimumHeight(); }
    }

    /// <summary>
    /// Size of the underlying control.
    /// </summary>
    /// <value>Size of the underlying control.</value>
    public virtual Size ControlSize
    {
        get { return _size; }
        set { _size = value; }
    }

    /// <summary>
    /// Vertical alignment of the control within the cell.
    /// </summary>
    /// <value>Vertical Alignment</value>
    public virtual eVerticalAlignment VerticalAlignment
    {
        get { return _verticalAlignment; }
        set { _verticalAlignment = value; }
    }

    /// <summary>
    /// Returns the bounds for the control.
    /// </summary>
    /// <param name="cellBounds">Bounds of inside the cell.</param>
    /// <returns>New control bounds.</returns>
    protected virtual Rectangle GetControlBounds(Rectangle cellBounds)
    {
        // Starts at the padded top-left corner, which is the result for Top and Left alignment
        // because the switches below leave those cases unchanged.
        int xPos = cellBounds.X + this.Padding.Left;
        int yPos = cellBounds.Y + this.Padding.Top;
        Rectangle newBounds = new Rectangle(xPos, yPos, this.ControlSize.Width, this.ControlSize.Height);

        switch (_verticalAlignment)
        {
            case eVerticalAlignment.Center:
                // Center ignores padding: a cell 30 high with a 24-high control puts the control 3
                // pixels below the cell top.
                newBounds.Y = cellBounds.Top + (cellBounds.Height - this.ControlSize.Height) / 2;
                break;
            case eVerticalAlignment.Bottom:
                // Keeps the control's bottom edge Padding.Bottom above the cell bottom; cell top
                // 10, height 30, bottom padding 2 and control height 24 give Y = 10 + (30 - 26) =
                // 14.
                newBounds.Y = cellBounds.Top + (cellBounds.Height - (this.Padding.Bottom + this.ControlSize.Height));
                break;

        }
        switch (this.Alignment)
        {
            case HorizontalAlignment.Left:
                break;
            case HorizontalAlignment.Center:
                // Horizontal centring also ignores padding; a 100-wide cell at X 0 with a 20-wide
                // control gives X = 40.
                newBounds.X = cellBounds.Left + (cellBounds.Width - this.ControlSize.Width) / 2;
                break;
            case HorizontalAlignment.Right:
                // Right alignment leaves Padding.Right between the control and the cell's right
                // edge.
                newBounds.X = cellBounds.Left + (cellBounds.Width - (this.Padding.Right + this.ControlSize.Width));
                break;
        }
        return newBounds;
    }

    /// <summary>
    /// Format string used for cell.
    /// </summary>
    /// <value>Format String</value>
    public virtual string Format
    {
        get { return format; }
        set { format = value; }
    }

    protected override void Abort(int rowNum)
    {
    }

    protected override bool Commit(CurrencyManager dataSource, int rowNum)
    {
        return true;
    }

    protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
    {
    }

    protected override int GetMinimumHeight()
    {
        return this.GetPreferredHeight(null, null);
    }

    protected override int GetPreferredHeight(Graphics g, object value)
    {
        // The row height the grid asks for, e.g. 24 + 2 + 2 = 28 with two pixels of padding above
        // and below.
        return this.ControlSize.Height + this.Padding.Top + this.Padding.Bottom;
    }

    protected override Size GetPreferredSize(Graphics g, object value)
    {
        int w = this.ControlSize.Width + this.Padding.Left + this.Padding.Right;
        int h = this.ControlSize.Height + this.Padding.Top + this.Padding.Bottom;
        return new Size(w, h);
    }

    protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
    {
    }

    protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
    {
    }

}

#endregion
