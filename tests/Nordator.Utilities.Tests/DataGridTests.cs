/*
 * Shows a DataGrid bound to a table, with a label column and a combo column whose values map to a
 * second table of colours, and checks layout, value mapping, editing, disabled cells and header
 * hover. Small subclasses expose protected members: control bounds, the combo box and the mouse
 * handlers. The steps run in order on one form, since each CurrentCell change commits or opens an
 * edit. A second test binds a list with a null value to check that painting it works.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Nordator.Utilities.UI.DataGrid;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class DataGridTests
    {
        class LabelColumn : DataGridLabelColumn
        {
            /// <summary>
            /// Exposes the protected layout calculation so padding and alignment can be checked on
            /// a made-up cell.
            /// </summary>
            public Rectangle Bounds(Rectangle cell) { return GetControlBounds(cell); }
        }

        public class Car
        {
            public string Nome { get; set; }
        }

        class ComboColumn : DataGridComboBoxColumn
        {
            public ComboColumn(DataView colours) : base(1, colours, "Nome", "Id") { }
            public ComboBox Combo { get { return ColumnComboBox; } }
        }

        class Grid : SolsariaGrid
        {
            /// <summary>
            /// Calls the protected mouse handlers directly, so hover tracking runs without real
            /// mouse input.
            /// </summary>
            public void MoveTo(Point p) { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0)); }
            public void Leave() { OnMouseLeave(EventArgs.Empty); }
        }

        [Fact]
        public void U60_DataGridColumnsLayOutMapAndEditComboValues()
        {
            var colours = new DataTable();
            colours.Columns.Add("Id", typeof(int));
            colours.Columns.Add("Nome", typeof(string));
            colours.Rows.Add(1, "Vermelho");
            colours.Rows.Add(2, "Azul");
            var table = new DataTable("Carros");
            table.Columns.Add("Nome", typeof(string));
            table.Columns.Add("Cor", typeof(int));
            table.Rows.Add("Um nome de carro bastante comprido", 2);
            table.Rows.Add("Outro", 1);

            var label = new LabelColumn { MappingName = "Nome", HeaderText = "Nome" };
            var combo = new ComboColumn(colours.DefaultView) { MappingName = "Cor", HeaderText = "Cor", Width = 100 };
            // Editing is allowed only when the row is not 1, so the second row's colour cell is
            // disabled.
            combo.DataGridDisableCell += (s, e) => e.EnableValue = e.Row != 1;
            var style = new DataGridTableStyle { MappingName = "Carros", GridLineColor = Color.Orange };
            style.GridColumnStyles.Add(label);
            style.GridColumnStyles.Add(combo);

            using (var form = new Form { ClientSize = new Size(500, 300) })
            {
                var grid = new Grid { Dock = DockStyle.Fill };
                grid.TableStyles.Add(style);
                grid.DataSource = table;
                form.Controls.Add(grid);
                form.Show();
                Application.DoEvents();

                // Once the grid has laid out the long first-row name, the label's control is wider
                // than 100 pixels.
                Assert.True(label.ControlSize.Width > 100);
                label.Padding.SetPadding(2);
                label.ControlSize = new Size(20, 10);
                label.VerticalAlignment = eVerticalAlignment.Bottom;
                label.Alignment = HorizontalAlignment.Right;
                // A 100x30 cell with 2-pixel padding and a 20x10 control aligned right and bottom
                // gives x = 100 - 2 - 20 = 78 and y = 30 - 2 - 10 = 18. The minimums are the
                // control plus both paddings: 20 + 4 = 24 and 10 + 4 = 14.
                Assert.Equal(new Rectangle(78, 18, 20, 10), label.Bounds(new Rectangle(0, 0, 100, 30)));
                Assert.Equal(24, label.MinimumWidth);
                Assert.Equal(14, label.MinimumHeight);

                // The user picks the first colour in the combo box over the first row.
                grid.CurrentCell = new DataGridCell(0, 1);
                Assert.True(combo.Combo.Visible);
                // Row 0 stores Cor 2, so the combo box shows the Nome of the colour with Id 2.
                Assert.Equal("Azul", combo.Combo.Text);
                combo.Combo.SelectedIndex = 0;
                // Setting SelectedIndex from code does not raise SelectionChangeCommitted, so the
                // protected handler is invoked by reflection to act as a user's choice.
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo.Combo, new object[] { EventArgs.Empty });
                // Moving to another cell commits the edit, which stores Id 1 in the row.
                grid.CurrentCell = new DataGridCell(1, 0);
                Application.DoEvents();
                Assert.Equal(1, table.Rows[0]["Cor"]);
                // The second row's colour cell is disabled: drawn in the grid line colour, not edited.
                grid.CurrentCell = new DataGridCell(1, 1);
                Rectangle disabled = grid.GetCellBounds(1, 1);
                // The combo box is not moved over a disabled cell.
                Assert.NotEqual(disabled.Top, combo.Combo.Top);
                using (var bmp = new Bitmap(grid.Width, grid.Height))
                {
                    grid.DrawToBitmap(bmp, new Rectangle(0, 0, grid.Width, grid.Height));
                    // Just inside the disabled cell, the pixel has the grid line colour. Fifteen
                    // pixels higher, above that cell, it does not.
                    Assert.Equal(Color.Orange.ToArgb(), bmp.GetPixel(disabled.Right - 3, disabled.Top + 2).ToArgb());
                    Assert.NotEqual(Color.Orange.ToArgb(), bmp.GetPixel(disabled.Right - 3, disabled.Top - 15).ToArgb());
                }

                int hovers = 0;
                grid.ColumnHoverChanged += (s, e) => hovers++;
                Rectangle cell = grid.GetCellBounds(0, 1);
                // Five pixels above the first row's cell lies the column header, so the hover
                // becomes column 1. Moving down into the cell brings it back to -1.
                grid.MoveTo(new Point(cell.X + 10, cell.Y - 5));
                Assert.Equal(1, grid.CurrentColumnHover);
                grid.MoveTo(new Point(cell.X + 20, cell.Y - 5));
                grid.MoveTo(new Point(cell.X + 10, cell.Y + 5));
                Assert.Equal(-1, grid.CurrentColumnHover);
                grid.Leave();
                // Three ColumnHoverChanged events are expected over the three moves and the leave.
                Assert.Equal(3, hovers);
                form.Close();
            }
        }

        [Fact]
        public void U60_LabelColumnPaintsAnEmptyValue()
        {
            // The second car leaves Nome null, which the label column has to paint.
            var cars = new System.Collections.Generic.List<Car> { new Car { Nome = "Um" }, new Car() };
            var label = new LabelColumn { MappingName = "Nome", HeaderText = "Nome" };
            // The style is mapped by the list's type name, which is the name the grid matches for
            // a bound list.
            var style = new DataGridTableStyle { MappingName = cars.GetType().Name };
            style.GridColumnStyles.Add(label);

            using (var form = new Form { ClientSize = new Size(300, 200) })
            {
                var grid = new Grid { Dock = DockStyle.Fill };
                grid.TableStyles.Add(style);
                grid.DataSource = cars;
                form.Controls.Add(grid);
                form.Show();
                // Drawing the whole grid paints the null value. The test passes if this does not
                // throw and both items stay bound.
                using (var bmp = new Bitmap(grid.Width, grid.Height))
                    grid.DrawToBitmap(bmp, new Rectangle(0, 0, grid.Width, grid.Height));
                Assert.Equal(2, grid.BindingContext[cars].Count);
                form.Close();
            }
        }
    }
}
