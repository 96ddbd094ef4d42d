/*
 * Checks ListItem lookup and selection by value in combo boxes, the generic variant keyed by
 * string, and cloning of a CheckListItem. FindItem returns the matching index or -1. SelectByValue
 * selects the match, or clears the selection when there is none. The clone must be a separate
 * CheckListItem that keeps the value and the checked state.
 */
using System.Windows.Forms;
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class ListItemTests
    {
        [Fact]
        public void U10_FindSelectAndClone()
        {
            var check = new CheckListItem(2, "Two", true);
            using (var form = new Form())
            {
                var cmb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                var names = new ComboBox { Top = 30 };
                form.Controls.AddRange(new Control[] { cmb, names });
                cmb.Items.AddRange(new object[] { new ListItem(1, "One"), check, new ListItem(3, "Three") });
                names.Items.AddRange(new object[] { new GenericListItem<string>("a", "Alpha"), new GenericListItem<string>("b", "Beta") });
                form.Show();

                Assert.Equal(2, ListItem.FindItem(cmb, 3));
                // Value 9 is not in the list, so the result is -1.
                Assert.Equal(-1, ListItem.FindItem(cmb, 9));
                ListItem.SelectByValue(cmb, 2);
                Assert.Equal(1, cmb.SelectedIndex);
                Assert.Equal("Two", cmb.Text);
                // With no match, the selection is cleared to -1 rather than keeping the previous
                // item.
                ListItem.SelectByValue(cmb, 9);
                Assert.Equal(-1, cmb.SelectedIndex);

                GenericListItem<string>.SelectByValue(names, "b");
                Assert.Equal("Beta", names.Text);
                form.Close();
            }

            var copy = (ListItem)check.Clone();
            Assert.NotSame(check, copy);
            Assert.True(Assert.IsType<CheckListItem>(copy).IsChecked);
            Assert.Equal(2, copy.Value);
            // Changing the copy's description leaves the original's text unchanged.
            copy.Description = "Changed";
            Assert.Equal("Two", check.ToString());
        }
    }
}
