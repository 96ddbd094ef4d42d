/*
 * Draws a progress bar entirely in OnPaint: a rounded white track with grey edges, a fill graded
 * from top to bottom whose width follows Value within Minimum..Maximum, optional white dash marks,
 * and a percentage label on either side. When the bar is full it can also show a tiled texture or
 * an image beside the bar. Setting Value clamps it, rebuilds the tooltip text and picks the fill
 * colour from the optional threshold list kept by AddBarColor, then repaints. The step and
 * increment methods change the stored value directly and only repaint. The label width is measured
 * once during painting and cached until PercentageFont changes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

namespace Nordator.Utilities.UI
{
	/// <summary>
	/// Controlo de progresso mais "colorido"
	/// </summary>
	[Description("Color Progress Bar")]
	[ToolboxBitmap(typeof(System.Windows.Forms.ProgressBar))]
	[Designer(typeof(ColorProgressBarDesigner))]
	public class ColorProgressBar : System.Windows.Forms.Control
	{
		#region enumeradores
		/// <summary>
		/// Diferentes opções para mostrar quando atingir 100%
		/// </summary>
		public enum eCompleteAction
		{
			None,
			FillTexture,
			ShowImage
		}

		public enum eFillStyles
		{
			Solid,
			Dashed
		}

		public enum eShowPercentageValue
		{
			No,
			ToolTip,
			LabelRight,
			LabelLeft
		}

		#endregion
		/// <summary>
		/// Owns toolTip1, so disposing it in Dispose also releases the tooltip.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;

		#region Variaveis privadas

		private int _Value						= 0;
		private int _Minimum					= 0;
		private int _Maximum					= 100;
		private int _Step						= 10;
		private eFillStyles	_FillStyle			= eFillStyles.Dashed;
		private eShowPercentageValue _ShowValue	= eShowPercentageValue.No;
		private System.Drawing.Color _BarColor	= Color.LimeGreen;
		private System.Drawing.Color _BorderColor= Color.Black;
		private System.Drawing.Font _PercentageFont = null;
		/// <summary>
		/// Measured size of the widest label "100%"; a width of 0 means it has not been measured
		/// yet, and OnPaint will measure it.
		/// </summary>
		private SizeF sizeLabel;
		/// <summary>
		/// Threshold keys kept in ascending order, each mapped to a bar colour; null means BarColor
		/// is used unchanged.
		/// </summary>
		private SortedList<int, Color> barColors = null;
		private Image completeImage = null;
		private eCompleteAction completeAction = eCompleteAction.None;
		private string tooltipText = null;

		#endregion
		#region Inicialização e libertação

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
            //
            // toolTip1
            //
            this.toolTip1.AutoPopDelay = 5000;
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.ReshowDelay = 100;
			this.ResumeLayout(false);

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		/// <summary>
		/// Construtor
		/// </summary>
		public ColorProgressBar()
		{
			this.InitializeComponent();
			//
			// inicialização
			//
			this.Size = new Size(150, 15);
			// Double buffering with all painting in WM_PAINT avoids flicker, and ResizeRedraw
			// repaints the whole control on every resize, because all geometry is derived from
			// Width and Height.
			this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
		}

		#region Propriedades

		/// <summary>
		/// Cor da barra
		/// </summary>
		[Description("ColorProgressBar color"),
		Category("ColorProgressBar"),
		DefaultValue(typeof(Color), "LimeGreen")]
		public Color BarColor
		{
			get
			{
				return _BarColor;
			}
			set
			{
				_BarColor = value;
				this.Invalidate();
			}
		}

		[Description("ColorProgressBar fill style"),
		Category("ColorProgressBar"),
		DefaultValue(eFillStyles.Dashed)]
		public eFillStyles FillStyle
		{
			get
			{
				return _FillStyle;
			}
			set
			{
				_FillStyle = value;
				this.Invalidate();
			}
		}

		[Description("The current value for the ColorProgressBar, in the range specified by the Minimum and Maximum properties.")]
		[ Category("ColorProgressBar")]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		public int Value
		{
			get {return _Value;}
			// Out-of-range values are clamped rather than rejected, e.g. 150 with Maximum 100
			// stores 100; the tooltip and threshold colour are then refreshed before the repaint.
			set
			{
				if(value < _Minimum) {_Value = _Minimum;}
				else if(value > _Maximum) {_Value = _Maximum;}
				else {_Value = value;}
				RefreshTooltip();
				ColorizeProgressBar();
				this.Invalidate();
			}
		}

		[Description("The lower bound of the range this ColorProgressbar is working with.")]
		[Category("ColorProgressBar")]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.All)]
		public int Minimum
		{
			get {return _Minimum;}
			// Raising Minimum drags Maximum and Value up with it, so Minimum <= Value <= Maximum
			// still holds after this setter.
			set
			{
				_Minimum = value;
				if(_Minimum > _Maximum)	{_Maximum = _Minimum;}
				if(_Minimum > _Value)	{_Value = _Minimum;}
				this.Invalidate();
			}
		}

		[Description("The uppper bound of the range this ColorProgressbar is working with.")]
		[Category("ColorProgressBar")]
		[DefaultValue(100)]
		[RefreshProperties(RefreshProperties.All)]
		public int Maximum
		{
			get {return _Maximum;}
			// Lowering Maximum pulls Value and then Minimum down to it, e.g. Minimum 20, Value 50
			// and Maximum set to 10 give all three the value 10.
			set
			{
				_Maximum = value;
				if(_Maximum < _Value)	{_Value = _Maximum;}
				if(_Maximum < _Minimum)	{_Minimum = _Maximum;}
				this.Invalidate();
			}
		}

		[Description("The amount to jump the current value of the control by when the Step() method is called.")]
		[Category("ColorProgressBar")]
		[DefaultValue(10)]
		public int Step
		{
			get {return _Step;}
			set
			{
				_Step = value;
				this.Invalidate();
			}
		}

		[Description("The border color of ColorProgressBar"),
		Category("ColorProgressBar"),
		DefaultValue(typeof(Color), "Black")]
		public Color BorderColor
		{
			get
			{
				return _BorderColor;
			}
			set
			{
				_BorderColor = value;
				this.Invalidate();
			}
		}

		[Description("The font of the percentage label"),
		Category("ColorProgressBar"),
		DefaultValue(null)]
		public Font PercentageFont
		{
			get
			{
				return _PercentageFont != null ? _PercentageFont : this.Font;
			}
			set
			{
				// Clearing the cached width makes the next paint re-measure "100%" in the new
				// font; no repaint is requested here.
				_PercentageFont = value;
				sizeLabel.Width = 0;
			}
		}

		[Description("Show the percentage value"),
		Category("ColorProgressBar"),
		DefaultValue(eShowPercentageValue.No)]
		public eShowPercentageValue ShowValue
		{
			get
			{
				return _ShowValue;
			}
			set
			{
				// Setting No returns early and leaves the current tooltip text and painting as
				// they are; ToolTip rebuilds the tooltip text, and the label modes repaint.
				_ShowValue = value;
				if(_ShowValue == eShowPercentageValue.No) return;
				if(_ShowValue == eShowPercentageValue.ToolTip) RefreshTooltip();
				else this.Invalidate();
			}
		}

		[Description("Tooltip text"),
		Category("ColorProgressBar"),
		DefaultValue(null)]
		public string TooltipText
		{
			get
			{
				return tooltipText;
			}
			set
			{
				tooltipText = value;
				RefreshTooltip();
			}
		}

		[Description("Show a texture when the bar reaches 100%"),
		Category("ColorProgressBar"),
		DefaultValue(eCompleteAction.None)]
		public eCompleteAction CompleteAction
		{
			get
			{
				return completeAction;
			}
			set
			{
				completeAction = value;
			}
		}

		[Description("The image to be shown when the bar reaches 100%"),
		Category("ColorProgressBar"),
		DefaultValue(null)]
		public Image CompleteImage
		{
			get
			{
				return completeImage;
			}
			set
			{
				completeImage = value;
			}
		}
		#endregion
		#region Métodos

		private void RefreshTooltip()
		{
			// Joins the percentage (only when ShowValue is ToolTip) and TooltipText with " - ",
			// e.g. Value 40 and "Copying" give "40% - Copying"; the raw Value is shown, and an
			// empty result is still set on the control.
			string text = "";
			if(_ShowValue == eShowPercentageValue.ToolTip) text += this.Value.ToString() + "%";
			if(!string.IsNullOrEmpty(tooltipText))
			{
				if(text.Length > 0) text += " - ";
				text += tooltipText;
			}
			toolTip1.SetToolTip(this, text);
		}

		/// <summary>
		/// Incrementa a barra de progresso (com base na propriedade step e na value). Se o valor for maior que o máximo, a barra está "cheia"
		/// </summary>
		public void PerformStep()
		{
			// Works on the field directly, so unlike the Value setter it neither rebuilds the
			// tooltip nor re-picks the threshold colour; a step past Maximum stops at Maximum.
			if (_Value < _Maximum)
			{
				_Value = Math.Min(_Value + _Step, _Maximum);
			}
			else
			{
				_Value = _Maximum;
			}
			this.Invalidate();
		}

		/// <summary>
		/// Decrementa a barra de progresso (com base na propriedade step e na value). Se o valor for menor que o mínimo, a barra está "vazia"
		/// </summary>
		public void PerformStepBack()
		{
			// Same pattern as PerformStep, downward toward Minimum.
			if (_Value > _Minimum)
			{
				_Value = Math.Max(_Value - _Step, _Minimum);
			}
			else
			{
				_Value = _Minimum;
			}
			this.Invalidate();
		}

		/// <summary>
		/// Incrementa a barra de progresso. Se o valor for maior que o máximo, a barra está "cheia"
		/// </summary>
		/// <param name="value">valor entre 0 e 100 que vai incrementar a barra</param>
		public void Increment(int value)
		{
			// Same pattern as PerformStep, using the given amount instead of Step.
			if (_Value < _Maximum)
			{
				_Value = Math.Min(_Value + value, _Maximum);
			}
			else
			{
				_Value = _Maximum;
			}
			this.Invalidate();
		}

		/// <summary>
		/// Decrementa a barra de progresso. Se o valor for menor que o mínimo, a barra está "vazia"
		/// </summary>
		/// <param name="value">valor entre 0 e 100 que vai decrementar a barra</param>
		public void Decrement(int value)
		{
			if (_Value > _Minimum)
			{
				_Value = Math.Max(_Value - value, _Minimum);
			}
			else
			{
				_Value = _Minimum;
			}
			this.Invalidate();
		}
		
		/// <summary>
		/// Adiciona uma cor à lista de cores da barra, não sendo obrigatório
		/// </summary>
		/// <param name="valor">valor da barra a partir do qual aparece a cor</param>
		/// <param name="cor">cor a ser mostrada</param>
		public void AddBarColor(int valor, Color cor)
		{
			// The list is created on first use; an existing key is removed first because
			// SortedList.Add throws on duplicates, so the new colour replaces the old one.
			if(barColors == null) barColors = new SortedList<int, Color>();
			if(barColors.ContainsKey(valor)) barColors.Remove(valor);
			barColors.Add(valor, cor);
		}
		
		/// <summary>
		/// Elimina todas as cores da lista de cores da barra
		/// </summary>
		public void ResetBarColors()
		{
			barColors = null;
		}
		
		/// <summary>
		/// Se existirem definidas várias cores para a barra (propriedade Value), obtém a cor adequada ao valor e altera-a, 
		/// se não existirem cores ou não houver nenhuma cor para o valor da propriedade utiliza a cor definida em BarColor
		/// </summary>
		public void ColorizeProgressBar()
		{
			// Finds the first threshold key at or above Value; e.g. keys 30 red and 70 yellow give
			// red for 20 or 30, yellow for 50, and yellow again for 90, because a value above
			// every key falls back to the last entry. The result goes through BarColor, replacing
			// any colour set there, and triggers a repaint.
			if(barColors != null)
			{
				int c;
				for(c = 0; c < barColors.Count; c++)
				{
					if(Value <= barColors.Keys[c])
						break;
				}
				if(c == barColors.Count) c--;
				BarColor = barColors.Values[c];
			}
		}
		#endregion

		#region Eventos de classe

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);

            // White serves as the track colour, the light end of the fill gradient and the dash
            // colour.
            Color gradientColor = Color.White;
            // An image is placed beside the bar only when it is full, so the track is narrowed for
            // it only in that case.
            bool showImage = (Value == Maximum && CompleteAction == eCompleteAction.ShowImage && CompleteImage != null);
            bool showLabel = (ShowValue == eShowPercentageValue.LabelLeft || ShowValue == eShowPercentageValue.LabelRight);
            // Measuring the widest possible text once keeps the label slot the same width for
            // every value.
            if (sizeLabel.Width == 0) sizeLabel = e.Graphics.MeasureString("100%", PercentageFont);
            // LabelRight puts the text in a slot at the right edge and LabelLeft shifts the track
            // right by the label width; otherwise both start at x 1.
            int x0Label = ShowValue == eShowPercentageValue.LabelRight ? Width - (int)sizeLabel.Width : 1;
            int x0 = ShowValue == eShowPercentageValue.LabelLeft ? (int)sizeLabel.Width : 1;
            int height = this.Height;
            int width = Width - 1;
            if (showImage)
                width = width - CompleteImage.Width;
            if (ShowValue == eShowPercentageValue.LabelRight)
                width = width - (int)sizeLabel.Width;
            // Thirteen points trace the track outline clockwise with two-pixel diagonal corners,
            // repeating the first point so the outline closes.
            Point[] progColor = new Point[]
            {
                new Point(x0, 2),
                new Point(x0 + 1,1),
                new Point(x0 + 2,0),
                new Point(width - 4,0),
                new Point(width - 3,1),
                new Point(width - 2,2),
                new Point(width - 2,height - 3),
                new Point(width - 3,height - 2),
                new Point(width - 4,height - 1),
                new Point(x0 + 2,height - 1),
                new Point(x0 + 1,height - 2),
                new Point(x0,height - 3),
                new Point(x0,2)
            };

            // Inner highlight along the left and top edges, drawn in a lighter grey just inside
            // the outline.
            Point[] progColorGray = new Point[]
            {
                new Point(x0 + 1,height - 3),
                new Point(x0 + 1,2),
                new Point(x0 + 2,1),
                new Point(width - 4,1),
                new Point(width - 3,2)
             };
            using (SolidBrush sb = new SolidBrush(gradientColor))
            {
                e.Graphics.FillClosedCurve(sb, progColor);
            }
            e.Graphics.DrawCurve(Pens.Gray, progColor, 0);
            e.Graphics.DrawCurve(Pens.LightGray, progColorGray, 0);

            // At Minimum only the empty track is drawn. This also covers Minimum equal to Maximum,
            // since Value is then clamped to both, so the division below never divides by zero.
            if (Value == Minimum) return;

            // Fill width in pixels, e.g. default width 150 (track end 149), x0 1, Value 50 of
            // 0..100: 148 * 50 / 100 = 74, less 5 to stay inside the border gives 69, with at
            // least 1 pixel kept.
            int xFull = (width - x0) * (_Value - _Minimum) / (_Maximum - _Minimum);
            xFull = xFull - 5;
            if (xFull < 1) xFull = 1;
            // Starts two pixels in from the track's left edge and leaves 2 pixels above and 3
            // below, e.g. a height of 10 for the default 15.
            Rectangle rect = new Rectangle(x0 + 2, 2, xFull, this.Height - 5);
            if (_Value == _Maximum && CompleteAction == eCompleteAction.FillTexture)
            {
                // Without an image a checkerboard tile is generated. Its side is half the inner
                // height but at least 8, e.g. 8 for height 15, with the top-left and bottom-right
                // quarters white and the others black. It is stored in CompleteImage, so it is
                // built only once and reused by later paints.
                if (CompleteImage == null)
                {
                    int side = Math.Max((Height - 5) / 2, 8);
                    Bitmap bitmap = new Bitmap(side, side);
                    for (int i = 0; i < side; i++)
                        for (int j = 0; j < side; j++)
                        {
                            Color cx = ((i < side / 2 && j < side / 2) || (i >= side / 2 && j >= side / 2)) ? Color.White : Color.Black;
                            bitmap.SetPixel(i, j, cx);
                        }
                    CompleteImage = bitmap;
                }
                // TileFlipXY mirrors alternate tiles while repeating the texture across the whole
                // fill rectangle.
                using (TextureBrush tb = new TextureBrush(CompleteImage, WrapMode.TileFlipXY))
                    e.Graphics.FillRectangle(tb, rect);
            }
            else
            {
                // Placed just right of the narrowed track and centred vertically.
                if (showImage) e.Graphics.DrawImage(CompleteImage, width + 1, (Height - CompleteImage.Height) / 2);
                // The 90 degree gradient runs top to bottom from white to BarColor. The blend
                // keeps the top and bottom rows near white (0.1), holds full colour from 20% to
                // 50% of the height and eases to 0.85 at 80%, giving a rounded look.
                using (LinearGradientBrush lgb = new LinearGradientBrush(rect, gradientColor, _BarColor, 90f))
                {
                    float[] factors = { 0.1f, 1.0f, 1.0f, 1.0f, 1.0f, 0.85f, 0.1f };
                    float[] posicoes = { 0.0f, 0.2f, 0.5f, 0.5f, 0.5f, 0.8f, 1.0f };
                    Blend bl = new Blend();
                    bl.Factors = factors;
                    bl.Positions = posicoes;
                    lgb.Blend = bl;
                    e.Graphics.FillRectangle(lgb, rect);
                }
                if (_FillStyle == eFillStyles.Dashed)
                {
                    // One 2-pixel white line every 8 pixels of fill, e.g. xFull 69 gives 8 lines
                    // at x 11, 19, ..., 67.
                    int interval = 8, n = xFull / interval;
                    using (Pen p = new Pen(gradientColor, 2))
                        for (int i = 1; i <= n; i++)
                        {
                            e.Graphics.DrawLine(p, interval * i + 3, 2, interval * i + 3, height - 3);
                        }
                }
            }
            // Shows the raw Value followed by %, in the slot chosen above and centred vertically.
            if (showLabel) e.Graphics.DrawString(_Value.ToString() + "%", PercentageFont, SystemBrushes.WindowText, x0Label, (Height - sizeLabel.Height) / 2);
        }
		#endregion
    }
}
