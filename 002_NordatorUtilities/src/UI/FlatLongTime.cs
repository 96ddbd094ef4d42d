/*
 * Combines two digit boxes and a colon label into one hours-and-minutes editor whose value can be
 * read or set as separate hours and minutes, total minutes, a TimeSpan or formatted text. Every
 * text change in either box passes through a TextChanged handler that clamps the number to its
 * range and then raises ValueChanged. Arrow keys step the focused field with wrap-around, carrying
 * from minutes into hours, and Left and Right move between the fields. OnLayout measures the
 * digits in the current font, AdjustSizes derives a fixed height and minimum width from that,
 * SetBoundsCore enforces them, and OnPaint draws the frame itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
	public class FlatLongTime : System.Windows.Forms.UserControl
	{
        private FlatTextBox txtHours;
        private Label lblSeparator;
        private FlatTextBox txtMinutes;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Largest hour accepted; typed values above it are clamped to it, and the arrow keys wrap
        /// between it and zero.
        /// </summary>
        private int maxHour = 23;
        /// <summary>
        /// Zero pattern with one digit per digit of maxHour, used to format hours and to measure
        /// the hours box; it is assigned only here and in the MaxHour setter.
        /// </summary>
        private string hourFormat = "00";
        
        #region Designer
        /// <summary>
        /// Both boxes share the key, mouse and leave handlers, which tell the fields apart by
        /// sender; only TextChanged has a separate handler per field.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSeparator = new System.Windows.Forms.Label();
            this.txtHours = new Nordator.Utilities.UI.FlatTextBox();
            this.txtMinutes = new Nordator.Utilities.UI.FlatTextBox();
            this.SuspendLayout();
            // 
            // lblSeparator
            // 
            this.lblSeparator.BackColor = System.Drawing.Color.Transparent;
            this.lblSeparator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSeparator.Location = new System.Drawing.Point(20, 0);
            this.lblSeparator.Name = "lblSeparator";
            this.lblSeparator.Size = new System.Drawing.Size(8, 14);
            this.lblSeparator.TabIndex = 81;
            this.lblSeparator.Text = ":";
            this.lblSeparator.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtHours
            // 
            this.txtHours.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtHours.Location = new System.Drawing.Point(0, 2);            
            this.txtHours.MaxLength = 2;
            this.txtHours.Name = "txtHours";
            this.txtHours.Size = new System.Drawing.Size(20, 13);
            this.txtHours.TabIndex = 80;
            this.txtHours.Text = "00";
            this.txtHours.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHours.ValidationType = Nordator.Utilities.UI.eValidationType.Integer;
            this.txtHours.TextChanged += new System.EventHandler(this.txtHours_TextChanged);
            this.txtHours.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            this.txtHours.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Control_KeyPress);
            this.txtHours.Leave += new System.EventHandler(this.Control_Leave);
            this.txtHours.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Control_MouseDown);
            // 
            // txtMinutes
            // 
            this.txtMinutes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMinutes.Location = new System.Drawing.Point(28, 2);            
            this.txtMinutes.MaxLength = 2;
            this.txtMinutes.Name = "txtMinutes";
            this.txtMinutes.Size = new System.Drawing.Size(20, 13);
            this.txtMinutes.TabIndex = 82;
            this.txtMinutes.Text = "00";
            this.txtMinutes.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMinutes.ValidationType = Nordator.Utilities.UI.eValidationType.Integer;
            this.txtMinutes.TextChanged += new System.EventHandler(this.txtMinutes_TextChanged);
            this.txtMinutes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            this.txtMinutes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Control_KeyPress);
            this.txtMinutes.Leave += new System.EventHandler(this.Control_Leave);
            this.txtMinutes.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Control_MouseDown);
            // 
            // FlatLongTime
            // 
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.lblSeparator);
            this.Controls.Add(this.txtHours);
            this.Controls.Add(this.txtMinutes);
            this.Name = "FlatLongTime";
            this.Size = new System.Drawing.Size(47, 18);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

		#region Dispose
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

        #region Properties

        [System.ComponentModel.Category("Behaviour"),
        System.ComponentModel.DefaultValue(23)]
        public int MaxHour
        {
            get
            {
                return this.maxHour;
            }

            set
            {
                this.maxHour = value;
                // The digit count of maxHour sets both the pad pattern and MaxLength: 99 gives
                // "00" and length 2, while 100 gives "000" and length 3.
                int hourLength = this.maxHour.ToString().Length;
                this.hourFormat = new string('0', this.maxHour.ToString().Length);
                this.txtHours.MaxLength = hourLength;
                // Writing the zero pattern resets the shown hours to zero and, through
                // TextChanged, raises ValueChanged.
                this.txtHours.Text = this.hourFormat;
            }
        }

        [System.ComponentModel.Category("Misc"),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.DefaultValue(0)]
        public int TimeInMinutes
        {
            get
            {
                // Both boxes are converted through NorleRen.ToInt and combined, so "02" and "15"
                // give 2 * 60 + 15 = 135.
                return (NorleRen.ToInt(this.txtHours.Text) * 60) + NorleRen.ToInt(this.txtMinutes.Text);
            }

            set
            {
                // Integer division and remainder split the total back out: 135 gives hours 2,
                // formatted with hourFormat, and minutes 15. The hours are not reduced modulo a
                // day; they go through the same range check in txtHours_TextChanged as typed text.
                this.txtHours.Text = (value / 60).ToString(this.hourFormat);
                this.txtMinutes.Text = (value % 60).ToString("00");
            }
        }

        [System.ComponentModel.Category("Misc"),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.DefaultValue(typeof(TimeSpan), "00:00:00")]
        public TimeSpan TimeOfDay
        {
            get
            {
                // Seconds are always zero, and the hours come straight from the box, so the span
                // stays under a day only while MaxHour does.
                return new TimeSpan(NorleRen.ToInt(this.txtHours.Text), NorleRen.ToInt(this.txtMinutes.Text), 0);
            }

            set
            {
                // The cast truncates TotalMinutes: 1:30:45 gives 90.75, so 90 minutes, shown as
                // 01:30. Whole days are added to the hours before the range check.
                this.TimeInMinutes = (int)value.TotalMinutes;
            }
        }

        public override string Text
        {
            get
            {
                // Re-pads after conversion so that partly typed text still reads in full form:
                // hours "7" and minutes "5" give "07:05". Only a getter is declared, so setting
                // Text uses the base property.
                return NorleRen.ToInt(this.txtHours.Text).ToString().PadLeft(this.hourFormat.Length, '0') + ":" + NorleRen.ToInt(this.txtMinutes.Text).ToString().PadLeft(2, '0');
            }
        }

        [System.ComponentModel.Category("Misc"),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.DefaultValue(0)]
        public int Hours
        {
            get
            {
                // Blank or whitespace text returns 0 without calling the converter.
                if (this.txtHours.Text.Trim().Length > 0)
                {
                    return NorleRen.Null2Int(this.txtHours.Text, 0);
                }
                else
                {
                    return 0;
                }
            }

            set
            {
                // Formatting with hourFormat pads to the hour width, so 5 becomes "05". The write
                // raises TextChanged, which clamps the value and raises ValueChanged.
                this.txtHours.Text = value.ToString(this.hourFormat);
            }
        }
        
        [System.ComponentModel.Category("Misc"),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.DefaultValue(0)]
        public int Minutes
        {
            get
            {
                if (this.txtMinutes.Text.Trim().Length > 0)
                {
                    return NorleRen.ToInt(this.txtMinutes.Text);
                }
                else
                {
                    return 0;
                }
            }

            set
            {
                // Always two digits, so 5 becomes "05". Values over 59 are then clamped by
                // txtMinutes_TextChanged.
                this.txtMinutes.Text = value.ToString("00");
            }
        }

        /// <summary>
        /// Declared as a new member, so assignments made through this type store the style here and
        /// leave the base control's own border unset; OnPaint draws the frame instead.
        /// </summary>
        [Browsable(true), DefaultValue(BorderStyle.FixedSingle)]
        public  BorderStyle BorderStyle
        {
            get
            {
                return this.borderStyle;
            }
            set
            {
                this.borderStyle = value;
                // Height and minimum width depend on the border, so they are recomputed before the
                // repaint.
                AdjustSizes();
                this.Invalidate ();
            }
        }

        public  override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {                
                base.Font = value;
                // The boxes take this font, so their height and every size derived from it are
                // recomputed.
                AdjustSizes();
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Determina el tama帽o de las cajas de texto
            this.txtHours.Width = (int)(0.9 * TextRenderer.MeasureText(this.hourFormat, this.Font).Width);
            // Each width is 90 percent of the rendered text width, so the hours box widens when
            // hourFormat gains a digit.
            this.txtMinutes.Width = (int)(0.9 * TextRenderer.MeasureText("00", this.Font).Width);
            this.lblSeparator.Width = (int)(0.9 * TextRenderer.MeasureText(":", this.Font).Width);

            // Alineaci贸n de los controles
            this.txtHours.Left = 2;
            // The separator and the minutes box are chained from the right edge of the previous
            // control, so these lines must run after the widths are set.
            this.lblSeparator.Left = this.txtHours.Right;
            this.txtMinutes.Left = this.lblSeparator.Right;

            // Runs after positioning because minimumWidth is taken from the right edge of the
            // minutes box.
            AdjustSizes();

            base.OnLayout(e);
        }

        /// <summary>
        /// Fixed outer height, set by AdjustSizes and forced on every bounds change by
        /// SetBoundsCore.
        /// </summary>
        private  int myHeight;
        /// <summary>
        /// Width that just fits the boxes plus the border allowance; it is also the exact width
        /// used while AutoSize is on.
        /// </summary>
        private   int minimumWidth;
        /// <summary>
        /// The control's own copy of the border style, which drives sizing and the frame drawn in
        /// OnPaint.
        /// </summary>
        private   BorderStyle borderStyle;

        public override Size MinimumSize
        {
            get
            {
                // The reported width never drops below minimumWidth; the height passes through
                // unchanged.
                return new Size(Math.Max(base.MinimumSize.Width, minimumWidth), base.MinimumSize.Height);
            }
            set
            {
                // A requested width below minimumWidth is raised to it, and the requested height
                // is ignored.
                base.MinimumSize = new Size(Math.Max(value.Width, minimumWidth), base.MinimumSize.Height);
            }
        }

        protected override void SetBoundsCore(int x, int y,
            int width, int height,
            BoundsSpecified specified)
        {
            // The height is always myHeight, whatever the caller asks. The width is exactly
            // minimumWidth with AutoSize, and at least minimumWidth otherwise.
            base.SetBoundsCore(x, y,
                AutoSize ? minimumWidth : Math.Max(minimumWidth, width),
                myHeight,
                specified);
        }

        private void AdjustSizes()
        {
            // With a box height of 13 and a border, the height becomes 18.
            myHeight = this.txtHours.Height;
            if (this.borderStyle != BorderStyle.None)
            {
                myHeight += 5;
            }

            // Los ajustes abajo establecidos se determinan mediante
            // prueba y error, y observaci贸n
            this.Height = myHeight;
            this.txtHours.Top = this.txtMinutes.Top = (this.borderStyle != BorderStyle.None ? 2 : 0);
            this.lblSeparator.Top = (this.borderStyle != BorderStyle.None ? 1 : -1);
            this.lblSeparator.Height = myHeight - 4;

            // With a border, two extra pixels leave room for the frame.
            minimumWidth = this.txtMinutes.Right + 1;
            if (this.borderStyle != BorderStyle.None)
            {
                minimumWidth += 2;
            }
            
            base.MinimumSize = new Size(minimumWidth, myHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint pinta el color de fondo del usercontrol
            base.OnPaint(e);

            // When visual styles are available, the theme's text box background and frame replace
            // the flat border.
            if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
            {
                System.Windows.Forms.VisualStyles.VisualStyleRenderer r = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.TextBox.TextEdit.Normal);
                r.DrawBackground(e.Graphics, this.ClientRectangle);
                // The themed background is overdrawn inside the content area only when the control
                // is disabled, using Control, or when a BackColor other than Window is set.
                if (!this.Enabled || this.BackColor != SystemColors.Window)
                {
                    Rectangle rect = r.GetBackgroundContentRectangle(e.Graphics, this.ClientRectangle);
                    using (Brush backgroundBrush = new SolidBrush(this.Enabled ? this.BackColor : SystemColors.Control))
                    {
                        e.Graphics.FillRectangle(backgroundBrush, rect);
                    }
                }
            }
            else if (this.borderStyle != BorderStyle.None)
            {
                // Without themes, a border in ActiveBorder color is drawn, inset for Fixed3D and
                // solid otherwise; BorderStyle.None draws nothing.
                ControlPaint.DrawBorder(e.Graphics, 
                    this.ClientRectangle, 
                    SystemColors.ActiveBorder, 
                    this.borderStyle == BorderStyle.Fixed3D ? ButtonBorderStyle.Inset : ButtonBorderStyle.Solid);
            }
        }
        #endregion

        #region BackColor
        /// <summary>
        /// Remembers the color the user set so that OnEnabledChanged can restore it after the
        /// control is disabled.
        /// </summary>
        private Color backColor;

        [DefaultValue(typeof(Color), "White")]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                // One value feeds both boxes, the remembered color and the control itself, so they
                // all match after a set.
                this.txtHours.BackColor = this.txtMinutes.BackColor =this.backColor = base.BackColor = value;
            }
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // While disabled, the boxes and the control use Window, and OnPaint fills the content
            // area with Control.
            this.txtHours.BackColor = this.txtMinutes.BackColor = base.BackColor = this.Enabled ? this.backColor : SystemColors.Window;

        }
        #endregion

        #region AutoSize
        [DefaultValue(true)]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                base.AutoSize = value;
                if (value)
                {
                    // Turning AutoSize on snaps the width back to minimumWidth at once, and
                    // SetBoundsCore keeps it there.
                    this.Width = this.minimumWidth;
                }
            }
        }
        #endregion

        #region Event ValueChanged
        /// <summary>
        /// Raised on every text change in either box, including changes made by the property
        /// setters and by the clamping handlers.
        /// </summary>
        public event System.EventHandler ValueChanged;

        /// <summary>
        /// Generates the ValueChanged event
        /// </summary>
        public void OnValueChanged()
        {
            if (this.ValueChanged != null)
            {
                // A new empty EventArgs is sent each time, and the sender is the whole control,
                // not the box that changed.
                this.ValueChanged(this, new EventArgs());
            }
        }
        #endregion
        
        #region Constructor
        public FlatLongTime()
		{
			// El Diseador de Windows Forms requiere esta llamada.
			InitializeComponent();

            this.borderStyle = BorderStyle.FixedSingle;

            //  Cierto para eliminar el parpadeo
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint,
                true);

            // Captures the color left after InitializeComponent, so the first disable and enable
            // cycle restores it.
            this.backColor = this.BackColor;
        }
        #endregion

        #region Eventos
        private void Control_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Selecting everything on click lets the next keystroke replace the whole field.
            TextBox txt = (System.Windows.Forms.TextBox)sender;
            txt.Focus();
            txt.SelectAll();
        }

        private void Control_Leave(object sender, System.EventArgs e)
        {
            TextBox txt = (System.Windows.Forms.TextBox)sender;
            // Pads with zeros to MaxLength on leaving, so "7" becomes "07", or "007" when the
            // hours box holds three digits.
            txt.Text = txt.Text.PadLeft(txt.MaxLength, '0');
        }

        private void txtHours_TextChanged(object sender, System.EventArgs e)
        {
            if (NorleRen.IsNumeric(this.txtHours.Text))
            {
                // A value above MaxHour is replaced by MaxHour. Writing Text here runs this
                // handler again with the in-range value, which ends the recursion.
                if (int.Parse(this.txtHours.Text) > this.MaxHour)
                {
                    this.txtHours.Text = this.MaxHour.ToString(this.hourFormat);
                }
                else if (int.Parse(this.txtHours.Text) < 0)
                {
                    this.txtHours.Text = (0).ToString(this.hourFormat);
                }
            }

            this.OnValueChanged();
        }

        private void txtMinutes_TextChanged(object sender, System.EventArgs e)
        {
            if (NorleRen.IsNumeric(this.txtMinutes.Text))
            {
                if (int.Parse(this.txtMinutes.Text) > 59)
                {
                    this.txtMinutes.Text = "59";
                    // Setting Text moves the caret to the start, so it is put back at the end to
                    // let typing continue.
                    this.txtMinutes.SelectionStart = this.txtMinutes.Text.Length;
                }
                else if (int.Parse(this.txtMinutes.Text) < 0)
                {
                    this.txtMinutes.Text = "00";
                    this.txtMinutes.SelectionStart = this.txtMinutes.Text.Length;
                }
            }

            this.OnValueChanged();
        }

        private void Control_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Up)
            {
                if (sender == this.txtMinutes)
                {
                    // Stepping up past 59 wraps the minutes to 0 and carries into the hours by
                    // calling this handler with txtHours as sender, so 23:59 becomes 00:00 when
                    // MaxHour is 23.
                    if (this.Minutes == 59)
                    {
                        this.Minutes = 0;
                        this.Control_KeyDown(this.txtHours, e);
                    }
                    else
                    {
                        this.Minutes = this.Minutes + 1;
                    }

                    this.txtMinutes.SelectAll();
                }
                else
                {
                    if (this.Hours == this.MaxHour)
                    {
                        this.Hours = 0;
                    }
                    else
                    {
                        this.Hours = this.Hours + 1;
                    }

                    this.txtHours.SelectAll();
                }

                // Marking the key handled keeps the box from acting on it as well.
                e.Handled = true;
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                if (sender == this.txtMinutes)
                {
                    if (this.Minutes == 0)
                    {
                        this.Minutes = 59;
                        // Wrapping below 0 borrows from the hours the same way, so 00:00 becomes
                        // 23:59 when MaxHour is 23.
                        this.Control_KeyDown(this.txtHours, e);
                    }
                    else
                    {
                        this.Minutes = this.Minutes - 1;
                    }

                    this.txtMinutes.SelectAll();
                }
                else
                {
                    if (this.Hours == 0)
                    {
                        this.Hours = this.MaxHour;
                    }
                    else
                    {
                        this.Hours = this.Hours - 1;
                    }

                    this.txtHours.SelectAll();
                }

                e.Handled = true;
            }
            else if ((e.KeyCode == System.Windows.Forms.Keys.Left))
            {
                // Left at the start of the minutes box jumps to the hours box; the return skips
                // the F2 check.
                if (this.txtMinutes.Focused && this.txtMinutes.SelectionStart == 0)
                {
                    this.txtHours.Focus();
                    this.txtHours.SelectAll();
                    return;
                }
            }
            else if ((e.KeyCode == System.Windows.Forms.Keys.Right) && this.txtHours.Focused &&
                (this.txtHours.SelectionStart == this.txtHours.Text.Length || this.txtHours.SelectionLength == this.txtHours.Text.Length))
            {
                // Right at the end of the hours box, or with all of its text selected, jumps to
                // the minutes box.
                this.txtMinutes.Focus();
                this.txtMinutes.SelectAll();
                return;
            }

            // F2 clears the selection and puts the caret at the end for editing.
            if (e.KeyCode == System.Windows.Forms.Keys.F2)
            {
                (sender as System.Windows.Forms.TextBox).SelectionStart = (sender as System.Windows.Forms.TextBox).Text.Length;
                (sender as System.Windows.Forms.TextBox).SelectionLength = 0;
            }
        }

        private void Control_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // The minus sign is swallowed, so negative values cannot be typed.
            if (e.KeyChar == '-')
            {
                e.Handled = true;
            }
        }
        #endregion
    }
}
