/*
 * Checks the library's DataGridView column and editing-control types on a shown form. The first
 * test puts a single-choice list column and a multi-choice checked list column in one row and
 * reads their formatted cell text. It then feeds the stored values through free-standing editing
 * controls and reads back what each would commit. The second test confirms that items whose
 * display text is null are passed over, both when the drop-down width is fitted and when a
 * multi-choice value is formatted. The third checks that the image-button column accepts a
 * template only when it derives from its own cell type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Nordator.Utilities.UI.GridView;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class GridViewEditingTests
    {
        [Fact]
        public void U70_EditingControlsHandBackTheValuesPicked()
        {
            using (var form = new Form { Width = 500, Height = 300 })
            {
                // AllowUserToAddRows is off, so Rows[0] is the only row and no new-row placeholder
                // gets formatted.
                var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
                var single = new DataGridViewListItemComboColumn { Name = "single" };
                single.Items.AddRange(new[] { new ListItem(1, "One"), new ListItem(2, "Two"), new ListItem(3, "Three") });
                var multi = new DataGridViewCheckComboBoxColumn { Name = "multi" };
                multi.AddItem(1, "Red");
                multi.AddItem(2, "Green");
                multi.AddItem(4, "Blue");
                grid.Columns.Add(single);
                grid.Columns.Add(multi);
                // The single column stores the item value 2. The multi column stores a
                // semicolon-separated list of item values, here 1 and 4, which is displayed as
                // "Red; Blue".
                grid.Rows.Add(2, "1;4");
                // The editing controls are driven as the grid drives them: Mono's DataGridView
                // text box cell puts its own text box in place of a derived cell's EditType.
                var combo = new DataGridViewListItemComboEditingControl { EditingControlDataGridView = grid };
                var check = new DataGridViewCheckComboBoxEditingControl { EditingControlDataGridView = grid, DisplayMember = "Description", ValueMember = "Value" };
                form.Controls.Add(grid);
                form.Controls.Add(combo);
                form.Controls.Add(check);
                form.Show();
                Assert.Equal("Two", grid.Rows[0].Cells[0].FormattedValue);
                Assert.Equal("Red; Blue", grid.Rows[0].Cells[1].FormattedValue);

                // The editing control has no items of its own, so it is given the column's items
                // before a value is set.
                combo.Items.AddRange(single.Items.ToArray());
                combo.EditingControlFormattedValue = grid.Rows[0].Cells[0].Value;
                Assert.Equal("Two", combo.Text);
                // Index 2 is the third item, with value 3, so the committed formatted value is its
                // value as text rather than its description.
                combo.SelectedIndex = 2;
                Assert.Equal("3", combo.GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Commit));
                Assert.True(combo.EditingControlValueChanged);

                // Binding to the column's items, with DisplayMember and ValueMember set above,
                // lets the stored list "1;4" map back to descriptions.
                check.DataSource = multi.Items;
                check.AdjustDropDownWidth();
                check.EditingControlFormattedValue = grid.Rows[0].Cells[1].Value;
                Assert.Equal("Red; Blue", check.Text);
                // Checking index 1 (Green, 2) and unchecking index 0 (Red, 1) leaves 2 and 4.
                // These are joined with ';' and no space, unlike the "; " of the displayed text.
                check.SetChecked(1, true);
                check.SetChecked(0, false);
                Assert.Equal("2;4", check.GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Commit));
                // With nothing checked, the control reports DBNull rather than an empty string.
                check.SetCheckToAll(false);
                Assert.Equal(DBNull.Value, check.EditingControlFormattedValue);
                form.Close();
            }
        }

        /// <summary>
        /// Has a nullable Value and a Description that may be null, so an item can lack either
        /// part.
        /// </summary>
        private class NamedValue
        {
            public int? Value { get; set; }
            public string Description { get; set; }
        }

        [Fact]
        public void U70_ItemsWithNoTextAreSkippedWhenFittingAndFormatting()
        {
            using (var form = new Form { Width = 500, Height = 300 })
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
                var combo = new DataGridViewComboBoxColumnExt { Name = "combo", DisplayMember = "Description", DropDownWidth = 10 };
                combo.DefaultCellStyle.Font = grid.DefaultCellStyle.Font;
                // This item has no description, so fitting the drop-down must skip it instead of
                // measuring null text.
                combo.Items.Add(new NamedValue { Value = 1, Description = null });
                combo.Items.Add(new NamedValue { Value = 2, Description = "A rather long description" });
                var multi = new DataGridViewCheckComboBoxColumn { Name = "multi" };
                // The data source holds one item whose value is null and one whose description is
                // null.
                multi.DataSource = new List<NamedValue> { new NamedValue { Value = null, Description = "None" },
                    new NamedValue { Value = 1, Description = null }, new NamedValue { Value = 2, Description = "Two" } };
                grid.Columns.Add(combo);
                grid.Columns.Add(multi);
                // The stored "1;2" matches the item with no description and the one described
                // "Two". The expected formatted text is only "Two", so the textless item leaves no
                // empty entry or separator.
                grid.Rows.Add(null, "1;2");
                form.Controls.Add(grid);

                combo.AutoFitComboItems();
                // Starting from 10 pixels, the width must grow to fit the long description.
                Assert.True(combo.DropDownWidth > 10);
                Assert.Equal("Two", grid.Rows[0].Cells[1].FormattedValue);
            }
        }

        /// <summary>
        /// An empty subclass, used only to show that the column accepts a derived cell type as its
        /// template.
        /// </summary>
        private class DerivedImageButtonCell : DataGridViewImageButtonCell
        {
        }

        [Fact]
        public void U70_ImageButtonColumnTakesOnlyTemplatesDerivedFromItsCell()
        {
            using (var column = new DataGridViewImageButtonColumn())
            {
                column.CellTemplate = new DerivedImageButtonCell();
                Assert.IsType<DerivedImageButtonCell>(column.CellTemplate);
                // A plain image cell does not derive from the image-button cell, so assigning it
                // throws InvalidCastException.
                Assert.Throws<InvalidCastException>(() => column.CellTemplate = new DataGridViewImageCell());
            }
        }
    }
}
