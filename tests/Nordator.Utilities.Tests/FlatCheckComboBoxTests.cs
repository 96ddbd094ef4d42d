/*
 * Tests FlatCheckComboBox with four ListItem entries whose values are powers of two. It checks
 * items by value or by text and reads back the checked values and their sum. It also checks the
 * display text for none, some and all checked, and the search condition built from the checked
 * values.
 */
using System.Linq;
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class FlatCheckComboBoxTests
    {
        [Fact]
        public void U64_CheckedItemsGiveValuesSummaryAndSearchCondition()
        {
            using (var form = new Form())
            {
                var combo = new FlatCheckComboBox { DisplayType = CheckComboDisplayType.SelectedText };
                combo.Items.AddRange(new object[] { new ListItem(1, "Red"), new ListItem(2, "Green"), new ListItem(4, "Blue"), new ListItem(8, "Black") });
                form.Controls.Add(combo);
                form.Show();
                // This text is shown while nothing is checked.
                Assert.Equal("Nenhum / Nenhuma", combo.Text);

                // Values given as strings still match the int item values 2 and 8.
                combo.SetCheckedValues(new[] { "2", "8" }, true);
                Assert.Equal(new object[] { 2, 8 }, combo.GetCheckedValues().Cast<object>());
                // The sum of the checked values is 2 + 8 = 10.
                Assert.Equal(10, combo.GetCheckedValuesSum(true));
                // With SelectedText and more than one item checked, the text shows the count
                // instead of the names.
                Assert.Equal("2 seleccionado/s", combo.Text);
                // Several checked values become an IN list.
                Assert.Equal(" WHERE  (Color IN (2,8)) ", combo.GetSearchCondition("Color", false).Build());
                Assert.Equal("Red", combo.GetFirstCheckedItem(false).ToString());

                // Items are also found by their text, whatever the case.
                combo.SetCheckToAll(false);
                // Matching "blue" to "Blue" shows text lookup ignores case; a single checked item
                // displays its own text and gives an equality condition.
                combo.SetCheckedItems(new[] { "blue" }, true);
                Assert.Equal("Blue", combo.Text);
                Assert.Equal(" WHERE  (Color = 4) ", combo.GetSearchCondition("Color", false).Build());

                combo.SetCheckToAll(true);
                Assert.Equal("Todos / Todas", combo.Text);
                // With every item checked there is no filter, so the result is null.
                Assert.Null(combo.GetSearchCondition("Color", false));
                form.Close();
            }
        }

        [Fact]
        public void U64_UnboundListBuildsConditionsOnItemValues()
        {
            using (var form = new Form())
            {
                var combo = new FlatCheckComboBox();
                combo.Items.AddRange(new object[] { new ListItem(1, "Red"), new ListItem(2, "Green"), new ListItem(4, "Blue"), new ListItem(8, "Black") });
                form.Controls.Add(combo);
                form.Show();

                // With three of four values checked, the condition excludes the one left
                // unchecked.
                combo.SetCheckedValues(new[] { 1, 4, 8 }, true);
                Assert.Equal(" WHERE  (Color <> 2) ", combo.GetSearchCondition("Color", false).Build());

                // Passing false unchecks 8, which leaves 1 and 4.
                combo.SetCheckedValues(new[] { 8 }, false);
                SearchCondition binary = combo.GetSearchConditionBinary(eSearchFieldType.Numeric, "Color", false);
                // The binary condition holds one item per checked value.
                Assert.Equal(new object[] { 1, 4 }, binary.Cast<SearchConditionItem>().Select(i => i.Value));
                // Checking items leaves the combo's SelectedIndex untouched.
                Assert.Equal(-1, combo.SelectedIndex);
                form.Close();
            }
        }
    }
}
