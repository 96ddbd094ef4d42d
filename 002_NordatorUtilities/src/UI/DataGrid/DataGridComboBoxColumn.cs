/*
 * Grid text column that swaps its text box for a drop-down list while a cell is edited, and maps
 * between stored values and shown text through the list's DataView. Edit places the combo box over
 * the cell and hooks grid scrolling. Picking an item sets _isEditing, and then leaving the combo
 * box or calling Commit writes its text back through SetColumnValueAtRow, which turns display text
 * into the matching value member. GetColumnValueAtRow does the reverse mapping for painting. The
 * DataGridDisableCell event, raised per row with this column's number, can grey out a cell and
 * block its editing.
 */
namespace Nordator.Utilities.UI.DataGrid;

using System.Data;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Summary description for DataGridComboBoxColumn.
/// </summary>
public class DataGridComboBoxColumn : DataGridTextBoxColumn, IDataGridDisableCell
{
    /// <summary>
    /// ComboBox store.
    /// </summary>
    protected DataGridComboBox ColumnComboBox;
    /// <summary>
    /// _source and _rowNum identify the cell captured by the last Edit; LeaveComboBox writes to
    /// that cell, so both must be set by Edit before a pick can be written back.
    /// </summary>
    private CurrencyManager _source;
    private int _rowNum;
    /// <summary>
    /// Set only by a user pick and cleared at write-back, so leaving the editor or committing
    /// without a pick does not overwrite the cell.
    /// </summary>
    private bool _isEditing;
    /// <summary>
    /// Forces AutoSize Fit.
    /// </summary>
    public static int _RowCount;
    /// <summary>
    /// Sent as the column number in every DataGridDisableCell event; -1 when the constructor was
    /// given no column.
    /// </summary>
    private int _columnNumber;

    /// <summary>
    /// Event to disable cell based on row and column numbers.
    /// </summary>
    public event DataGridDisableCellHandler DataGridDisableCell;

    /// <summary>
    /// Constructor - Specifies which column to enable/disable.
    /// </summary>
    /// <param name="columnNumber">Column number that has the combo box; only valid for this column. -1 = all.</param>
    public DataGridComboBoxColumn(int columnNumber)
    {
        InternalConstruct(columnNumber);
    }

    /// <summary>
    /// Constructor - Sets all columns to have a combo box
    /// </summary>
    public DataGridComboBoxColumn()
    {
        InternalConstruct(-1);
    }

    /// <summary>
    /// Sets the values of the combobox at creation; makes all cells combo boxes.
    /// </summary>
    /// <param name="dvSource">DataSource for combobox.</param>
    /// <param name="displayMember">Value displayed in the combobox.</param>
    /// <param name="valueMember">Internal data state.</param>
    public DataGridComboBoxColumn(DataView dvSource, string displayMember, string valueMember) : this(-1, dvSource, displayMember, valueMember) { }

    /// <summary>
    /// Sets the values of the combobox at creation; makes 'columnNumber' a combo box.
    /// </summary>
    /// <param name="columnNumber">Make this column (and only this column) a combo box.</param>
    /// <param name="dvSource">DataSource for combobox.</param>
    /// <param name="displayMember">Value displayed in the combobox.</param>
    /// <param name="valueMember">Internal data state.</param>
    public DataGridComboBoxColumn(int columnNumber, DataView dvSource, string displayMember, string valueMember)
    {
        InternalConstruct(columnNumber);

        // Lookups cast DataSource to DataView, so the parameterless constructors need a view
        // assigned before any cell is painted or written.
        this.ColumnComboBox.DataSource = dvSource;
        this.ColumnComboBox.DisplayMember = displayMember;
        this.ColumnComboBox.ValueMember = valueMember;
        this.ColumnComboBox.AutoFit = true;
    }

    /// <summary>
    /// Sets the same AutoFit flag that the data-bound constructor sets.
    /// </summary>
    public void AutoFitComboItems()
    {
        this.ColumnComboBox.AutoFit = true;
    }

