/*
 * Combo box that serves as a grid cell's editor. It is always in drop-down list style, so the user
 * can only pick existing items and cannot type free text. Binding is set before the style is
 * forced, and one window message is dropped before default processing.
 */
namespace Nordator.Utilities.UI.DataGrid;

using System.Data;
using System.Windows.Forms;

/// <summary>
/// Summary description for DataGridComboBox.
/// </summary>
public class DataGridComboBox : FlatComboBox
{
    /// <summary>
    /// Internal construct, sets dropdown style.
    /// </summary>
    public DataGridComboBox()
    {
        // The following lines forces the dropdown style to be a dropdown list (as opposed to a combo.)
        this.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    /// <summary>
    /// Constructor - Sets the values on the combobox.
    /// </summary>
    /// <param name="DataSource">DataSource for combobox.</param>
    /// <param name="DisplayMember">Value displayed in the combobox.</param>
    /// <param name="ValueMember">Internal data state.</param>
    public DataGridComboBox(DataTable DataSource, string DisplayMember, string ValueMember)
    {
        // The constructor takes a DataTable, but DataGridComboBoxColumn casts its combo box's
        // DataSource to a DataView, so that column must be given a view.
        this.DataSource = DataSource;
        this.DisplayMember = DisplayMember;
        this.ValueMember = ValueMember;

        // The following lines forces the dropdown style to be a dropdown list (as opposed to a combo.)
        this.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    protected override void WndProc(ref Message m)
    {
        // Messages with this id return at once, so the base combo box never processes them.
        if (m.Msg == 0x101)
            return;

        base.WndProc(ref m);
    }
}
