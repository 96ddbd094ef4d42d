/*
 * Extends a Windows Forms text box so typed and pasted text is restricted by a chosen validation
 * mode, and draws a hint string while the box is empty. Key handling runs in two passes: OnKeyDown
 * flags clipboard shortcuts, OnKeyPress rejects single keystrokes, and OnTextChanged filters the
 * whole text, which catches pasted input the key checks let through. The shared onCode flag stops
 * the text filter from re-entering when it assigns Text itself. The same mode also picks how the
 * text becomes a search condition.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Nordator.Utilities.UI
{
    public class FlatTextBox : TextBox
    {
        private const int WM_PAINT = 0x000F;

        /// <summary>
        /// Set on every key down and read by the next key press; when true, per-key validation is
        /// skipped and OnTextChanged filters the result instead.
        /// </summary>
        private bool _cutcopypaste;
        /// <summary>
        /// True while OnTextChanged is rewriting Text.
        /// </summary>
        private bool onCode;

        /// <summary>
        /// Send a [Tab] when the user presses the Return key.
        /// </summary>
        [Browsable(true), DefaultValue(false),
        Category("Behavior"), Description("Send a [Tab] when the user presses the Return key.")]
        public bool MoveFocusWithReturn
        {
            get;
            set;
        }

        private eValidationType _valType = eValidationType.Text;

        /// <summary>
        /// Indica o tipo de validação que é realizado quando o usuário pressiona alguma tecla.
        /// </summary>
        [Browsable(true), DefaultValue(eValidationType.Text),
        Category("Data"), Description("Indicates the type of validation that occurs when the user presses a key.")]
        public eValidationType ValidationType
        {
            get { return _valType; }
            set { _valType = value; }
        }

        private string _placeholder = "";

        [DefaultValue(""), Category("Appearance"), Description("The placeholder associated with the control.")]
        public string Placeholder
        {
            get { return _placeholder; }
            set
            {
                if (_placeholder != value)
                {
                    _placeholder = value;
                    // Repaints so a changed hint shows at once while the box is empty.
                    Invalidate();
                }
            }
        }

        private Color _placeholderTextColor = SystemColors.InactiveCaption;

        [DefaultValue(typeof(Color), "InactiveCaption"), Category("Appearance"), Description("The foreground color of this component, which is used to display the placeholder.")]
        public Color PlaceholderTextColor
        {
            get { return _placeholderTextColor; }
            set
            {
                if (_placeholderTextColor != value)
                {
                    _placeholderTextColor = value;
                    Invalidate();
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Covers Ctrl+V, Ctrl+C, Ctrl+X, Ctrl+Insert and Shift+Insert; any other key clears
            // the flag.
            _cutcopypaste = (e.Control && (e.KeyCode == Keys.V || e.KeyCode == Keys.C || e.KeyCode == Keys.X || e.KeyCode == Keys.Insert)) ||
                    (e.Shift && e.KeyCode == Keys.Insert);

            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            //Se for teclas com operações do Windows ou ação através do mouse sai imediatamente...
            if (e.KeyChar != 8 && !_cutcopypaste)
            {
                // A minus is allowed in every numeric mode, but only as the first character. It is
                // rejected when the text is non-empty and either the caret is past position 0 or
                // the text already starts with '-'. On empty text it always passes, and this
                // branch skips the mode checks below.
                if (e.KeyChar == '-' && _valType != eValidationType.Text)
                {
                    //Valida o caracter "-" para Inteiro, Numérico e Percentual
                    if (Text.Length > 0 && (SelectionStart > 0 || Text[0] == '-'))
                    {
                        //Apenas número negativo
                        e.Handled = true;
                    }
                }
                else if (_valType == eValidationType.Integer)
                {
                    e.Handled = (e.KeyChar < '0' || e.KeyChar > '9');
                }
                else if (_valType == eValidationType.Numeric)
                {
                    // Both '.' and ',' are rewritten to the culture's decimal separator, so with a
                    // culture using '.', typing ',' after "12" gives "12.". A separator is refused
                    // as the first character or when one is already present.
                    if (e.KeyChar == '.' || e.KeyChar == ',')
                    {
                        //Validar separador decimal
                        char c = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                        e.KeyChar = c;
                        e.Handled = ((Text.Length == 0) || (Text.IndexOf(c) >= 0));
                    }
                    else
                    {
                        e.Handled = (e.KeyChar < '0' || e.KeyChar > '9');
                    }
                }
                else if (_valType == eValidationType.Percent)
                {
                    // '%' is refused on empty text and when one is already present. Once the text
                    // holds '%', later keys are not checked here, and OnTextChanged discards
                    // anything that lands after it.
                    if (e.KeyChar == '%')
                    {
                        e.Handled = ((Text.Length == 0) || (Text.IndexOf(e.KeyChar) >= 0));
                    }
                    else if (Text.IndexOf('%') < 0)
                    {
                        if (e.KeyChar == '.' || e.KeyChar == ',')
                        {
                            //Validar separador decimal
                            char c = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                            e.KeyChar = c;
                            e.Handled = ((Text.Length == 0) || (Text.IndexOf(c) >= 0));
                        }
                        else
                        {
                            e.Handled = (e.KeyChar < '0' || e.KeyChar > '9');
                        }
                    }
                }
            }

            // Runs in every mode: in a single-line box Enter is swallowed, and if
            // MoveFocusWithReturn is set, focus moves to the next tab stop, wrapping past the last
            // one.
            if (e.KeyChar == '\r' || e.KeyChar == '\n') //13 - return, 10 - ctrl-return
            {
                if (!AcceptsReturn)
                {
                    e.Handled = true;
                    if (MoveFocusWithReturn)
                    {
                        Parent.SelectNextControl(this, true, true, true, true);
                    }
                }
            }

            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // This is the nested call caused by the Text assignments below. It skips base, so
            // subscribers get one TextChanged, from the outer call, after filtering.
            if (onCode)
                return;

            try
            {
                onCode = true;

                if (_valType != eValidationType.Text)
                {
                    bool valPoint = false;
                    char decimalChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                    int selStart = SelectionStart;

                    if (_valType == eValidationType.Numeric || _valType == eValidationType.Percent)
                    {
                        // valPoint starts true in decimal modes and turns false after the first
                        // separator is kept, so later separators are dropped.
                        valPoint = true;
                        //To support a possible copy paste
                        this.Text = this.Text.Replace(',', decimalChar)
                                        .Replace('.', decimalChar);
                        Select(selStart, 0);
                    }

                    string newText = string.Empty;

                    // Keeps a character only if it is a digit, the first decimal separator, a '-'
                    // at the start of the result, or a '%' in Percent mode. Nothing is appended
                    // once a '%' is kept. Example in Percent mode with '.' as separator:
                    // "-1.2.3%4" becomes "-1.23%".
                    string current = this.Text;
                    foreach (char ch in current)
                    {
                        if ((ch >= '0' && ch <= '9') ||
                            (valPoint && ch == decimalChar) ||
                            (ch == '-' && newText.Length == 0) ||
                            (ch == '%' && _valType == eValidationType.Percent))
                        {
                            if (newText.IndexOf('%') < 0)
                            {
                                newText += ch.ToString();
                                valPoint &= (ch != decimalChar);
                            }
                        }
                    }

                    if (newText != Text)
                    {
                        // The caret is saved before reassignment and clamped to the filtered
                        // length, so position 5 in text cut to 3 characters becomes 3.
                        Text = newText;
                        if (selStart > Text.Length)
                            selStart = Text.Length;

                        Select(selStart, 0);
                    }
                }

                // Emptied text needs a repaint so WndProc draws the hint again.
                if (string.IsNullOrEmpty(this.Text) && !string.IsNullOrEmpty(this.Placeholder))
                {
                    this.Invalidate();
                }
            }
            finally
            {
                onCode = false;
            }

            base.OnTextChanged(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (_valType != eValidationType.Text)
            {
                // In numeric modes, text that after trimming is only a sign, separator or percent
                // sign holds no number and is cleared on focus loss.
                if (this.Text.Trim() == "-" ||
                    this.Text.Trim() == "." ||
                    this.Text.Trim() == "," ||
                    this.Text.Trim() == "%")
                {
                    this.Text = string.Empty;
                }
            }
            base.OnLostFocus(e);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The hint is painted after the base handler, across the whole client area, in
            // PlaceholderTextColor on BackColor. It appears only while Text is empty and
            // Placeholder is set.
            if (m.Msg == WM_PAINT)
            {
                if (string.IsNullOrEmpty(this.Text) && !string.IsNullOrEmpty(this.Placeholder))
                {
                    using (Graphics g = this.CreateGraphics())
                        TextRenderer.DrawText(g, Placeholder, this.Font, this.ClientRectangle,
                            this.PlaceholderTextColor, this.BackColor,
                            TextFormatFlags.Default);
                }
            }
        }

        //For Pesquisar
        #region SearchCondition
        public SearchCondition GetSearchCondition(string fieldName)
        {
            // Text mode searches as a string; Integer, Numeric and Percent all search as numbers.
            eSearchFieldType fieldType = (ValidationType == eValidationType.Text) ? eSearchFieldType.String : eSearchFieldType.Number;
            return GetSearchCondition(fieldType, fieldName);
        }

		/// <summary>
		/// Builds a condition with one item. A string field uses Like on the text wrapped in '%',
		/// so "abc" becomes "%abc%". A number field uses Equal on the raw text. Any other field
		/// type throws ApplicationException.
		/// </summary>
		public SearchCondition GetSearchCondition(eSearchFieldType fieldType, string fieldName)
        {
            SearchCondition sc = null;

            sc = new SearchCondition();
            if (fieldType == eSearchFieldType.String)
            {
                sc.Add(new SearchConditionItem(
                    fieldType,
                    fieldName, eSearchByOperator.Like,
                    "%" + Text + "%"));
            }
            else if (fieldType == eSearchFieldType.Number)
            {
                sc.Add(new SearchConditionItem(
                    fieldType,
                    fieldName, eSearchByOperator.Equal,
                    Text));
            }
            else
            {
                throw (new ApplicationException("Invalid FieldType for FlatTextBox.GetSearchCondition"));
            }

            return sc;
        }
        #endregion

    }
}
