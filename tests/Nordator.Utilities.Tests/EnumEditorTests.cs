/*
 * Drives EnumEditor through a fake property grid. Grid supplies both the descriptor context and
 * the editor service, and its Pick callback plays the user on whatever control the editor drops
 * down. For a flags property the editor should show a CheckedListBox of the nonzero members with
 * the current bits checked, and return the OR of the items left checked. For a plain enum marked
 * SortByEnumName it should show a ListBox with the current value selected and return the new
 * selection, closing the drop-down.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class EnumEditorTests
    {
        [Flags]
        public enum Days { None = 0, Mon = 1, Tue = 2, Wed = 4 }

        public enum Colour { Red, Green, Blue, Azure }

        public class Target
        {
            [SortByEnumName]
            public Colour Colour { get; set; }
            public Days Days { get; set; }
        }

        // The property grid's side of a drop-down edit: the test plays the user in Pick.
        class Grid : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            /// <summary>
            /// Each test sets Pick before calling EditValue. DropDownControl calls it directly and
            /// then returns, so the editor reads the control's state as Pick left it.
            /// </summary>
            public Action<Control> Pick;
            public bool Closed;
            public object Instance { get; } = new Target();
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public IContainer Container { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            /// <summary>
            /// Only the editor service is offered, and the editor finds it through this lookup.
            /// </summary>
            public object GetService(Type t) { return t == typeof(IWindowsFormsEditorService) ? this : null; }
            public void DropDownControl(Control c) { Pick(c); }
            public void CloseDropDown() { Closed = true; }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
        }

        [Fact]
        public void U61_EnumEditorListsValuesAndCombinesFlags()
        {
            var editor = new EnumEditor();
            var grid = new Grid { PropertyDescriptor = TypeDescriptor.GetProperties(typeof(Target))["Days"] };
            grid.Pick = c =>
            {
                var list = (CheckedListBox)c;
                // The zero member None is not listed, and Mon|Wed shows as items 0 and 2 checked.
                Assert.Equal(new object[] { Days.Mon, Days.Tue, Days.Wed }, list.Items.Cast<object>());
                Assert.Equal(new object[] { Days.Mon, Days.Wed }, list.CheckedItems.Cast<object>());
                // Unchecking Mon and checking Tue turns Mon|Wed into Tue|Wed, the value asserted
                // below.
                list.SetItemChecked(0, false);
                list.SetItemChecked(1, true);
            };
            Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(grid));
            Assert.Equal(Days.Tue | Days.Wed, editor.EditValue(grid, grid, Days.Mon | Days.Wed));

            grid.PropertyDescriptor = TypeDescriptor.GetProperties(typeof(Target))["Colour"];
            grid.Pick = c =>
            {
                var list = (ListBox)c;
                // Red, the zero member, stays first, and the other members follow sorted by name.
                Assert.Equal(new object[] { Colour.Red, Colour.Azure, Colour.Blue, Colour.Green }, list.Items.Cast<object>());
                Assert.Equal(Colour.Green, list.SelectedItem);
                // Index 1 is Azure, so that becomes the edited value.
                list.SelectedIndex = 1;
            };
            Assert.Equal(Colour.Azure, editor.EditValue(grid, grid, Colour.Green));
            // Picking a value from the plain list closes the drop-down through CloseDropDown.
            Assert.True(grid.Closed);
        }
    }
}