    /// <summary>
    /// Internal construction of combobox column.
    /// </summary>
    /// <param name="columnNumber">Column number to make into a combo box.</param>
    private void InternalConstruct(int columnNumber)
    {
        this._columnNumber = columnNumber;
        this._source = null;
        this._isEditing = false;
        // _RowCount is static, so constructing any column resets it to -1 for every instance.
        _RowCount = -1;

        // Create a combo box that will be hosted by the DataGrid
        this.ColumnComboBox = new DataGridComboBox();

        // Setup methods for combobox
        this.ColumnComboBox.Leave += this.LeaveComboBox;
        // SelectionChangeCommitted is raised only for user choices, not for the SelectedIndex and
        // Text that Edit sets in code, so only a real pick marks the cell as being edited.
        this.ColumnComboBox.SelectionChangeCommitted += this.ComboStartEditing;
    }

    /// <summary>
    /// Starts the edit.
    /// </summary>
    /// <param name="sender">Sender:DataGridComboBox.</param>
    /// <param name="e">EventArgs:null.</param>
    private void ComboStartEditing(object sender, System.EventArgs e)
    {
        this._isEditing = true;
        // ColumnStartedEditing tells the grid that the user has begun editing this column, so the
        // grid treats the cell as changed.
        this.ColumnStartedEditing((Control)sender);
    }

    /// <summary>
    /// Hide combobox when table scrolls.
    /// </summary>
    /// <param name="sender">Sender:null.</param>
    /// <param name="e">EventArgs:null.</param>
    private void HandleScroll(object sender, System.EventArgs e)
    {
        // Hides the editor when the grid scrolls so it does not float over a cell that has moved;
        // no value is written here.
        if (this.ColumnComboBox.Visible)
        {
            this.ColumnComboBox.Hide();
        }
    }

    /// <summary>
    /// Lost focus, commit changes, hide the combobox.
    /// </summary>
    /// <param name="sender">Sender:DataGridComboBox</param>
    /// <param name="e">EventArgs</param>
    private void LeaveComboBox(object sender, System.EventArgs e)
    {
        if (this._isEditing)
        {
            // Writes the shown text, which SetColumnValueAtRow maps back to the value member, into
            // the row captured by Edit.
            this.SetColumnValueAtRow(this._source, this._rowNum, this.ColumnComboBox.Text);
            this._isEditing = false;
            // Repaints the column so the newly stored value is drawn.
            this.Invalidate();
        }

        this.ColumnComboBox.Hide();

        // Removes the scroll handler that Edit added, so each Edit and Leave pair leaves the
        // subscription count unchanged.
        this.DataGridTableStyle.DataGrid.Scroll -= this.HandleScroll;
    }

    protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
    {
        if (this.DataGridDisableCell != null)
        {
            // Handlers receive this row and the stored column number and decide through
            // EnableValue whether the cell is enabled.
            DataGridDisableCellEventArgs ea = new(rowNum, this._columnNumber);
            this.DataGridDisableCell(this, ea);
            if (!ea.EnableValue)
            {
                // Disabled cells are drawn with the table's grid line colour as the background and
                // its fore colour for the text; these brushes are disposed after drawing, and the
                // caller's brushes are left untouched.
                using (Brush TheBackBrush = new SolidBrush(this.DataGridTableStyle.GridLineColor))
                {
                    using (Brush TheForeBrush = new SolidBrush(this.DataGridTableStyle.ForeColor))
                    {
                        base.Paint(g, bounds, source, rowNum, TheBackBrush, TheForeBrush, alignToRight);
                    }
                }
                return;
            }

        }
        base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
    }

