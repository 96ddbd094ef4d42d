/*
 * Paints a bar with a two-color linear gradient, an optional border and aligned text, and hosts a
 * checkbox docked left and an image button docked right, both hidden at first. AllowChecks and
 * ShowButton show them, and their CheckedChanged and Click events are passed on as this control's
 * CheckedChanged and ButtonClicked. ReadOnly, also exposed as Enabled, disables both children
 * instead of the control, and the button's enabled state combines it with ButtonEnable. The border
 * style sets a minimum padding and a border drawn in painting, and appearance setters invalidate
 * so the bar repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
    [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    public partial class GradientBar : UserControl
    {
        #region Events

        public event EventHandler CheckedChanged;
        public event EventHandler ButtonClicked;

        #endregion Events

        #region Properties

        #region Private

        /// <summary>
        /// Used only for the FixedSingle border; it is transparent by default, so that border stays
        /// invisible until a color is set.
        /// </summary>
        private Color _borderColor = Color.Transparent;
        /// <summary>
        /// Gradient start color, also given to the checkbox background whenever it changes or the
        /// checkbox is shown.
        /// </summary>
        private Color _corIni = Color.White;
        private Color _corFim = Color.Black;
        /// <summary>
        /// The default enum value, Horizontal, until set.
        /// </summary>
        private LinearGradientMode _gradMode;
        private BorderStyle _borderStyle;
        private bool _readOnly;
        private bool _showButton;
        /// <summary>
        /// The button's own enabled flag, combined with _readOnly whenever either one changes.
        /// </summary>
        private bool _buttonEnabled = true;
        private ContentAlignment _contentAlignment = ContentAlignment.MiddleLeft;

        #endregion

        #region Public

        [Category("Appearance")]
        [DefaultValue(typeof(System.Drawing.Color), "Transparent")]
        [Description("Controls what color the Control's border should have.")]
        public Color BorderColor
        {
            get
            {
                return this._borderColor;
            }
            set
            {
                this._borderColor = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(System.Drawing.Color), "White")]
        [Description("Controls the initial gradient Color.")]
        public Color ColorInicio
        {
            get
            {
                return this._corIni;
            }
            set
            {
                this._corIni = value;
                this.chkTitle.BackColor = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(System.Drawing.Color), "Black")]
        [Description("Controls the final gradient Color.")]
        public Color ColorFim
        {
            get
            {
                return this._corFim;
            }
            set
            {
                this._corFim = value;
                this.Invalidate();
            }
        }




        [Category("Appearance")]
        [DefaultValue(LinearGradientMode.Horizontal)]
        [Description("Controls the gradient direction.")]
        public LinearGradientMode GradientMode
        {
            get
            {
                return this._gradMode;
            }
            set
            {
                this._gradMode = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(BorderStyle.None)]
        [Description("Border type of the control")]
        public BorderStyle BorderStyle
        {
            get { return this._borderStyle; }
            set
            {
                this._borderStyle = value;
                // Runs OnPaddingChanged again so the padding grows to the minimum the new border
                // needs.
                this.OnPaddingChanged(EventArgs.Empty);
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ContentAlignment TextAlign
        {
            get { return this._contentAlignment; }
            set
            {
                this._contentAlignment = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Backed by the checkbox's visibility rather than a field.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AllowChecks
        {
            get
            {
                return this.chkTitle.Visible;
            }
            set
            {
                this.chkTitle.Visible = value;
                if (value)
                {
                    chkTitle.BackColor = ColorInicio;
                    // Refreshes the checkbox background and moves it to the back of the child
                    // z-order, which decides the docking order among docked children.
                    chkTitle.SendToBack();
                }
            }
        }

        /// <summary>
        /// Setting a new value toggles the checkbox, which raises this control's CheckedChanged
        /// through the handler below.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool Checked
        {
            get
            {
                return this.chkTitle.Checked;
            }
            set
            {
                this.chkTitle.Checked = value;
            }
        }

        /// <summary>
        /// Example: with ButtonEnable true, setting ReadOnly to true disables the button and false
        /// enables it again; with ButtonEnable false it stays disabled either way.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return this._readOnly;
            }
            set
            {
                this._readOnly = value;
                this.chkTitle.Enabled = !this._readOnly;
                this.cmdAction.Enabled = !this._readOnly && this._buttonEnabled;
            }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowButton
        {
            get
            {
                return this._showButton;
            }
            set
            {
                // Keeps the field and the button's visibility in step.
                this._showButton = this.cmdAction.Visible = value;
            }
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool ButtonEnable
        {
            get
            {
                return _buttonEnabled;
            }
            set
            {
                this._buttonEnabled = value;
                this.cmdAction.Enabled = !this._readOnly && this._buttonEnabled;
            }
        }

        /// <summary>
        /// This is the button's own size; the default width of zero takes no room until a width is
        /// set.
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(typeof(Size), "0, 32")]
        public Size ButtonSize
        {
            get { return this.cmdAction.Size; }

            set { this.cmdAction.Size = value; }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(typeof(Padding), "0, 2, 2, 0")]
        public new Padding ButtonMargin
        {
            get { return this.cmdAction.Margin; }

            set { this.cmdAction.Margin = value; }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        public Image ButtonPictureClick
        {
            get { return this.cmdAction.PictureClick; }
            set { this.cmdAction.PictureClick = value; }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        public Image ButtonPictureDisabled
        {
            get { return this.cmdAction.PictureDisabled; }
            set { this.cmdAction.PictureDisabled = value; }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        public new Image ButtonPictureHover
        {
            get { return this.cmdAction.PictureHover; }
            set { this.cmdAction.PictureHover = value; }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        public new Image ButtonPictureOut
        {
            get { return this.cmdAction.PictureOut; }
            set { this.cmdAction.PictureOut = value; }
        }

        [Category("Appearance")]
        [DefaultValue("")]
        public new String ButtonTooltip
        {
            get { return this.cmdAction.Tooltip; }
            set { this.cmdAction.Tooltip = value; }
        }

        /// <summary>
        /// Hides the base Enabled: it maps to the inverse of ReadOnly and leaves the base Enabled
        /// untouched.
        /// </summary>
        public new Boolean Enabled
        {
            get
            {
                return !this.ReadOnly;
            }

            set
            {
                this.ReadOnly = !value;
            }
        }

        #endregion Public

        #endregion Properties

        #region Constructors

        /// <summary>
        /// These style flags make the control paint itself, double-buffered, and repaint fully on
        /// resize so the gradient covers the new size.
        /// </summary>
        public GradientBar()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        #endregion Constructors

        #region Methods

        #region Protected

        /// <summary>
        /// The gradient is skipped for an empty client area, which LinearGradientBrush rejects; the
        /// border is then drawn on top, and Fixed3D uses a fixed dark system color and ignores
        /// BorderColor.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (this.ClientRectangle.Width > 0 && this.ClientRectangle.Height > 0)
            {
                using (LinearGradientBrush b = new LinearGradientBrush(this.ClientRectangle, this._corIni, this._corFim, this._gradMode))
                {
                    e.Graphics.FillRectangle(b, this.ClientRectangle);
                }
            }
            if (this._borderStyle == BorderStyle.FixedSingle)
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, this._borderColor, ButtonBorderStyle.Solid);
            }
            else if (this._borderStyle == BorderStyle.Fixed3D)
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, SystemColors.ControlDarkDark, ButtonBorderStyle.Inset);
            }
        }

        /// <summary>
        /// Draws Text only when it is not empty, cut with an ellipsis to fit the area right of the
        /// checkbox when that is shown.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!Text.IsEmpty())
            {
                Color textColor = this.ForeColor;

                Rectangle textRect = this.ClientRectangle;

                if (AllowChecks)
                {
                    // Example: a 23-wide checkbox at x 0 with zero margins moves the text to x 23,
                    // leaving 209 of a 232-wide bar.
                    textRect.X = chkTitle.Right + chkTitle.Margin.Left + chkTitle.Margin.Right;
                    textRect.Width -= textRect.X;
                }

                if (ShowButton)
                {
                    textRect.Width -= cmdAction.Width + cmdAction.Margin.Left + cmdAction.Margin.Right;
                }

                TextFormatFlags flags = TextFormatFlags.EndEllipsis;

                // The vertical flag comes from the row of the alignment and the horizontal flag
                // from its column; Default adds no flag, which means top and left.
                if (_contentAlignment == ContentAlignment.TopLeft || _contentAlignment == ContentAlignment.TopCenter || _contentAlignment == ContentAlignment.TopRight)
                {
                    flags |= TextFormatFlags.Default;
                }
                else if (_contentAlignment == ContentAlignment.MiddleLeft || _contentAlignment == ContentAlignment.MiddleCenter || _contentAlignment == ContentAlignment.MiddleRight)
                {
                    flags |= TextFormatFlags.VerticalCenter;
                }
                else
                {
                    flags |= TextFormatFlags.Bottom;
                }

                if (_contentAlignment == ContentAlignment.TopRight || _contentAlignment == ContentAlignment.MiddleRight || _contentAlignment == ContentAlignment.BottomRight)
                {
                    flags |= TextFormatFlags.Right;
                }
                else if (_contentAlignment == ContentAlignment.TopCenter || _contentAlignment == ContentAlignment.MiddleCenter || _contentAlignment == ContentAlignment.BottomCenter)
                {
                    flags |= TextFormatFlags.HorizontalCenter;
                }
                else
                {
                    flags |= TextFormatFlags.Default;
                }

                TextRenderer.DrawText(e.Graphics, Text, this.Font, textRect, textColor, flags);
            }
        }

        /// <summary>
        /// Raises every side of Padding to at least 2 for FixedSingle or 3 for Fixed3D and keeps
        /// larger values; example: (0, 5, 0, 0) with Fixed3D becomes (3, 5, 3, 3). Setting Padding
        /// here runs this method again, where every side already meets the minimum.
        /// </summary>
        protected override void OnPaddingChanged(EventArgs e)
        {
            int minPadding = 0;

            if (this.BorderStyle == BorderStyle.FixedSingle)
                minPadding = 2;
            else if (this.BorderStyle == BorderStyle.Fixed3D)
                minPadding = 3;

            if (minPadding > 0)
                this.Padding = new Padding(Math.Max(this.Padding.Left, minPadding), Math.Max(this.Padding.Top, minPadding), Math.Max(this.Padding.Right, minPadding), Math.Max(this.Padding.Bottom, minPadding));
            base.OnPaddingChanged(e);
        }

        /// <summary>
        /// Every child added is brought to the front of the z-order.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.BringToFront();
        }

        /// <summary>
        /// Raised from the checkbox's change handler, for user clicks and for changes made through
        /// Checked.
        /// </summary>
        protected void OnCheckedChanged()
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, new EventArgs());
            }
        }

        #endregion Protected

        #region Private

        void chkTitle_CheckedChanged(object sender, EventArgs e)
        {
            this.OnCheckedChanged();
        }

        void cmdAction_Click(object sender, EventArgs e)
        {
            this.OnButtonClicked();
        }

        /// <summary>
        /// Raised once for each click of the action button.
        /// </summary>
        protected void OnButtonClicked()
        {
            if (ButtonClicked != null)
            {
                ButtonClicked(this, EventArgs.Empty);
            }
        }

        #endregion Private

        #endregion Methods
    }
}
