/*
 * Fills a drop-down with the names of installed font families and draws each name in its own
 * typeface at 10 points. Because the control is owner-drawn with variable item sizes, Windows
 * Forms asks OnMeasureItem for the size of each item, and that method also records the widest name
 * in maxWid. OnDrawItem paints each row, and OnDropDown sets the list's width from the recorded
 * width. Populate must be called to fill the items.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
	public class FontComboBox : ComboBox
	{
		public FontComboBox()
		{
			#region propriedades do combobox

			this.MaxDropDownItems = 20;
			this.IntegralHeight = false;
			this.Sorted = false;
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			// Variable owner-draw mode sends sizing through OnMeasureItem and painting through
			// OnDrawItem. DropDownList stops the user from typing a name that is not in the list.
			this.DrawMode = DrawMode.OwnerDrawVariable;
			#endregion
		}

		#region metodos publicos
		public void Populate()
		{
			#region preenche o combobox com as familias disponiveis

			// Only families that have a Regular style are added, because measuring and drawing
			// both build each font with the default Regular style. Items are not cleared first, so
			// a second call adds every name again.
			foreach (FontFamily oFamily in FontFamily.Families)
			{
				if (oFamily.IsStyleAvailable(FontStyle.Regular))
					this.Items.Add(oFamily.Name);
			}
			#endregion

			#region "selecciona" a primeira familia
			if (this.Items.Count > 0)
				this.SelectedIndex = 0;
			#endregion
		}
		#endregion

		#region metodos overridden
		
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			#region determinacao da altura e larguura de cada item

			int intItemWidth = 0;
			// An index of -1 carries no item, so it is passed straight to the base class.
			if (e.Index > -1)
			{
				string strFontFamily = this.Items[e.Index].ToString();

				using (Font oFont = new Font(strFontFamily, 10))
				{
					Size oItemSize = e.Graphics.MeasureString(strFontFamily, oFont).ToSize();
					e.ItemHeight = oItemSize.Height;
					intItemWidth = oItemSize.Width;
				}
                if (intItemWidth > maxWid)
                    maxWid = intItemWidth;
                // Any height above 20 is cut to 20, so a tall typeface is clipped rather than
                // stretching its row. The width is still kept for the drop-down.
                if (e.ItemHeight > 20)   // set a maximum height to item drop-down so that it appears similar to the other drop-downs in the form
                    e.ItemHeight = 20;
            }

			base.OnMeasureItem(e);
			#endregion
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index > -1)
			{
				string strFontFamily = this.Items[e.Index].ToString();

				using (Font oFont = new Font(strFontFamily, 10))
				{

					// The focused row is painted with the system highlight colours and every other
					// row with the window colours, so the row under the pointer stands out.
					if ((e.State & DrawItemState.Focus) == 0)
					{
						e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
						e.Graphics.DrawString(strFontFamily, oFont, SystemBrushes.WindowText, e.Bounds.X, e.Bounds.Y);
					}
					else
					{
						e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
						e.Graphics.DrawString(strFontFamily, oFont, SystemBrushes.HighlightText, e.Bounds.X, e.Bounds.Y);
					}
				}
			}
			base.OnDrawItem(e);
		}
		#endregion

        protected override void OnDropDown(System.EventArgs e)
        {
            // The 30 pixels added to the widest measured name leave room beyond the text. maxWid
            // only ever grows, so the list never gets narrower.
            DropDownWidth = maxWid + 30;
            base.OnDropDown(e);
        }
        private int maxWid;
	}
}
