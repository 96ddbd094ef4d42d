/*
 * Widens a combo box column's drop-down list, or a single cell's, so that its longest item text
 * fits. Both AutoFitComboItems overloads pass their items, a starting width, the count of visible
 * items and a font to GetMaxLenght, and apply only a positive result.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Nordator.Utilities.UI.GridView
{
    /// <summary>
    /// Corrige o autofit na combobox
    /// </summary>
    public class DataGridViewComboBoxColumnExt : DataGridViewComboBoxColumn
    {
        public DataGridViewComboBoxColumnExt()
        {
        }

        /// <summary>
        /// Pega o tamanho da maior descrição de todas descrições
        /// da combobox e corrige a largura de todas comboboxes da coluna
        /// </summary>
        public void AutoFitComboItems()
        {
            // Starts from the current DropDownWidth, so the list never gets narrower; a 0 result,
            // which comes back when there is no grid yet, leaves the width as it is.
            int width = GetMaxLenght(Items, DropDownWidth, MaxDropDownItems, InheritedStyle.Font);
            if (width > 0)
                DropDownWidth = width;
        }

        /// <summary>
        /// Pega o tamanho da maior descrição de todas descrições
        /// da combobox e corrige a largura desta combobox
        /// </summary>
        /// <param name="cell">Início para determinar o cell de combo a ser redimensionado</param>
        public void AutoFitComboItems(DataGridViewComboBoxCell cell)
        {
            // For one cell the starting width is the cell's own width.
            int width = GetMaxLenght(cell.Items, cell.Size.Width, cell.MaxDropDownItems, cell.InheritedStyle.Font);
            if (width > 0)
                cell.DropDownWidth = width;
        }

        /// <summary>
        /// Returns the larger of minLen and each item's text width plus a margin of 25, plus the
        /// scroll bar width when there are more items than maxDropDownItems; for example, text 140
        /// wide, 30 items, 8 shown and a scroll bar of 17 give 182.
        /// </summary>
        private int GetMaxLenght(System.Collections.IList lst, int minLen, int maxDropDownItems, System.Drawing.Font font)
        {
            var dgv = DataGridView;
            if (dgv == null)
                return 0;
            int len = minLen;
            if (lst.Count > 0)
            {
                using (Graphics gd = dgv.CreateGraphics())
                {
                    // padding,borda,botão e scroll vertical
                    const int brdPadDrp = 5 + 2 + 18;
                    int fMrg = brdPadDrp;
                    // se tiver mais itens que a lista acrescenta o tamanho da barra de rolagem vertical
                    if (lst.Count > maxDropDownItems)
                        fMrg += SystemInformation.VerticalScrollBarWidth;
                    string s;
                    // Item text comes from the DisplayMember column of a DataRow or DataRowView,
                    // from a ListItem's Description, or from a readable property named by
                    // DisplayMember on any other object; items with no text are skipped.
                    for (int c = 0; c < lst.Count; c++)
                    {
                        s = null;
                        // Se for DataRow
                        if (lst[c] is DataRow)
                            s = ((DataRow)lst[c])[DisplayMember].ToString();
                        // Se for DataRowView
                        else if (lst[c] is DataRowView)
                            s = ((DataRowView)lst[c])[DisplayMember].ToString();
                        // Se for ListItem
                        else if (lst[c] is ListItem)
                            s = ((ListItem)lst[c]).Description;
                        // Se for Objeto genérico passa pela reflection
                        else if (!string.IsNullOrEmpty(DisplayMember))
                        {
                            var p = lst[c].GetType().GetProperty(DisplayMember);
                            if (p != null && p.CanRead)
                                s = p.GetValue(lst[c], null)?.ToString();
                        }

                        if (!string.IsNullOrEmpty(s))
                            len = Math.Max((int)(gd.MeasureString(s, font).Width + fMrg), len);
                    }
                }
            }
            return len;
        }
    }
}
