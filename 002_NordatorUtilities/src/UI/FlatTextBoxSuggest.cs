/*
 * Extends FlatTextBox with a drop-down of suggestions. Typed text is upper-cased, optionally
 * passed through NorleRen.RemoveDiacritics, and matched as a substring against the keys of
 * dicAutoSuggest, which map that form to the original strings. CreateRequiredControls builds the
 * drop-down, its ListBox and a 100 ms timer once AutoSuggestContainedText is set. Ordinary key
 * presses set refreshSearch so OnTextChanged rebuilds the list; choosing an item writes it back to
 * Text, with onCode and refreshSearch keeping that write from starting a new search. The timer
 * closes the list when focus leaves, the form is minimized or the control moves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
    /// <summary>
    /// Textbox com caixa de AutoSuggest.
    /// </summary>
    public class FlatTextBoxSuggest : FlatTextBox
    {
        /// <summary>
        /// Set only while SeleccionarTexto writes Text, so OnTextChanged skips the search and runs
        /// only base.OnTextChanged.
        /// </summary>
        private bool onCode = false;
        private bool bAutoSuggest = false;
        private bool bAutoSuggestAI = true;
        /// <summary>
        /// Set by ordinary key presses and cleared when a list item is selected; OnTextChanged
        /// searches only while it is true.
        /// </summary>
        private bool refreshSearch = false;
        /// <summary>
        /// Keys are the normalized matching form, values the original strings shown and inserted;
        /// when two strings normalize to the same key, the first one added is kept.
        /// </summary>
        private Dictionary<string, string> dicAutoSuggest;
        private ToolStripDropDown tsDropDown;
        private ListBox lstBox;
        private Form myParentForm;
        private Timer timerHideMove;
        /// <summary>
        /// Screen point captured when the list is shown, compared by the timer to detect that the
        /// control has moved.
        /// </summary>
        private Point originalLocation = Point.Empty;

        /// <summary>
        /// Inicializa uma nova instância.
        /// </summary>
        public FlatTextBoxSuggest()
        {
            AutoSuggestDropDownItems = 8;
            AutoSuggestMinLength = 1;
        }

        /// <summary>
        /// Obtém ou define se deve ativar a lista de sugestões que contém o texto introduzido no control.
        /// </summary>
        [Browsable(true), DefaultValue(false), Description("Activar a lista de sugestões (AutoSuggestSource). Mostra os itens que contém o texto introduzido no controlo")]
        public bool AutoSuggestContainedText
        {
            get { return bAutoSuggest; }
            set
            {
                bAutoSuggest = value;
                if (value && this.Handle != IntPtr.Zero)
                {
                    // CreateRequiredControls returns early once the drop-down exists, so setting
                    // the property again builds nothing new.
                    CreateRequiredControls();
                }
            }
        }

        /// <summary>
        /// Obtém ou define o número mínimo de caracteres para sugerir texto.
        /// </summary>
        [Browsable(true), DefaultValue(1), Description("Número mínimo de caracteres para sugerir texto")]
        public int AutoSuggestMinLength
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define a altura da janela de AutoSuggest.
        /// </summary>
        [Browsable(true), DefaultValue(8), Description("Altura da janela de AutoSuggest em número de items")]
        public int AutoSuggestDropDownItems
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define a largura da janela de AutoSuggest.
        /// </summary>
        [Browsable(true), DefaultValue(false), Description("Ajustar de forma automática a largura da janela de AutoSuggest")]
        public bool AutoSuggestDropDownAutoWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Obtém ou define se os itens na janela de AutoSuggest devem ser insensíveis aos acentos.
        /// </summary>
        [Browsable(true), DefaultValue(true), Description("Ignorar os acentos na janela de AutoSuggest")]
        public bool AutoSuggestAccentInsensitive
        {
            get { return bAutoSuggestAI; }
            set
            {
                // Keys depend on this flag, so a change rebuilds the dictionary from its values;
                // values whose new keys coincide collapse into one entry, and the collapsed ones
                // are not restored if the flag changes back.
                if (bAutoSuggestAI != value)
                {
                    bAutoSuggestAI = value;
                    if (dicAutoSuggest != null)
                    {
                        Dictionary<string, string> dicTemp = new Dictionary<string, string>(dicAutoSuggest.Keys.Count);
                        foreach (KeyValuePair<string, string> kv in dicAutoSuggest)
                        {
                            string str = kv.Value.ToUpper();
                            if (AutoSuggestAccentInsensitive)
                            {
                                str = NorleRen.RemoveDiacritics(str, true);
                            }
                            if (!dicTemp.ContainsKey(str))
                            {
                                dicTemp.Add(str, kv.Value);
                            }
                        }
                        dicAutoSuggest = dicTemp;
                    }
                }
            }
        }

        /// <summary>
        /// Obtém ou define os itens para sugerir de forma automática.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Lista de palavras para o AutoSuggest")]
        public IEnumerable<string> AutoSuggestSource
        {
            get
            {
                if (dicAutoSuggest != null)
                {
                    // Returns the original strings rather than the matching keys, and null until
                    // the setter or CreateRequiredControls has created the dictionary.
                    return dicAutoSuggest.Values;
                }
                return null;
            }
            set
            {
                if (dicAutoSuggest == null)
                {
                    dicAutoSuggest = new Dictionary<string, string>();
                }
                else
                {
                    dicAutoSuggest.Clear();
                }

                // Null and empty strings are skipped; "abc" and "ABC" both give key "ABC", so only
                // the first of them is kept.
                foreach (string str in value)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        string key = str.ToUpper();
                        if (AutoSuggestAccentInsensitive)
                        {
                            key = NorleRen.RemoveDiacritics(key, true);
                        }
                        if (!dicAutoSuggest.ContainsKey(key))
                        {
                            dicAutoSuggest.Add(key, str);
                        }
                    }
                }
            }
        }

        #region Private properties
        private Form MyParentForm
        {
            get
            {
                // Found with FindForm on first use and cached; the timer treats a null form like a
                // minimized one.
                if (myParentForm == null)
                {
                    myParentForm = FindForm();
                }
                return myParentForm;
            }
            set
            {
                myParentForm = value;
            }
        }

        /// <summary>
        ///Execua operações específicas quando é destruído.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The timer and drop-down are not child controls of the text box, so they are disposed
            // here explicitly.
            if (timerHideMove != null)
            {
                timerHideMove.Enabled = false;
                timerHideMove.Dispose();
            }
            if (tsDropDown != null)
            {
                tsDropDown.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Private properties

        #region Protected overrided methods

        /// <summary>
        /// Processa a acção da tecla premida.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (AutoSuggestContainedText)
            {
                // Down or PageDown (Keys.Next) moves focus into a visible, non-empty list and
                // selects its first item; the timer is stopped and AutoClose turned on, and
                // SuppressKeyPress keeps the key from reaching the text box.
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Next)
                {
                    if (tsDropDown.Visible && lstBox.Items.Count > 0)
                    {
                        timerHideMove.Enabled = false;
                        tsDropDown.AutoClose = true;
                        lstBox.Focus();
                        lstBox.SelectedIndex = 0;
                        e.SuppressKeyPress = true;
                    }
                }
                else if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
                {
                    // Return or Escape with the list open: if exactly one key contains the text it
                    // is completed, otherwise only an exact key match is. With sources "Lisboa"
                    // and "Lisbon", "lisbo" matches both, so Return leaves the list open, while
                    // "lisboa" matches one and is completed.
                    if (tsDropDown.Visible)
                    {
                        string sText = Text.ToUpper();
                        if (AutoSuggestAccentInsensitive)
                        {
                            sText = NorleRen.RemoveDiacritics(Text.ToUpper(), true);
                        }
                        IEnumerable<string> list = dicAutoSuggest.Keys.Where(s => s.IndexOf(sText) >= 0);
                        if (list.Count() == 1)
                        {
                            SeleccionarTexto(dicAutoSuggest[list.First()]);
                            DoHideAuto();
                        }
                        else
                        {
                            string match = dicAutoSuggest.Keys.FirstOrDefault(s => s.Equals(sText));
                            if (!string.IsNullOrEmpty(match))
                            {
                                SeleccionarTexto(dicAutoSuggest[match]);
                                DoHideAuto();
                            }

                            // Escape closes the list even when nothing matched.
                            if (e.KeyCode == Keys.Escape)
                            {
                                DoHideAuto();
                            }
                        }
                    }
                }
                else
                {
                    // AutoClose stays off while typing, so only this code closes the drop-down,
                    // and refreshSearch marks the coming text change as typed.
                    tsDropDown.AutoClose = false;
                    refreshSearch = true;
                }
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Processa a acção a executar quando mudar o texto do controlo.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            // Programmatic writes from SeleccionarTexto skip the search but still raise the
            // TextChanged event.
            if (!onCode && AutoSuggestContainedText && refreshSearch)
            {
                string sText = Text.ToUpper();
                if (AutoSuggestAccentInsensitive)
                {
                    sText = NorleRen.RemoveDiacritics(sText, true);
                }
                timerHideMove.Enabled = false;
                // Text shorter than AutoSuggestMinLength, for example one character with a minimum
                // of 2, closes the list instead of searching.
                if (string.IsNullOrEmpty(sText) || sText.Length < AutoSuggestMinLength)
                {
                    tsDropDown.Close();
                }
                else
                {
                    // A substring match on keys, so "BOA" finds "LISBOA"; list is a lazy query
                    // re-run by each Count() and loop below.
                    IEnumerable<string> list = dicAutoSuggest.Keys.Where(s => s.IndexOf(sText) >= 0);
                    lstBox.Items.Clear();
                    if (list.Count() == 0)
                    {
                        tsDropDown.Close();
                    }
                    else if (list.Count() == 1 && sText.Equals(list.First()))
                    {
                        // A single key equal to the whole typed text is completed in place with
                        // the original string and fully selected; if that changes the text, this
                        // method runs again with refreshSearch still set.
                        Text = dicAutoSuggest[list.First()];
                        Select(0, Text.Length);
                        tsDropDown.Close();
                    }
                    else
                    {
                        foreach (string t in list)
                        {
                            lstBox.Items.Add(dicAutoSuggest[t]);
                        }

                        // Shows at most AutoSuggestDropDownItems rows plus 4 pixels: item height
                        // 15, 20 matches and the default 8 give 15*8+4 = 124 pixels, and the rest
                        // scrolls.
                        lstBox.Height = lstBox.GetItemHeight(0) * Math.Min(list.Count(), AutoSuggestDropDownItems) + 4;

                        // Width starts at the text box width and grows to the widest measured
                        // suggestion, plus a scroll bar width when not all matches fit.
                        if (AutoSuggestDropDownAutoWidth)
                        {
                            int maxWidth = Width;
                            using (Graphics graphics = lstBox.CreateGraphics())
                            {
                                foreach (string item in list)
                                {
                                    int itemWidth = (int)graphics.MeasureString(dicAutoSuggest[item], lstBox.Font).Width;
                                    maxWidth = Math.Max(maxWidth, itemWidth);
                                }
                            }
                            lstBox.Width = maxWidth;

                            if (list.Count() > AutoSuggestDropDownItems)
                            {
                                lstBox.Width += SystemInformation.VerticalScrollBarWidth;
                            }
                        }
                        originalLocation = PointToScreen(Location);
                        tsDropDown.Size = lstBox.Size;
                        // Shown at (0, Height) in the text box's coordinates, just below it; the
                        // timer then watches focus and position.
                        tsDropDown.Show(this, new Point(0, Height));
                        timerHideMove.Enabled = true;
                    }
                }
            }

            base.OnTextChanged(e);
        }

        /// <summary>
        /// Processa a acção a executar quando o controlo é redimensionado.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (tsDropDown != null)
            {
                // Resets the list to the text box width minus 2, as at creation, and sizes the
                // drop-down to match.
                lstBox.Width = Width - 2;
                tsDropDown.Size = lstBox.Size;
            }
        }

        /// <summary>
        /// Processa a acção a executar quando é necessário criar os controlos no container do control.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (AutoSuggestContainedText)
            {
                CreateRequiredControls();
            }
        }

        /// <summary>
        /// Processa a acção a executar quando as propriedades do tipo letra mudam.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (lstBox != null)
            {
                // Keeps GetItemHeight and MeasureString in OnTextChanged using the text box's
                // font.
                lstBox.Font = Font;
            }
        }
        #endregion Protected overrided methods

        #region Private methods
        private void SeleccionarTexto(string text)
        {
            // onCode is cleared in finally even if the assignment throws, so later typing is still
            // searched.
            try
            {
                onCode = true;
                Text = text;
                Select(0, text.Length);
            }
            finally
            {
                onCode = false;
            }
        }

        /// <summary>
        /// Closes the drop-down, zeroes its height and then copies the list's selected item, if
        /// any, into the text box without triggering a search.
        /// </summary>
        private void DoHideAuto()
        {
            timerHideMove.Enabled = false;
            tsDropDown.Close();
            tsDropDown.Height = 0;
            if (lstBox.SelectedItem != null)
            {
                SeleccionarTexto(lstBox.SelectedItem.ToString());
            }
        }

        private void timerHideMove_Tick(object sender, EventArgs e)
        {
            // Runs every 100 ms while the list is open and closes it when no part has focus, the
            // parent form is missing or minimized, or the screen position differs from
            // originalLocation.
            if (!Focused && !tsDropDown.Focused && !lstBox.Focused)
            {
                DoHideAuto();
                return;
            }

            if (MyParentForm == null || MyParentForm.WindowState == FormWindowState.Minimized)
            {
                DoHideAuto();
                return;
            }

            if (PointToScreen(Location) != originalLocation)
            {
                DoHideAuto();
                return;
            }
        }

        /// <summary>
        /// Built once; later calls return early. The ListBox sits in a ToolStripControlHost with
        /// auto-sizing, margin and padding off so the drop-down is exactly the list's size, and
        /// AutoClose starts off so the list stays open while typing. An empty dictionary is created
        /// so searches work before AutoSuggestSource is set.
        /// </summary>
        private void CreateRequiredControls()
        {
            if (tsDropDown == null)
            {
                tsDropDown = new ToolStripDropDown();

                lstBox = new ListBox();
                lstBox.IntegralHeight = false;
                lstBox.Font = Font;
                lstBox.Width = Width - 2;
                lstBox.KeyDown += new KeyEventHandler(lstBox_KeyDown);
                lstBox.PreviewKeyDown += new PreviewKeyDownEventHandler(lstBox_PreviewKeyDown);
                lstBox.Click += new EventHandler(lstBox_Click);
                lstBox.SelectedIndexChanged += new EventHandler(lstBox_SelectedIndexChanged);

                ToolStripControlHost tscHost = new ToolStripControlHost(lstBox);
                tscHost.AutoSize = false;
                tscHost.Margin = Padding.Empty;
                tscHost.Padding = Padding.Empty;
                tsDropDown.Items.Add(tscHost);
                tsDropDown.AutoSize = false;
                tsDropDown.Margin = Padding.Empty;
                tsDropDown.Padding = Padding.Empty;
                tsDropDown.Size = tscHost.Size = lstBox.Size;
                tsDropDown.AutoClose = false;

                timerHideMove = new Timer();
                timerHideMove.Enabled = false;
                timerHideMove.Interval = 100;
                timerHideMove.Tick += new EventHandler(timerHideMove_Tick);

                if (dicAutoSuggest == null)
                {
                    dicAutoSuggest = new Dictionary<string, string>();
                }
            }
        }

        #endregion Private methods

        #region Events
        private void lstBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Tab from the list applies the selected item, closes the list and returns focus to
            // the text box.
            if (e.KeyCode == Keys.Tab)
            {
                DoHideAuto();
                Focus();
            }
        }

        private void lstBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Return applies the selected item and replays Return through OnKeyDown; with the
                // drop-down already closed only the base key handling runs.
                DoHideAuto();
                e.Handled = true;
                OnKeyDown(new KeyEventArgs(Keys.Return));
            }
            else if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
            {
                // Back or Delete applies and then empties the text; selecting the item cleared
                // refreshSearch, so the empty text starts no search.
                DoHideAuto();
                Text = string.Empty;
                e.Handled = true;
            }
        }

        private void lstBox_Click(object sender, EventArgs e)
        {
            // A mouse click applies the clicked item and replays Return as the Return key does.
            DoHideAuto();
            OnKeyDown(new KeyEventArgs(Keys.Return));
        }

        private void lstBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Moving through the list previews each item in the text box; refreshSearch is cleared
            // first so this write does not search again, and the text is selected only when the
            // box has focus.
            refreshSearch = false;
            if (lstBox.SelectedItem != null)
            {
                Text = lstBox.SelectedItem.ToString();
            }

            if (Focused)
            {
                Select(0, Text.Length);
            }
        }
        #endregion Events
    }
}
