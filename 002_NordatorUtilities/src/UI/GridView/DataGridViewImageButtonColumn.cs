/*
 * Makes an image column behave like a button. Its cells change picture on hover and press, show a
 * read-only picture when the column or grid is read-only, and can refuse selection. The column
 * keeps the four pictures and, whenever one changes, copies them into a freshly built cell
 * template and into every existing cell. It subscribes to the mouse, row, read-only and cell-state
 * events of whichever grid it belongs to. It remembers that grid in parent so the handlers can be
 * detached when the column moves. The handlers swap a cell's Value between pictures, preferring a
 * picture set on the cell over the column's.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewImageButtonColumn : DataGridViewImageColumn
    {
        /// <summary>
        /// Grid cursor saved on hover, so that leaving the cell can restore it.
        /// </summary>
        private Cursor defaultCursor;

        private Image imgOver, imgClick, imgReadOnly;

        /// <summary>
        /// Grid whose events are currently subscribed. It is kept because DataGridView already
        /// points at the new grid when OnDataGridViewChanged runs.
        /// </summary>
        private DataGridView parent;

        [Category("Appearance")]
        [DefaultValue(null)]
        public Image ImageMouseOver
        {
            get
            {
                return imgOver;
            }
            set
            {
                imgOver = value;
                UpdateCellImages();
            }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        public new Image Image
        {
            get
            {
                return base.Image;
            }
            set
            {
                base.Image = value;
                UpdateCellImages();
            }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        public Image ImageMouseClick
        {
            get
            {
                return imgClick;
            }
            set
            {
                imgClick = value;
                UpdateCellImages();
            }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        public Image ImageReadOnly
        {
            get
            {
                return imgReadOnly;
            }
            set
            {
                imgReadOnly = value;
                UpdateCellImages();
            }
        }

        /// <summary>
        /// When true, cells of this column are deselected as soon as they become selected, unless
        /// they are read-only.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool DisableSelection { get; set; }

        /// <summary>
        /// Read by DataGridViewImageButtonCell to decide what the new-row placeholder shows.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(eNewRowBehavior.None)]
        public eNewRowBehavior NewRowBehavior { get; set; }

        private bool IsReadOnly
        {
            get
            {
                // True when either the column or the whole grid is read-only. All mouse and
                // selection handlers do nothing while this is true.
                return this.ReadOnly || (this.DataGridView != null && this.DataGridView.ReadOnly);
            }
        }

        /// <summary>
        /// Cells created later are cloned from the template and get the new pictures, but rows that
        /// already exist keep their own cell objects, so each one is updated here. The new-row
        /// placeholder is skipped. Index &gt;= 0 means the column is already in a grid.
        /// </summary>
        private void UpdateCellImages()
        {
            //Force an update by re-setting the template.
            this.CellTemplate = new DataGridViewImageButtonCell()
            {
                Image = Image,
                ImageMouseClick = this.ImageMouseClick,
                ImageMouseOver = this.ImageMouseOver,
                ImageReadOnly = this.ImageReadOnly
            };
            //Find existing cells and manually update them.
            if (this.DataGridView != null && this.Index >= 0)
                foreach (DataGridViewRow row in this.DataGridView.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    // This cast throws if a cell in this column is of another type.
                    DataGridViewImageButtonCell cell = (DataGridViewImageButtonCell)row.Cells[this.Index];
                    cell.Image = Image;
                    cell.ImageMouseClick = this.ImageMouseClick;
                    cell.ImageMouseOver = this.ImageMouseOver;
                    cell.ImageReadOnly = this.ImageReadOnly;
                }
        }

        public DataGridViewImageButtonColumn(bool valuesAreIcons)
            : base(valuesAreIcons)
        {
            CellTemplate = new DataGridViewImageButtonCell();
        }

        public DataGridViewImageButtonColumn()
        {
            CellTemplate = new DataGridViewImageButtonCell();
        }

        protected override void OnDataGridViewChanged()
        {
            base.OnDataGridViewChanged();

            // Unsubscribes from the previous grid before subscribing to the new one. This way a
            // column moved between grids never handles an event twice or keeps reacting to the old
            // grid.
            if (parent != null)
            {
                parent.CellMouseEnter -= DataGridView_CellMouseEnter;
                parent.CellMouseLeave -= DataGridView_CellMouseLeave;
                parent.CellMouseDown -= DataGridView_CellMouseDown;
                parent.UserAddedRow -= DataGridView_UserAddedRow;
                parent.ReadOnlyChanged -= DataGridView_ReadOnlyChanged;
                parent.CellStateChanged -= DataGridView_CellStateChanged;
            }

            if (this.DataGridView != null)
            {
                this.DataGridView.CellMouseEnter += DataGridView_CellMouseEnter;
                this.DataGridView.CellMouseLeave += DataGridView_CellMouseLeave;
                this.DataGridView.CellMouseDown += DataGridView_CellMouseDown;
                this.DataGridView.UserAddedRow += DataGridView_UserAddedRow;
                this.DataGridView.ReadOnlyChanged += DataGridView_ReadOnlyChanged;
                this.DataGridView.CellStateChanged += DataGridView_CellStateChanged;
                // Captures the grid's cursor at attach time as the value to restore after a hover.
                defaultCursor = this.DataGridView.Cursor;
                parent = this.DataGridView;
            }
        }

        public override bool ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                // Re-applies the read-only state to every existing cell, so each cell's ReadOnly
                // flag and read-only picture follow the column.
                base.ReadOnly = value;
                if (this.DataGridView != null)
                    DataGridView_ReadOnlyChanged(this.DataGridView, EventArgs.Empty);
            }
        }

        #region Delegated properties

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                if (value != null
                    && !typeof(DataGridViewImageButtonCell).IsAssignableFrom(value.GetType()))
                {
                    throw new InvalidCastException("The CellTemplate has to derive from DataGridViewImageButtonCell.");
                }
                base.CellTemplate = value;
            }
        }

        #endregion

        /// <summary>
        /// The pictures are copied through the property setters, which also rebuild the clone's
        /// template with the same pictures; the selection and new-row settings are copied too.
        /// </summary>
        public override object Clone()
        {
            DataGridViewImageButtonColumn c = base.Clone() as DataGridViewImageButtonColumn;
            c.Image = Image;
            c.ImageReadOnly = ImageReadOnly;
            c.ImageMouseClick = ImageMouseClick;
            c.ImageMouseOver = ImageMouseOver;
            c.DisableSelection = DisableSelection;
            c.NewRowBehavior = NewRowBehavior;

            return c;
        }

        #region DataGridViewImageButton Events

        /// <summary>
        /// UserAddedRow reports the fresh new-row placeholder, so the row the user just started
        /// sits one index above it. That row's cell is given the column's normal picture.
        /// </summary>
        private void DataGridView_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            (this.DataGridView[this.Index, e.Row.Index - 1] as DataGridViewImageButtonCell).Value = Image;
        }

        private void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            //If the position of the click is in this column and the cell is not a row header and not the new row.
            if (IsReadOnly || e.ColumnIndex != this.Index || e.RowIndex == -1 || e.RowIndex == this.DataGridView.NewRowIndex)
                return;

            DataGridViewImageButtonCell cell = this.DataGridView[e.ColumnIndex, e.RowIndex] as DataGridViewImageButtonCell;

            if (cell.ReadOnly)
                return;

            // A press picture set on the cell takes precedence over the column's. If both are
            // null, the value becomes null, and for image (not icon) values the cell then formats
            // as the column's normal picture.
            cell.Value = cell.ImageMouseClick ?? ImageMouseClick;
        }

        private void DataGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            //If the position of the mouse is in this column and the cell is not a row header and not the new row.
            if (IsReadOnly || e.ColumnIndex != this.Index || e.RowIndex == -1 || e.RowIndex == this.DataGridView.NewRowIndex)
                return;

            //Revert the cell back to it's normal image.
            DataGridViewImageButtonCell cell = this.DataGridView[e.ColumnIndex, e.RowIndex] as DataGridViewImageButtonCell;
            if (cell.ReadOnly)
                return;

            // Restores the cell's own normal picture, or the column's, and puts back the cursor
            // saved on enter.
            cell.Value = cell.Image ?? Image;
            this.DataGridView.Cursor = defaultCursor;
        }

        private void DataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            //If the position of the mouse is in this column and the cell is not a row header and not the new row.
            if (IsReadOnly || e.ColumnIndex != this.Index || e.RowIndex == -1 || e.RowIndex == this.DataGridView.NewRowIndex)
                return;

            DataGridViewImageButtonCell cell = this.DataGridView[e.ColumnIndex, e.RowIndex] as DataGridViewImageButtonCell;

            if (cell.ReadOnly)
                return;

            // The current cursor is saved before switching to the hand, so that leaving the cell
            // can put it back.
            defaultCursor = this.DataGridView.Cursor;
            cell.Value = cell.ImageMouseOver ?? ImageMouseOver;
            this.DataGridView.Cursor = Cursors.Hand;
        }

        private void DataGridView_ReadOnlyChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow r in this.DataGridView.Rows)
            {
                if (r.IsNewRow)
                    continue;
                // The new-row placeholder is left out. Every other cell takes the combined
                // column-or-grid read-only state, and the cell's setter repaints the cell when
                // that state changes.
                r.Cells[this.Index].ReadOnly = IsReadOnly;
            }
        }

        private void DataGridView_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {
            // Acts only when DisableSelection is on and the change concerns an editable cell of
            // this column outside the header and new rows.
            if (!DisableSelection || IsReadOnly || e.Cell.ColumnIndex != this.Index || e.Cell.RowIndex == -1 || e.Cell.RowIndex == this.DataGridView.NewRowIndex)
                return;

            DataGridViewImageButtonCell cell = this.DataGridView[this.Index, e.Cell.RowIndex] as DataGridViewImageButtonCell;

            if (cell.ReadOnly)
                return;

            // Only a change in the Selected state triggers the deselect; other state changes pass
            // through.
            if ((e.StateChanged & DataGridViewElementStates.Selected) != 0)
                e.Cell.Selected = false;
        }

        #endregion

        /// <summary>
        /// None shows the normal picture on the new row, HideImage shows nothing, and
        /// ShowReadOnlyImage shows the read-only picture, as applied in the cell's
        /// GetFormattedValue.
        /// </summary>
        public enum eNewRowBehavior
        {
            None,
            HideImage,
            ShowReadOnlyImage
        }

    }
}
