/*
 * Draws a tooltip whose text is split into rows on newlines and into columns on tabs, with each
 * column as wide as its widest cell. The Popup handler parses the text, fills the cell grid and
 * column widths, and computes the tooltip size; the Draw handler then reads that same state to
 * paint each cell at its column offset. The Popup handler must run before drawing because Draw
 * reads cells and colWidth.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;


namespace Nordator.Utilities.UI
{
	public class ToolTipMultiCol : ToolTip
	{
		private const int topMargin = 1;
		private const int leftMargin = 3;

		/// <summary>
		/// Created lazily by DefaultFont and disposed with the component.
		/// </summary>
		private Font defaultFont;

		/// <summary>
		/// Indexed [column, row]; shaped by the first row of the most recent popup.
		/// </summary>
		private string[,] cells;
		private int[] colWidth;

		public ToolTipMultiCol()
		{
            ColumnGap = 10;
            // Setting the base OwnerDraw is what makes the Draw event fire; the hiding property
            // below only reports it.
            base.OwnerDraw = true;
            ShowInColumns = true;
            Draw += new DrawToolTipEventHandler(this.ToolTipMultiCol_Draw);
            Popup += new PopupEventHandler(this.ToolTipMultiCol_Popup);
		}

        public ToolTipMultiCol(System.ComponentModel.IContainer cont) : base(cont)
		{
            ColumnGap = 10;
            ShowInColumns = true;
            base.OwnerDraw = true;
            Draw += new DrawToolTipEventHandler(ToolTipMultiCol_Draw);
            Popup += new PopupEventHandler(ToolTipMultiCol_Popup); 
		}


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Draw -= new DrawToolTipEventHandler(this.ToolTipMultiCol_Draw);
                this.Popup -= new PopupEventHandler(this.ToolTipMultiCol_Popup);
                if (defaultFont != null) defaultFont.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Properties
        [DefaultValue(true)]
		public bool ShowInColumns { get; set; }
		
		[DefaultValue(10)]
		public int ColumnGap { get; set; }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(true)]
		new public bool OwnerDraw 
        {
            get { return true; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(false)]
        new public bool IsBalloon
        {
            get { return false; }
        }

        [DefaultValue(null)]
		new public Font Font { get; set; }

		private Font DefaultFont 
		{
			get 
            {
                if (this.defaultFont == null)
                    try
                    {
                        // If this font cannot be created, the system status font is used instead.
                        this.defaultFont = new Font("Segoe UI", 9f);
                    }
                    catch
                    {
                        this.defaultFont = SystemFonts.StatusFont;
                    }
                return this.defaultFont;
            }
		}

        [DefaultValue(false)]
        public bool DrawGrid { get; set; }    
		#endregion

		private void ToolTipMultiCol_Popup(object sender, PopupEventArgs e)
		{
			string toolTipText = GetToolTip(e.AssociatedControl);
			Font font = Font == null ? DefaultFont : Font;
			// E.g. "Name\tSize\na\t12" gives two rows of two cells each.
			string[] rows = toolTipText.Split(new char[]{'\n'});
			if(!ShowInColumns)
			{
				// Without columns a single width is kept, the widest whole row.
				colWidth = new int[1];
				foreach(string row in rows)
				{
					SizeF size = TextRenderer.MeasureText(row, font);
					if(size.Width > colWidth[0]) colWidth[0] = (int)size.Width;
				}
			}
			else
			{
				string[] cols;
				for (int i=0; i<rows.Length; i++)
				{
					cols = rows[i].Split(new char[]{'\t'});
					if(i==0)
					{
						// The first row fixes the column count: later rows with more tabs lose the
						// extra cells, and shorter rows leave their missing cells unset.
						this.cells = new string[cols.Length, rows.Length];
						this.colWidth = new int[cols.Length];
					}

					for(int j=0; j<colWidth.Length && j<cols.Length; j++)
					{
						this.cells[j,i] = cols[j];
						SizeF size = TextRenderer.MeasureText(cols[j], font);
						if(size.Width > colWidth[j]) colWidth[j] = (int)size.Width;
					}
				}
			}

			// E.g. 2 rows at font height 15 give 4 + 30 = 34, or 36 when a grid adds 2 pixels
			// between rows.
			int height = 4 + rows.Length * font.Height;
			if(DrawGrid) height += (rows.Length - 1) * 2;

			// E.g. widths 40 and 20 with gap 10 give 8 + 10 + 60 = 78.
			int width = 8 + (ColumnGap * (colWidth.Length - 1));
			foreach(int size in colWidth) width +=size;

			e.ToolTipSize = new Size(width, height);
		}

		private void ToolTipMultiCol_Draw(object sender, DrawToolTipEventArgs e)
		{
			Font font = Font == null ? DefaultFont : Font;
			VisualStyleRenderer vsRenderer = null;

			if (VisualStyleRenderer.IsSupported && VisualStyleRenderer.IsElementDefined(VisualStyleElement.ToolTip.Standard.Normal))
			{
				vsRenderer = new VisualStyleRenderer(VisualStyleElement.ToolTip.Standard.Normal);
                vsRenderer.DrawBackground(e.Graphics, e.Bounds);
			}
            else
                 e.DrawBackground();
            e.DrawBorder();
			if (!ShowInColumns) 
			{
				TextFormatFlags flags = TextFormatFlags.ExpandTabs | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak | TextFormatFlags.LeftAndRightPadding;
				// The visual-style text path is used only with the default font; a custom Font
				// goes through new event arguments that carry it. Both paths draw across the full
				// width that Popup sized for the widest row.
				if(vsRenderer != null && Font == null)
				{
					Rectangle textRect = new Rectangle(e.Bounds.X, e.Bounds.Y + 2, e.Bounds.Width, e.Bounds.Height - 4);
					vsRenderer.DrawText(e.Graphics, textRect, e.ToolTipText, false, flags);
				}
				else
				{
                    DrawToolTipEventArgs e2 = new DrawToolTipEventArgs(e.Graphics, e.AssociatedWindow, e.AssociatedControl, e.Bounds, e.ToolTipText, this.BackColor, this.ForeColor, font);
					e2.DrawText(flags);
				}
				return;
			}

            using (SolidBrush brush = new SolidBrush(vsRenderer == null ? ForeColor : vsRenderer.GetColor(ColorProperty.TextColor))) 
			{
				float top = topMargin;
				for (int j=0; j<cells.GetLength(1); j++) 
				{
					float left = leftMargin;
					for (int i=0; i<cells.GetLength(0); i++) 
					{
						e.Graphics.DrawString(cells[i,j], font, brush, left, top);
						left += colWidth[i];

						if(DrawGrid)
                            e.Graphics.DrawLine(SystemPens.ControlDarkDark, left + (ColumnGap / 2), e.Bounds.Top, left + (ColumnGap / 2), e.Bounds.Bottom);

						left += ColumnGap;
					}
					top += font.Height;
					if(DrawGrid)
					{
						// The row line is drawn one pixel below the row, and the next row starts 2
						// pixels lower, matching the extra height reserved in Popup.
						e.Graphics.DrawLine(SystemPens.ControlDarkDark, e.Bounds.Left, top + 1, e.Bounds.Right, top + 1);
						top += 2;
					}
				}
			}
		} 

	}
}
