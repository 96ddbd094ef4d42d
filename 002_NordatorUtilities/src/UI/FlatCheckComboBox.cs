/*
 * Provides a Windows Forms drop-down in which every item carries its own check state, shown as a
 * box drawn beside the item text. The check states live in a CheckCollection keyed by item
 * position. The combo box's own selection is replaced by a private cursor that the bulk methods
 * move over the items to read their values, with onCode muting the selection events while they do
 * so. On the first WM_CTLCOLORLISTBOX the native list window is subclassed, so clicks toggle
 * checks instead of selecting. Every change rewrites a Label laid over the control with a summary,
 * and the search methods turn the checked values into SearchCondition objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

using Nordator.Utilities.Properties;
using Nordator.Utilities.SystemManagement;

namespace Nordator.Utilities.UI
{
    public class FlatCheckComboBox : FlatComboBox
    {
        /// <summary>
        /// Default texts for the summary label; the multiple text is a format string whose {0}
        /// receives the checked count.
        /// </summary>
        private const string DefaultUnselectedText = "Nenhum / Nenhuma";
        private const string DefaultAllSelectedText = "Todos / Todas";
        private const string DefaultMultipleText = "{0} seleccionado/s";
        /// <summary>
        /// Created on the first WM_CTLCOLORLISTBOX in WndProc and kept for the life of the control,
        /// so the list window is subclassed only once.
        /// </summary>
        private FlatCheckLstSubclass lstSubclass;
        /// <summary>
        /// Label laid over the combo box face; its text is the summary that UpdateCheckedItems
        /// writes and the Text property exposes.
        /// </summary>
        private Label lblDisplay;
        private StringFormat format;
        private ImageAttributes imageAttr;
        /// <summary>
        /// Size in pixels of the box drawn for each item; MeasureItemHelper also uses imgHeight as
        /// the minimum item height.
        /// </summary>
        private const int imgHeight = 15;
        private const int imgWidth = 15;
        private const int offsetImage = 1;
        private const int offsetTitle = 2;
        private const int offsetItemTop = 0;
        private const int offsetItemBottom = 0;
        /// <summary>
        /// Win32 message numbers handled in WndProc.
        /// </summary>
        private const int WM_CTLCOLORLISTBOX = 0x0134;
        private const int CB_GETCURSEL = 0x0147;

        private CheckComboDisplayType displayType;
        private string unselectedText = DefaultUnselectedText;
        private string allSelectedText = DefaultAllSelectedText;
        private string multipleText = DefaultMultipleText;

        /// <summary>
        /// Check states stored by item position; indices past its end read as unchecked.
        /// </summary>
        protected CheckCollection arrChecks = null;
        /// <summary>
        /// Indices whose box is neither drawn nor checkable; SetChecked always stores these as
        /// unchecked.
        /// </summary>
        protected List<int> hiddenChecks = new List<int>();
        /// <summary>
        /// Read by the list subclass on right-click: when false, a right-click always unchecks
        /// every item.
        /// </summary>
        private bool bAcceptRightClick = true;
        /// <summary>
        /// True while code walks the items through SelectedIndex. It mutes the selection-changed
        /// events and makes SetChecked skip the summary refresh, so bulk operations refresh only
        /// once at the end.
        /// </summary>
        private bool onCode;

        /// <summary>
        /// Raised whenever a stored check state actually changes, carrying the item and its index.
        /// </summary>
        public event ItemCheckEventHandler ItemCheckChanged;

        /// <summary>
        /// Fixes owner-draw variable mode, so OnMeasureItem and OnDrawItem run for each item, and
        /// drop-down-list style; both are then exposed read-only. The label handlers open the list
        /// and forward mouse and focus events. UpdateCheckedItems runs before any items exist, so
        /// in SelectedText mode the label starts with UnselectedText.
        /// </summary>
        public FlatCheckComboBox() : base()
        {
            InitializeComponent();

            arrChecks = new CheckCollection();

            base.DrawMode = DrawMode.OwnerDrawVariable;
            base.DropDownStyle = ComboBoxStyle.DropDownList;

            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            lblDisplay = new Label();
            lblDisplay.Name = "lblFlatCheckComboDisplay";
            lblDisplay.BringToFront();
            lblDisplay.TextAlign = ContentAlignment.MiddleLeft;
            lblDisplay.BackColor = this.BackColor;
            lblDisplay.Location = new Point(offsetImage, 1);
            lblDisplay.Click += new EventHandler(lblDisplay_Click);
            lblDisplay.MouseEnter += new EventHandler(lblDisplay_MouseEnter);
            lblDisplay.GotFocus += new EventHandler(lblDisplay_GotFocus);
            lblDisplay.LostFocus += new EventHandler(lblDisplay_LostFocus);

            // Any actual change of a stored state is relayed as ItemCheckChanged.
            arrChecks.CheckStateChanged += new ItemCheckEventHandler(arrChecks_CheckStateChanged);
            UpdateCheckedItems();

            this.Controls.Add(lblDisplay);
        }

        /// <summary>
        /// Cursor for the methods below, which set it to each index in turn before reading
        /// SelectedItem or SelectedValue. It lives only in this field and is never passed to the
        /// native control.
        /// </summary>
        private int _selIndex = -1;
        public override int SelectedIndex
        {
            get { return this._selIndex; }
            set { this._selIndex = value; }
        }

        /// <summary>
        /// Hidden from the designer and read-only, so the mode set in the constructor cannot be
        /// changed through this property.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(DrawMode.OwnerDrawVariable)]
        public new DrawMode DrawMode
        {
            get { return base.DrawMode; }
        }

        [Browsable(false)]
        [DefaultValue(ComboBoxStyle.DropDownList)]
        public new ComboBoxStyle DropDownStyle
        {
            get { return base.DropDownStyle; }
        }

        /// <summary>
        /// Setting null is ignored; any other value refreshes the summary at once. AllSelectedText
        /// and MultipleText follow the same rule.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(DefaultUnselectedText)]
        public string UnselectedText
        {
            get { return unselectedText; }
            set
            {
                if (null != value)
                {
                    this.unselectedText = value;
                    this.UpdateCheckedItems();
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(DefaultAllSelectedText)]
        public string AllSelectedText
        {
            get { return allSelectedText; }
            set
            {
                if (null != value)
                {
                    this.allSelectedText = value;
                    this.UpdateCheckedItems();
                }
            }
        }

        /// <summary>
        /// Passed to string.Format with the checked count; with three items checked, {0} becomes 3.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(DefaultMultipleText)]
        public string MultipleText
        {
            get { return this.multipleText; }
            set
            {
                if (null != value)
                {
                    this.multipleText = value;
                    this.UpdateCheckedItems();
                }
            }
        }

        /// <summary>
        /// Chooses in UpdateCheckedItems between the count-style summary (SelectedText) and a list
        /// of names; a change refreshes the label.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(CheckComboDisplayType.BuildSelectedItems)]
        public CheckComboDisplayType DisplayType
        {
            get { return this.displayType; }
            set
            {
                this.displayType = value;
                this.UpdateCheckedItems();
            }
        }

        [Browsable(true)]
        [DefaultValue(true)]
        [Category("Behaviour")]
        public bool AcceptRightClick
        {
            get { return this.bAcceptRightClick; }
            set { this.bAcceptRightClick = value; }
        }

        /// <summary>
        /// Created once and shared by MeasureItemHelper and OnDrawItem, so text is measured and
        /// drawn with the same wrapping, trimming and vertical centring; Dispose releases it.
        /// </summary>
        protected StringFormat Format
        {
            get
            {
                if (null == this.format)
                {
                    this.format = new StringFormat(StringFormatFlags.NoClip | StringFormatFlags.MeasureTrailingSpaces)
                    {
                        Trimming = StringTrimming.EllipsisWord,
                        LineAlignment = StringAlignment.Center
                    };
                }

                return this.format;
            }
        }

        /// <summary>
        /// The colour key makes pixels equal to Color.Transparent transparent when the check images
        /// are drawn.
        /// </summary>
        protected ImageAttributes ImageAttributes
        {
            get
            {
                if (null == this.imageAttr)
                {
                    this.imageAttr = new ImageAttributes();
                    this.imageAttr.SetColorKey(Color.Transparent, Color.Transparent);
                }

                return this.imageAttr;
            }
        }

        /// <summary>
        /// Reads and writes the summary label, not the native combo box text; SetCheckedItems reads
        /// each item's display text instead.
        /// </summary>
        public string Text
        {
            get { return this.lblDisplay.Text; }
            protected set { this.lblDisplay.Text = value; }
        }

        /// <summary>
        /// Measures an item's text wrapped to the drop-down width less a fixed margin, and less one
        /// scroll bar width when there are more items than MaxDropDownItems. The height never drops
        /// below imgHeight: a one-line text measuring 13 pixels still gives 15.
        /// </summary>
        private SizeF MeasureItemHelper(Graphics g, string displayText)
        {

            int wid = this.DropDownWidth - 18 /*16 + 2*/;
            if (this.Items.Count > this.MaxDropDownItems)
                wid -= SystemInformation.VerticalScrollBarWidth;

            SizeF sz = g.MeasureString(displayText, this.Font, wid, this.Format);
            sz.Height = Math.Max(imgHeight, sz.Height);
            return sz;
        }

        public override int GetLargestTextExtent()
        {
            return base.GetLargestTextExtent();
        }

        /// <summary>
        /// Releases the lazily created drawing objects only on explicit disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != this.format)
                    this.format.Dispose();

                if (null != this.imageAttr)
                    this.imageAttr.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Draws the background, then the check image unless the index is hidden, then the text,
        /// then the focus rectangle. The text rectangle starts after the box and offsetTitle:
        /// bounds at X 0 put the box at X 1 and the text at X 18, with width and height rounded up
        /// from the measured size. Indices outside the item range go straight to the base class.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index >= 0 && Items.Count > 0 && e.Index < Items.Count)
            {
                string displayText = this.GetItemText(Items[e.Index]);
                bool isChecked = GetChecked(e.Index);
                SizeF sz = this.MeasureItemHelper(e.Graphics, displayText);

                e.DrawBackground();

                Rectangle rChk = new Rectangle(
                    e.Bounds.Location.X + offsetImage, e.Bounds.Location.Y,
                    imgWidth, imgHeight);

                if (!hiddenChecks.Contains(e.Index))
                {
                    Bitmap bmp;
                    // At 120 DPI or more the 17x17 images are chosen, otherwise the 15x15 ones;
                    // both are drawn into the same imgWidth by imgHeight box.
                    if (ScreenUtil.ScreenDpi.Width >= 120)
                    {
                        bmp = isChecked ? Resources.RectangleChecked_17x17 : Resources.RectangleEmpty_17x17;
                    }
                    else
                    {
                        bmp = isChecked ? Resources.RectangleChecked_15x15 : Resources.RectangleEmpty_15x15;
                    }

                    e.Graphics.DrawImage(bmp, rChk, 0, 0, imgWidth, imgHeight,
                        GraphicsUnit.Pixel, this.ImageAttributes);
                }

                rChk.X += rChk.Width + offsetTitle;
                rChk.Width = (int)Math.Ceiling(sz.Width);
                rChk.Height = (int)Math.Ceiling(sz.Height);

                using (Brush textBrush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(displayText, this.Font, textBrush, rChk, this.Format);

                e.DrawFocusRectangle();
            }

            base.OnDrawItem(e);
        }

        /// <summary>
        /// Sizes each item with the same helper used for drawing, truncating the measured float
        /// size to whole pixels.
        /// </summary>
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            if (e.Index >= 0 && Items.Count > 0 && e.Index < Items.Count)
            {
                string displayText = this.GetItemText(Items[e.Index]);
                SizeF sz = this.MeasureItemHelper(e.Graphics, displayText);
                e.ItemHeight = (int)sz.Height;
                e.ItemWidth = (int)sz.Width;
            }

            base.OnMeasureItem(e);
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
        }

        /// <summary>
        /// Item sizes depend on DropDownWidth through MeasureItemHelper, so the items are refreshed
        /// to be measured again.
        /// </summary>
        protected override void OnDropDownWidthChanged()
        {
            this.RefreshItems();
            base.OnDropDownWidthChanged();
        }

        /// <summary>
        /// The label is resized only when the control becomes visible and is not being disposed;
        /// OnResize keeps it in step after that.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (this.Visible && !this.Disposing)
            {
                lblDisplay.Size = new Size(
                    this.Width - SystemInformation.VerticalScrollBarWidth - offsetTitle,
                    this.Height - offsetTitle
                );
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Leaves a strip as wide as a vertical scroll bar uncovered on the right, so clicks
            // there reach the combo box itself rather than the label.
            lblDisplay.Size = new Size(
                this.Width - SystemInformation.VerticalScrollBarWidth - offsetTitle,
                this.Height - offsetTitle
            );
            base.OnResize(e);
        }

        /// <summary>
        /// Selection events are dropped while onCode is set, because the cursor moves made from
        /// code are not user choices.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (this.onCode) return;
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnSelectedItemChanged(EventArgs e)
        {
            if (this.onCode) return;
            base.OnSelectedItemChanged(e);
        }

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            if (this.onCode) return;
            base.OnSelectedValueChanged(e);
        }

        /// <summary>
        /// WM_CTLCOLORLISTBOX carries the list box handle in LParam; the first non-zero handle is
        /// used to subclass the list. CB_GETCURSEL is answered with -1 without reaching the base,
        /// so the native control reports no current selection. Any exception is written to the
        /// trace and swallowed rather than propagated.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                switch (m.Msg)
                {
                    case WM_CTLCOLORLISTBOX:
                        IntPtr lst = m.LParam;
                        if (this.lstSubclass == null && lst != IntPtr.Zero)
                        {
                            this.lstSubclass = new FlatCheckLstSubclass(lst, this);
                        }
                        break;

                    case CB_GETCURSEL:
                        m.Result = new IntPtr(-1);
                        return;
                }
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ERROR: " + ex.Message);
            }
        }

        //--Metodos publicos

        public virtual void SetChecked(int index, bool isChecked)
        {
            // Hidden indices are always stored unchecked, whatever isChecked says. Writing to the
            // collection pads it up to index and raises ItemCheckChanged only on a real change.
            // The summary refresh is skipped while onCode is set.
            if (hiddenChecks.Contains(index))
            {
                arrChecks[index] = CheckState.Unchecked;
            }
            else
            {
                arrChecks[index] = (isChecked ? CheckState.Checked : CheckState.Unchecked);
            }

            if (!onCode)
            {
                this.UpdateCheckedItems();
            }
        }

        /// <summary>
        /// Finds the item with Items.IndexOf and throws KeyNotFoundException when it is absent,
        /// instead of checking nothing.
        /// </summary>
        public virtual void SetChecked(object o, bool isChecked)
        {
            int i = Items.IndexOf(o);

            if (i < 0) throw new KeyNotFoundException("Item not found");

            SetChecked(i, isChecked);
        }

        /// <summary>
        /// Wraps the value in an object array, so SetCheckedValues matches it by Equals only,
        /// without the string comparison used for string arrays; the string "3" does not match an
        /// int value 3.
        /// </summary>
        public virtual void SetCheckedByValue(object o, bool isChecked)
        {
            object[] v = { o };
            SetCheckedValues(v, isChecked);
        }

        /// <summary>
        /// Walks every item with onCode set, moving the SelectedIndex cursor, and checks or
        /// unchecks the items whose value is in vals. The value is SelectedValue when a DataSource
        /// is bound; otherwise it is a ListItem's Value, the ValueMember property read by
        /// reflection, or the item itself. A value matches by Equals or, when vals is a string
        /// array, also by its ToString text: {"3"} matches an int value 3. The cursor and onCode
        /// are restored in finally, then the summary refreshes once.
        /// </summary>
        public virtual void SetCheckedValues(Array vals, bool check)
        {
            int selected = this.SelectedIndex;
            this.onCode = true;
            try
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    this.SelectedIndex = i;
                    if (this.DataSource != null)
                    {
                        if (
                            ((((vals as string[]) != null) && (Array.IndexOf(vals, (SelectedValue.ToString())) >= 0)) || (Array.IndexOf(vals, this.SelectedValue) >= 0))
                        )
                        {
                            SetChecked(i, check);
                        }
                    }
                    else
                    {
                        ListItem li = SelectedItem as ListItem;
                        if (li != null)
                        {
                            // Skips the item unless its value is found as text in a string array
                            // or by Equals in any array.
                            if ((((vals as string[]) == null) || (Array.IndexOf(vals, (li.Value.ToString())) < 0)) && (Array.IndexOf(vals, li.Value) < 0))
                            {
                                continue;
                            }
                            SetChecked(i, check);
                        }
                        else if (!String.IsNullOrEmpty(this.ValueMember))
                        {
                            // A missing property gives null and an ambiguous name is caught, so
                            // such items are skipped; a null value never matches.
                            System.Reflection.PropertyInfo propInfo = null;
                            try
                            {
                                propInfo = Items[i].GetType().GetProperty(this.ValueMember);
                            }
                            catch (System.Reflection.AmbiguousMatchException) { }
                            if (propInfo != null)
                            {
                                object value = propInfo.GetValue(Items[i], null);
                                if (value != null && ((((vals as string[]) != null) && (Array.IndexOf(vals, (value.ToString())) >= 0)) || (Array.IndexOf(vals, value) >= 0)))
                                {
                                    SetChecked(i, check);
                                }
                            }
                        }
                        else if (Array.IndexOf(vals, SelectedItem) >= 0)
                        {
                            SetChecked(i, check);
                        }
                    }
                }
            }
            finally
            {
                this.SelectedIndex = selected;
                this.onCode = false;
            }
            this.UpdateCheckedItems();
        }

        /// <summary>
        /// Matches items by the item's display text at each cursor position, compared with vals
        /// ignoring case; items for which IsEmpty is true are never matched. The cursor and onCode
        /// are restored in finally and the summary refreshes once.
        /// </summary>
        public virtual void SetCheckedItems(string[] vals, bool check)
        {
            int selected = this.SelectedIndex;
            this.onCode = true;
            try
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    this.SelectedIndex = i;
                    string valor = this.GetItemText(this.SelectedItem);
                    if (!valor.IsEmpty() && vals.Any(s => String.Compare(s, valor, StringComparison.OrdinalIgnoreCase) == 0))
                        SetChecked(i, check);
                }
            }
            finally
            {
                this.SelectedIndex = selected;
                this.onCode = false;
            }
            this.UpdateCheckedItems();
        }

        /// <summary>
        /// Indices beyond the stored states read as unchecked, so this returns false for them.
        /// </summary>
        public bool GetChecked(int index)
        {
            return (arrChecks[index] == CheckState.Checked);
        }

        /// <summary>
        /// Returns false when the object is not in Items.
        /// </summary>
        public bool GetChecked(object obj)
        {
            int index = Items.IndexOf(obj);
            return (index >= 0 && GetChecked(index));
        }

        /// <summary>
        /// True as soon as one item's state equals areChecked, so AnyChecked(false) asks whether
        /// anything is unchecked; an empty list gives false.
        /// </summary>
        public bool AnyChecked(bool areChecked = true)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (this.GetChecked(i) == areChecked) return true;
            }
            return false;
        }

        /// <summary>
        /// Collects the values of items whose state equals areChecked, or of every item when
        /// areChecked is null, moving the cursor with onCode set. The value rules match
        /// SetCheckedValues, except that a bound and sorted combo throws and ValueMember items with
        /// a null value are left out. The cursor and onCode are restored before returning.
        /// </summary>
        public virtual ArrayList GetCheckedValues(bool? areChecked = true)
        {
            ArrayList arrList = new ArrayList();
            int selected = this.SelectedIndex;
            this.onCode = true;

            for (int i = 0; i < Items.Count; i++)
            {
                if (areChecked != null && GetChecked(i) != areChecked) continue;

                SelectedIndex = i;
                if (DataSource != null)
                {
                    if (this.Sorted)
                        throw new Exception("DataBinded ComboBox cannot be sorted");

                    arrList.Add(this.SelectedValue);
                }
                else
                {
                    ListItem li = SelectedItem as ListItem;
                    if (li != null)
                    {
                        arrList.Add(li.Value);
                    }
                    else if (!String.IsNullOrEmpty(this.ValueMember))
                    {
                        System.Reflection.PropertyInfo propInfo = null;
                        try
                        {
                            propInfo = Items[i].GetType().GetProperty(this.ValueMember);
                        }
                        catch (System.Reflection.AmbiguousMatchException) { }
                        if (propInfo != null)
                        {
                            object value = propInfo.GetValue(Items[i], null);
                            if (value != null)
                                arrList.Add(value);
                        }
                    }
                    else
                    {
                        arrList.Add(SelectedItem);
                    }
                }
            }

            this.SelectedIndex = selected;
            this.onCode = false;
            return arrList;
        }

        /// <summary>
        /// ArrayList.ToArray(Type) throws InvalidCastException if any value is not a T.
        /// </summary>
        public virtual T[] GetCheckedValues<T>(bool? areChecked = true)
        {
            return (T[])this.GetCheckedValues(areChecked).ToArray(typeof(T));
        }

        public virtual string GetCheckedValuesAsString(string separator)
        {
            return GetCheckedValuesAsString(true, separator);
        }

        /// <summary>
        /// Joins each value's ToString with separator between entries; with no values the result is
        /// an empty string.
        /// </summary>
        public virtual string GetCheckedValuesAsString(bool? areChecked, string separator)
        {
            ArrayList arrList = GetCheckedValues(areChecked);

            string rtn = "";
            for (int i = 0; i < arrList.Count; i++)
            {
                if (rtn.Length > 0)
                    rtn += separator;

                rtn += arrList[i].ToString();
            }
            return rtn;
        }

        /// <summary>
        /// Combines the values with bitwise OR, so they act as flags: 1, 2 and 4 give 7, while 3
        /// and 1 give 3. Each value must be a boxed int or the cast throws.
        /// </summary>
        public virtual int GetCheckedValuesSum(bool? areChecked)
        {
            ArrayList arrList = GetCheckedValues(areChecked);

            int sum = 0;
            for (int i = 0; i < arrList.Count; i++)
            {
                sum |= (int)arrList[i];
            }

            return sum;
        }

        /// <summary>
        /// Returns the SelectedValue of the first item whose state equals areChecked, or null if
        /// there is none; the cursor is put back right after the read.
        /// </summary>
        public virtual object GetFirstCheckedValue(bool areChecked)
        {
            object val = null;
            int selected = this.SelectedIndex;
            this.onCode = true;
            for (int i = 0; i < Items.Count; i++)
            {
                if (GetChecked(i) == areChecked)
                {
                    this.SelectedIndex = i;
                    val = this.SelectedValue;
                    this.SelectedIndex = selected;
                    break;
                }
            }
            this.onCode = false;
            return val;
        }

        /// <summary>
        /// Same walk as GetFirstCheckedValue, returning the item object rather than its value.
        /// </summary>
        public virtual object GetFirstCheckedItem(bool areChecked)
        {
            object val = null;
            int selected = this.SelectedIndex;
            this.onCode = true;
            for (int i = 0; i < Items.Count; i++)
            {
                if (GetChecked(i) == areChecked)
                {
                    this.SelectedIndex = i;
                    val = SelectedItem;
                    this.SelectedIndex = selected;
                    break;
                }
            }
            this.onCode = false;
            return val;
        }

        /// <summary>
        /// Asks for one item more than the limit so the overload below can tell that more exist and
        /// add an ellipsis. With maxItemsInList 3 and five items checked, four are fetched, three
        /// are joined and "; ..." is added. A null limit or int.MaxValue fetches all items, because
        /// the comparison then fails and passes null.
        /// </summary>
        public virtual string GetItemsText(bool areChecked = true, int? maxItemsInList = null, string separator = "; ")
        {
            ArrayList itemCol = this.GetCheckedItems(areChecked, maxItemsInList < int.MaxValue ? maxItemsInList + 1 : null);
            return GetItemsText(itemCol, maxItemsInList, separator);
        }

        /// <summary>
        /// i starts at -1, so the first ++i gives 0, and the loop stops once maxItemsInList entries
        /// are joined. The ellipsis is added only when itemCol holds more entries than the limit.
        /// </summary>
        protected virtual string GetItemsText(ArrayList itemCol, int? maxItemsInList = null, string separator = "; ")
        {
            string rtn = "";

            int i = -1;
            foreach (object item in itemCol)
            {
                if (maxItemsInList != null && ++i >= maxItemsInList) break;

                if (rtn.Length > 0)
                    rtn += separator;

                rtn += this.GetItemText(item);
            }

            if (maxItemsInList != null && itemCol.Count > maxItemsInList)
                rtn = rtn + separator + "...";

            return rtn;
        }

        /// <summary>
        /// Returns the item objects, not their values, in list order; with maxItemsInList 0 the
        /// result is empty.
        /// </summary>
        public virtual ArrayList GetCheckedItems(bool areChecked = true, int? maxItemsInList = null)
        {
            ArrayList arrList = new ArrayList();
            for (int i = 0; i < Items.Count; i++)
            {
                if (maxItemsInList != null && arrList.Count >= maxItemsInList) break;
                if (this.GetChecked(i) == areChecked)
                {
                    arrList.Add(Items[i]);
                }
            }
            return arrList;
        }

        /// <summary>
        /// Casts each matching item to T, throwing InvalidCastException when an item is not a T.
        /// </summary>
        public virtual List<T> GetCheckedItems<T>(bool areChecked = true, int? maxItemsInList = null)
        {
            List<T> lst = new List<T>();
            for (int i = 0; i < Items.Count; i++)
            {
                if (maxItemsInList != null && lst.Count >= maxItemsInList) break;
                if (this.GetChecked(i) == areChecked)
                {
                    lst.Add((T)Items[i]);
                }
            }
            return lst;
        }

        /// <summary>
        /// Rewrites the label from the checked items. In SelectedText mode, none gives
        /// UnselectedText, one gives that item's text, all give AllSelectedText, and any other
        /// count gives MultipleText with the count. The one-item test comes first, so in a one-item
        /// list the checked item shows its name rather than AllSelectedText. The other display
        /// types join all checked names with "; ".
        /// </summary>
        public virtual void UpdateCheckedItems()
        {
            ArrayList rtnCol = this.GetCheckedItems();

            if (null == rtnCol)
                return;

            if (this.displayType == CheckComboDisplayType.SelectedText)
            {
                if (0 == rtnCol.Count)
                {
                    this.Text = this.UnselectedText;
                }
                else if (1 == rtnCol.Count)
                {
                    Text = this.GetItemsText(rtnCol, null);
                }
                else if (rtnCol.Count == Items.Count)
                {
                    this.Text = this.AllSelectedText;
                }
                else
                {
                    this.Text = string.Format(this.MultipleText, rtnCol.Count);
                }
            }
            else
            {
                Text = this.GetItemsText(rtnCol, null);
            }
        }

        /// <summary>
        /// onCode stops each SetChecked from refreshing, so the summary is rebuilt only once;
        /// hidden items stay unchecked. The finally block clears onCode even if a check-change
        /// handler throws.
        /// </summary>
        public virtual void SetCheckToAll(bool isChecked)
        {
            try
            {
                this.onCode = true;

                for (int i = 0; i < Items.Count; i++)
                {
                    SetChecked(i, isChecked);
                }
                this.UpdateCheckedItems();
            }
            finally
            {
                this.onCode = false;
            }
        }

        //--Eventos

        private void lblDisplay_Click(object sender, EventArgs e)
        {
            // Clicking the summary label opens the list as if the combo box itself were clicked.
            this.DroppedDown = true;
            this.Focus();
        }

        private void lblDisplay_MouseEnter(object sender, EventArgs e)
        {
            this.OnMouseEnter(e);
        }

        /// <summary>
        /// Forwards the focus event, then moves focus from the label to the combo box.
        /// </summary>
        private void lblDisplay_GotFocus(object sender, EventArgs e)
        {
            this.OnGotFocus(e);
            this.Focus();
        }

        private void lblDisplay_LostFocus(object sender, EventArgs e)
        {
            this.OnLostFocus(e);
        }

        protected virtual void OnItemCheckChanged(int index, object item)
        {
            if (this.ItemCheckChanged != null)
            {
                this.ItemCheckChanged(this, new ItemCheckEventArgs(item, index));
            }
        }

        /// <summary>
        /// Relays a stored-state change as ItemCheckChanged with the matching entry from Items.
        /// </summary>
        private void arrChecks_CheckStateChanged(object sender, ItemCheckEventArgs e)
        {
            OnItemCheckChanged(e.Index, Items[e.Index]);
        }

        /// <summary>
        /// Records the index once, then unchecks it; after that SetChecked keeps it unchecked and
        /// OnDrawItem draws no box for it.
        /// </summary>
        public void HideCheckbox(int itemIndex)
        {
            if (!hiddenChecks.Contains(itemIndex))
            {
                hiddenChecks.Add(itemIndex);
            }

            this.SetChecked(itemIndex, false);
        }

        /// <summary>
        /// Uses the numeric field type.
        /// </summary>
        public SearchCondition GetSearchCondition(string fieldName, bool alsoAddIfNone)
        {
            return this.GetSearchCondition(eSearchFieldType.Numeric, fieldName, alsoAddIfNone);
        }

        /// <summary>
        /// Builds one condition from the checked values in the shortest form. Without
        /// alsoAddIfNoneOrAll, none or all checked gives null. With six items, one checked gives
        /// Equal; five give Different on the single unchecked value; two or three give In with the
        /// checked values; four exceed half and give NotIn with the unchecked values. With
        /// alsoAddIfNoneOrAll the last case is always In, even with an empty list.
        /// </summary>
        public SearchCondition GetSearchCondition(eSearchFieldType fieldType, string fieldName, bool alsoAddIfNoneOrAll)
        {
            ArrayList lstChecked = this.GetCheckedValues();
            SearchConditionItem sci = null;

            if (alsoAddIfNoneOrAll || (lstChecked.Count > 0 && lstChecked.Count < Items.Count))
            {
                if (lstChecked.Count == 1)
                {
                    sci = new SearchConditionItem(fieldType, fieldName, eSearchByOperator.Equal, lstChecked[0]);
                }
                else if (lstChecked.Count == (Items.Count - 1))
                {
                    sci = new SearchConditionItem(fieldType, fieldName, eSearchByOperator.Different, this.GetCheckedValues(false)[0]);
                }
                else
                {
                    if (alsoAddIfNoneOrAll || lstChecked.Count <= Items.Count / 2)
                    {
                        sci = new SearchConditionItem(fieldType, fieldName, eSearchByOperator.In, lstChecked);
                    }
                    else
                    {
                        sci = new SearchConditionItem(fieldType, fieldName, eSearchByOperator.NotIn, GetCheckedValues(false));
                    }
                }
            }

            return sci == null ? null : new SearchCondition() { sci };
        }

        /// <summary>
        /// Makes the same choice of case as GetSearchCondition, but with the And and NotAnd
        /// operators. In the general case each checked item's value becomes an And item joined by
        /// OR, or each unchecked item's value a NotAnd item joined by AND. Values are read by
        /// GetCheckedValues for every item and cast to int. An empty condition is returned as null.
        /// </summary>
        public SearchCondition GetSearchConditionBinary(eSearchFieldType fieldType, string fieldName, bool alsoAddIfNoneOrAll)
        {
            ArrayList lstChecked = this.GetCheckedValues();
            SearchCondition sci = new SearchCondition();

            if (alsoAddIfNoneOrAll || (lstChecked.Count > 0 && lstChecked.Count < Items.Count))
            {
                if (lstChecked.Count == 1)
                {
                    sci.Add(fieldType, fieldName, eSearchByOperator.And, lstChecked[0]);
                }
                else if (lstChecked.Count == (Items.Count - 1))
                {
                    sci.Add(fieldType, fieldName, eSearchByOperator.NotAnd, GetCheckedValues(false)[0]);
                }
                else
                {
                    bool checkedItems = alsoAddIfNoneOrAll || lstChecked.Count <= Items.Count / 2;
                    ArrayList values = this.GetCheckedValues(null);

                    for (int i = 0; i < Items.Count; i++)
                    {
                        if (checkedItems && GetChecked(i))
                            sci.Add(new SearchConditionItem(fieldType, fieldName, eSearchByOperator.And, (int)values[i], eSearchByConditionJoiner.OR));
                        else if (!checkedItems && !GetChecked(i))
                            sci.Add(new SearchConditionItem(fieldType, fieldName, eSearchByOperator.NotAnd, (int)values[i], eSearchByConditionJoiner.AND));
                    }

                }
            }

            return sci?.Count == 0 ? null : sci;
        }

        /// <summary>
        /// State of the first item whose box is shown; false when every item is hidden or the list
        /// is empty.
        /// </summary>
        internal bool IsFirstItemChecked
        {
            get
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (!this.hiddenChecks.Contains(i))
                    {
                        return this.GetChecked(i);
                    }
                }
                return false;
            }
        }

        //
        //--Metodos para bajar y subir la lista (Valido solo para el dropdown estandar de netframework)
        //
        public void SetDropDown()
        {
            SetDropDown(true);
        }

        /// <summary>
        /// Sends CB_SHOWDROPDOWN with 1 to open or 0 to close; nothing is sent once the control is
        /// disposed.
        /// </summary>
        public void SetDropDown(bool open)
        {
            if (!IsDisposed)
                Win32.SendMessage(Handle, Win32.CB_SHOWDROPDOWN, open ? (IntPtr)1 : IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Keeps one CheckState per position, independent of Items; the indexer hides gaps by
        /// reading them as unchecked and padding on write.
        /// </summary>
        public class CheckCollection : CollectionBase
        {
            public event ItemCheckEventHandler CheckStateChanged;

            public CheckState this[int index]
            {
                get
                {
                    // Reading past the end yields Unchecked without growing the list.
                    if (List.Count <= index) return CheckState.Unchecked;
                    return (CheckState)List[index];
                }
                set
                {
                    while (List.Count <= index) List.Add(CheckState.Unchecked);
                    // Padding runs first: setting index 4 on an empty list adds five Unchecked
                    // entries. The event fires only when the value really changes, so writing the
                    // same state again raises nothing.
                    if ((CheckState)List[index] != value)
                    {
                        List[index] = value;
                        OnCheckStateChanged(index);
                    }
                }
            }

            protected void OnCheckStateChanged(int index)
            {
                if (this.CheckStateChanged != null)
                {
                    this.CheckStateChanged(this, new ItemCheckEventArgs(List[index], index));
                }
            }

            public int Add(CheckState value)
            {
                return List.Add(value);
            }

            public void Insert(int index, CheckState value)
            {
                List.Insert(index, value);
            }

            public void Remove(CheckState value)
            {
                List.Remove(value);
            }

            public bool Contains(CheckState value)
            {
                return List.Contains(value);
            }

            /// <summary>
            /// Empty hooks: insertions, removals and sets do nothing beyond validation.
            /// </summary>
            protected override void OnInsert(int index, object value)
            {
            }

            protected override void OnRemove(int index, object value)
            {
            }

            protected override void OnSet(int index, object oldValue, object newValue)
            {
            }

            /// <summary>
            /// Rejects anything but a CheckState, which guards Add, Insert and the indexer's
            /// writes.
            /// </summary>
            protected override void OnValidate(object value)
            {
                if (value.GetType() != typeof(CheckState))
                    throw new ArgumentException("Value must be of type CheckState.", "value");
            }
        }
    }

    /// <summary>
    /// Subclasses the native drop-down list so that left clicks toggle an item's check instead of
    /// selecting it, and right clicks check or uncheck every item.
    /// </summary>
    internal class FlatCheckLstSubclass : NativeWindow
    {
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int GWL_ID = -12;

        private FlatCheckComboBox parentCheckCombo;
        public FlatCheckLstSubclass(IntPtr lstHWnd, FlatCheckComboBox chkComboParent)
        {
            this.parentCheckCombo = chkComboParent;
            AssignHandle(lstHWnd);
        }

        /// <summary>
        /// Mouse coordinates come from LParam, whose low and high words the Point constructor
        /// splits into X and Y. Moves are dropped when the point, or a point 5 pixels below it,
        /// lies outside the list, so moves within 5 pixels of the bottom edge are dropped too.
        /// Button-up and double-click are swallowed so the native list never acts on them.
        /// Right-button-down toggles all items and still reaches the base; left-button-down reaches
        /// the base only when it hits no item.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_MOUSEMOVE:
                    {
                        Point p = new Point((int)m.LParam.ToInt64());
                        if (!PointInsideWnd(p))
                        {
                            m.Result = IntPtr.Zero;
                            return;
                        }
                        p.Offset(0, 5);
                        if (!PointInsideWnd(p))
                        {
                            m.Result = IntPtr.Zero;
                            return;
                        }
                    }
                    break;
                case WM_LBUTTONUP:
                case WM_LBUTTONDBLCLK:
                    m.Result = IntPtr.Zero;
                    return;
                case WM_RBUTTONDOWN:
                    ExchangeAllItems(new Point((int)m.LParam.ToInt64()));
                    m.Result = IntPtr.Zero;
                    break;
                case WM_LBUTTONDOWN:
                    if (ItemClick(new Point((int)m.LParam.ToInt64())))
                    {
                        m.Result = IntPtr.Zero;
                        return;
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Treats p as relative to the list and compares it with the window's width and height from
        /// GetWindowRect; the strict tests leave out row and column 0 and the far edges. Any
        /// failure counts as outside.
        /// </summary>
        private bool PointInsideWnd(Point p)
        {
            try
            {
                Win32.RECT r = new Win32.RECT();
                Win32.GetWindowRect(Handle, ref r);
                return ((p.X > 0) && (p.Y > 0) && (p.X < (r.right - r.left)) && (p.Y < (r.bottom - r.top)));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the parent a WM_COMMAND whose wParam is built from the control ID and
        /// CBN_SELCHANGE and whose lParam is the combo handle, the form a native combo box uses for
        /// a selection change. Nothing is sent when there is no parent.
        /// </summary>
        private void SendSelChangeMessage()
        {
            if (this.parentCheckCombo.Parent != null)
            {
                int ctrlId = Win32.GetWindowLong(this.parentCheckCombo.Handle, new IntPtr(GWL_ID)).ToInt32();
                // notify the parent the selection has been done
                IntPtr wp = new IntPtr(Win32.MakeLong(ctrlId, (int)NotifyCodes.CBN_SELCHANGE));
                Win32.SendMessage(this.parentCheckCombo.Parent.Handle, Win32.WM_COMMAND, wp, this.parentCheckCombo.Handle);
            }
        }

        /// <summary>
        /// A right-click inside the list checks every item when AcceptRightClick is set and the
        /// first shown item is unchecked; otherwise it unchecks every item. Each item's rectangle
        /// is fetched and invalidated so the item repaints, then the summary is refreshed and the
        /// parent notified. An empty list does nothing.
        /// </summary>
        private void ExchangeAllItems(Point p)
        {
            if (this.parentCheckCombo.Items.Count == 0)
                return;

            Win32.RECT r;
            bool check = (this.parentCheckCombo.AcceptRightClick) && (!this.parentCheckCombo.IsFirstItemChecked);

            if (PointInsideWnd(p))
            {
                for (int i = 0; i < this.parentCheckCombo.Items.Count; i++)
                {
                    unsafe
                    {
                        Win32.SendMessage(Handle, Win32.LB_GETITEMRECT, (IntPtr)i, new IntPtr(&r));
                        this.parentCheckCombo.SetChecked(i, check);
                        Win32.InvalidateRect(Handle, ref r, 1);
                    }
                }
                this.parentCheckCombo.UpdateCheckedItems();
                SendSelChangeMessage();
            }
        }

        /// <summary>
        /// Finds the item under p by asking the list for each item's rectangle. On a hit it toggles
        /// the check, refreshes the summary, repaints that item, moves the cursor to it and
        /// notifies the parent. Returns true only when an item was hit, which tells WndProc to
        /// swallow the click.
        /// </summary>
        private bool ItemClick(Point p)
        {
            Win32.RECT r;
            bool rtn = false;

            if (PointInsideWnd(p))
            {
                for (int i = 0; i < this.parentCheckCombo.Items.Count; i++)
                {
                    unsafe
                    {
                        Win32.SendMessage(Handle, Win32.LB_GETITEMRECT, (IntPtr)i, new IntPtr(&r));
                    }

                    // IntersectsWith against a zero-size rectangle holds only when p lies strictly
                    // inside, so the top moves up one pixel and the height grows by one. An item
                    // spanning Y 20 to 37 then spans 19 to 37, so a click on row 20 hits it while
                    // the bottom stays put.
                    Rectangle rChk = Win32.GetManagedRectangle(r);
                    rChk.Offset(0, -1);
                    rChk.Height += 1;

                    if (rChk.IntersectsWith(new Rectangle(p, Size.Empty)))
                    {
                        parentCheckCombo.SetChecked(i, !parentCheckCombo.GetChecked(i));
                        parentCheckCombo.UpdateCheckedItems();
                        Win32.InvalidateRect(Handle, ref r, 1);
                        this.parentCheckCombo.SelectedIndex = i;
                        SendSelChangeMessage();
                        rtn = true;
                        break;
                    }
                }
            }

            return rtn;
        }
    }

    /// <summary>
    /// Event data for check changes; Item and Index are public fields filled by whichever
    /// constructor is used, and otherwise stay at 0 and null.
    /// </summary>
    public class ItemCheckEventArgs : EventArgs
    {
        public object Item;
        public int Index;

        public ItemCheckEventArgs() : base()
        {
        }

        public ItemCheckEventArgs(int index) : base()
        {
            this.Index = index;
        }

        public ItemCheckEventArgs(object item) : base()
        {
            this.Item = item;
        }

        public ItemCheckEventArgs(object item, int index)
        {
            this.Index = index;
            this.Item = item;
        }
    }
}