    /// <summary>
    /// Display the combo box icon combobox.
    /// </summary>
    /// <param name="source">Data Source.</param>
    /// <param name="rowNum">Row number to edit.</param>
    /// <param name="bounds">Bounds of edit.</param>
    /// <param name="readOnly">If it is readonly.</param>
    /// <param name="instantText">Text in cell when cell starts edit.</param>
    /// <param name="cellIsVisible">Is cell visible upon edit.</param>
    protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
    {
        if (!readOnly)
        {
            // The args are built even with no subscriber, so in that case the decision rests on
            // the default EnableValue of the args object.
            DataGridDisableCellEventArgs ea = new(rowNum, this._columnNumber);
            if (this.DataGridDisableCell != null)
            {
                this.DataGridDisableCell(this, ea);
            }
            if (ea.EnableValue)
            {
                // The base Edit sets up its text box first; the combo box then takes that box's
                // parent and the cell bounds, and the text box is hidden so only the combo box
                // shows.
                base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);

                // Setup combobox
                this._rowNum = rowNum;
                this._source = source;

                this.ColumnComboBox.Parent = this.TextBox.Parent;
                this.ColumnComboBox.Location = new Point(bounds.Left, bounds.Top);
                this.ColumnComboBox.Size = new Size(bounds.Width, bounds.Height);
                // Selects the item whose display text exactly matches the cell text;
                // FindStringExact returns -1 when nothing matches, which leaves no item selected.
                this.ColumnComboBox.SelectedIndex = this.ColumnComboBox.FindStringExact(this.TextBox.Text);
                this.ColumnComboBox.Text = this.TextBox.Text;
                this.TextBox.Visible = false;
                this.ColumnComboBox.Visible = true;

                // Added on every successful Edit and removed again in LeaveComboBox.
                this.DataGridTableStyle.DataGrid.Scroll += this.HandleScroll;

                // Brought to the front and focused so it receives input and later raises Leave
                // when focus moves away.
                this.ColumnComboBox.BringToFront();
                this.ColumnComboBox.Focus();
            }
        }
    }

    /// <summary>
    /// Commits the edit changes to the cell.
    /// </summary>
    /// <param name="dataSource">DataSource utilized by DataGrid for editing.</param>
    /// <param name="rowNum">Row utilized in table for editing.</param>
    /// <returns>Always returns true, value changed.</returns>
    protected override bool Commit(CurrencyManager dataSource, int rowNum)
    {
        // Writes only after a pick; otherwise the cell is left unchanged, but Commit still returns
        // true so the grid can move on.
        if (this._isEditing)
        {
            this._isEditing = false;
            this.SetColumnValueAtRow(dataSource, rowNum, this.ColumnComboBox.Text);
        }
        return true;
    }

    /// <summary>
    /// Gets the column value at a particular row.
    /// </summary>
    /// <param name="source">DataSource used for editing.</param>
    /// <param name="rowNum">Row used for editing.</param>
    /// <returns>Value of the combobox (DisplayMember value.)</returns>
    protected override object GetColumnValueAtRow(CurrencyManager source, int rowNum)
    {
        // Scans the DataView for the first row whose ValueMember equals the stored value; with
        // rows (1, "Red") and (2, "Blue") and a stored 2, the loop stops at i = 1 and returns
        // "Blue".
        object vCompare = base.GetColumnValueAtRow(source, rowNum);
        DataView dv = (DataView)this.ColumnComboBox.DataSource;
        int Cnt = dv.Count;
        int i;

        for (i = 0; i < Cnt; i++)
            if (vCompare.Equals(dv[i][this.ColumnComboBox.ValueMember])) break;
        // When there is no match, i ends equal to Cnt and the cell shows DBNull.
        if (i < Cnt)
            return dv[i][this.ColumnComboBox.DisplayMember];
        else
            return System.DBNull.Value;
    }

    /// <summary>
    /// SHOULD NOT be used. Use 'GetColumnValueAtRow'
    /// </summary>
    /// <param name="source">DataSource utilzed for editing.</param>
    /// <param name="rowNum">Row utilized for editing.</param>
    /// <param name="value">This object is actually the DisplayMember value, not the
    /// SourceDataSource that is being bound, so this is kind of a hack to get it to
    /// bind back properly.</param>
    protected override void SetColumnValueAtRow(CurrencyManager source, int rowNum, object value)
    {
        // The same scan in reverse, matching on DisplayMember, so "Blue" is stored as 2; text with
        // no match stores DBNull, and duplicate display texts resolve to the first row.
        object vCompare = value;
        DataView dv = (DataView)this.ColumnComboBox.DataSource;
        int Cnt = dv.Count;
        int i;

        for (i = 0; i < Cnt; i++)
            if (vCompare.Equals(dv[i][this.ColumnComboBox.DisplayMember])) break;
        if (i < Cnt)
            vCompare = dv[i][this.ColumnComboBox.ValueMember];
        else
            vCompare = System.DBNull.Value;
        base.SetColumnValueAtRow(source, rowNum, vCompare);
    }
}
