/*
 * Builds a collapsible panel from a gradient title bar docked at the top and a fill-docked inner
 * panel that holds the content. Collapsing shrinks the control to the title height plus its
 * border, and a stored expanded height brings it back. OnResize updates that stored height only
 * while the panel is expanded. SetBoundsCore forces the collapsed height no matter what height a
 * caller asks for. The control draws its own border and adds one pixel of padding on each side
 * when a border is shown. A designer exposes the inner panel so controls can be dropped into it,
 * and LineUpContent stacks those children vertically.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using Nordator.Utilities.Properties;
using System.Linq;

namespace Nordator.Utilities.UI
{
    /// <summary>
    /// The designer turns the inner panel into a design surface, so controls dropped at design time
    /// go into panel1 and not next to the title bar.
    /// </summary>
    [Designer(typeof(TitledPanelDesigner))]
    public class TitledPanel2 : UserControl
    {
        #region Variáveis
        /// <summary>
        /// This is the padding the user asks for; SetPadding applies it to the base Padding with
        /// the border width added.
        /// </summary>
        Padding internalPadding = new Padding(0);
        BorderStyle borderStyle = BorderStyle.FixedSingle;
        Color borderColor = Color.DarkGray;
        bool allowCollapse = true;
        /// <summary>
        /// Last expanded height, which is restored when Collapsed becomes false.
        /// </summary>
        int nonCollapsedHeight;
        bool isCollapsed = false;

        private System.ComponentModel.Container components = null;
        private GradientBar lblTitle;
        private TitledPanelWorkingAreaControl panel1;
        #endregion

        #region Eventos
        public event EventHandler CollapsedChanged;
        public event MouseEventHandler TitleMouseDown;
        #endregion

        #region Construtores
        public TitledPanel2()
        {
            this.InitializeComponent();

            // Records the height set in InitializeComponent (96) as the expanded height before any
            // collapse can happen.
            nonCollapsedHeight = this.Height;

            // Collapsed starts false, so this swaps the seta_down images set in
            // InitializeComponent for the seta_up set.
            this.RefreshButtonImage();

            // With UserPaint and AllPaintingInWmPaint set, both background and border are painted
            // from the OnPaint path.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }
        #endregion

        #region Propriedades
        /// <summary>
        /// Content serialization makes the designer write out the inner panel's children and
        /// settings instead of treating the panel as a single value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TitledPanelWorkingAreaControl InnerPanel
        {
            get { return panel1; }
        }

        [Browsable(true)]
        [DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            get { return this.borderStyle; }
            set
            {
                if (this.borderStyle != value)
                {
                    this.borderStyle = value;

                    // The border width is part of the base padding, so the padding is recomputed
                    // when the border changes.
                    SetPadding();

                    this.Invalidate();
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(typeof(Padding), "0, 0, 0, 0")]
        public new Padding Padding
        {
            get { return this.internalPadding; }
            set
            {
                if (this.internalPadding != value)
                {
                    this.internalPadding = value;

                    SetPadding();

                    this.Invalidate();
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(true)]
        public bool AllowCollapse
        {
            get { return allowCollapse; }
            set
            {
                // Hides the title button together with the setting, and a panel that may no longer
                // collapse is forced open.
                lblTitle.ShowButton = allowCollapse = value;

                if (!allowCollapse) Collapsed = false;
            }
        }

        [Browsable(true)]
        public string TitleText
        {
            get
            {
                return this.lblTitle.Text;
            }
            set
            {
                this.lblTitle.Text = value;
            }
        }

        [Browsable(true)]
        [DefaultValue(typeof(Color), "System.Drawing.Color.DarkGray")]
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                this.Invalidate();
            }
        }

        [Browsable(true)]
        public int NonCollapsedHeight
        {
            get { return nonCollapsedHeight; }
            set
            {
                nonCollapsedHeight = value;

                // While the panel is collapsed, only the stored value changes; it takes effect on
                // the next expand.
                if (!Collapsed)
                {
                    // MinimumSize is lowered first because a Height below the minimum would be
                    // clamped up to it; for example, a minimum of 50 and a new height of 30 makes
                    // the minimum 30.
                    if (MinimumSize.Height > nonCollapsedHeight) MinimumSize = new Size(MinimumSize.Width, nonCollapsedHeight);
                    Height = nonCollapsedHeight;
                }

                OnCollapsedChanged();
            }
        }

        [Browsable(true)]
        public int CollapsedHeight
        {
            // Title height plus one border pixel above and one below; with the default title of 20
            // and a FixedSingle border this gives 22.
            get { return lblTitle.Height + (BorderStyle == System.Windows.Forms.BorderStyle.None ? 0 : 2); }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        public bool Collapsed
        {
            get
            {
                return isCollapsed;
            }
            set
            {
                if (isCollapsed != value)
                {
                    // The state is stored before resizing because SetBoundsCore and OnResize read
                    // Collapsed. Setting it first lets the collapsed height through and stops
                    // OnResize from saving the collapsed height as the expanded one.
                    isCollapsed = value;

                    // For example, collapsing a 96-pixel panel with a 20-pixel title gives 22, and
                    // expanding returns to the stored NonCollapsedHeight.
                    int height = value ? CollapsedHeight : NonCollapsedHeight;

                    if (MinimumSize.Height > height) MinimumSize = new Size(MinimumSize.Width, height);

                    Height = height;

                    this.RefreshButtonImage();

                    OnCollapsedChanged();

                    this.Invalidate();
                }
            }
        }

        [Browsable(true)]
        public Color TitleStartColor
        {
            get { return lblTitle.ColorInicio; }
            set { lblTitle.ColorInicio = value; }
        }

        [Browsable(true)]
        public Color TitleEndColor
        {
            get { return lblTitle.ColorFim; }
            set { lblTitle.ColorFim = value; }
        }

        [Browsable(true)]
        public Color TitleForeColor
        {
            get { return lblTitle.ForeColor; }
            set { lblTitle.ForeColor = value; }
        }

        [Browsable(true)]
        [DefaultValue(20)]
        public int TitleHeight
        {
            get { return lblTitle.Height; }
            set
            {
                lblTitle.Height = value;

                // While the panel is collapsed, its height follows the new title height at once.
                // While it is expanded, the total height stays the same and the inner panel gains
                // or loses the difference.
                if (Collapsed)
                {
                    if (MinimumSize.Height > CollapsedHeight) MinimumSize = new Size(MinimumSize.Width, CollapsedHeight);
                    Height = CollapsedHeight;
                }
            }
        }

        [Browsable(true)]
        public override string Text
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        [Browsable(true)]
        public System.Drawing.Font TitleFont
        {
            get { return lblTitle.Font; }
            set { lblTitle.Font = value; }
        }
        #endregion

        #region Métodos
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The border is drawn around the whole client area. The line under the title is drawn
            // only when expanded, because when collapsed the bottom border already sits there.
            if (BorderStyle != BorderStyle.None)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, BorderColor, ButtonBorderStyle.Solid);

                if (!Collapsed)
                {
                    using (Pen pen = new Pen(BorderColor))
                    {
                        e.Graphics.DrawLine(pen,
                            0,
                            lblTitle.Bottom,
                            Width - 1,
                            lblTitle.Bottom
                            );
                    }
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // With a border, the title is moved in by one pixel so it sits inside the border line.
            lblTitle.Left = BorderStyle == System.Windows.Forms.BorderStyle.None ? 0 : 1;
            lblTitle.Top = BorderStyle == System.Windows.Forms.BorderStyle.None ? 0 : 1;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (!Collapsed)
            {
                // Only expanded sizes are saved, so the collapsed height never replaces the height
                // to restore.
                nonCollapsedHeight = Height;
            }

            // Keeps the title within the left and right border pixels; for example, a width of 226
            // with a border gives 224, matching the designer size.
            lblTitle.Width = ClientSize.Width - (BorderStyle == System.Windows.Forms.BorderStyle.None ? 0 : 2);

            this.Invalidate();
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Any height requested while collapsed, whether by layout, docking or the designer, is
            // replaced with CollapsedHeight, so the folded control cannot be stretched.
            base.SetBoundsCore(x, y, width, Collapsed ? CollapsedHeight : height, specified);
        }

        /// <summary>
        /// Public virtual raisers let subclasses or callers fire the events; when no handler is
        /// attached, nothing is raised.
        /// </summary>
        public virtual void OnCollapsedChanged()
        {
            if (CollapsedChanged != null) CollapsedChanged(this, new EventArgs());
        }

        public virtual void OnTitleMouseDown(MouseEventArgs e)
        {
            if (TitleMouseDown != null) TitleMouseDown(this, e);
        }

        /// <summary>
        /// Passes the inner panel's controls, along with the controls to keep, to
        /// NorleRen.DisposeControls.
        /// </summary>
        public void ClearContents(params Control[] exceptions)
        {
            NorleRen.DisposeControls(panel1.Controls, exceptions);
        }

        /// <summary>
        /// Returns a new list each time, so sorting it does not reorder panel1.Controls.
        /// </summary>
        public List<Control> InnerControls
        {
            get
            {
                return panel1.Controls.Cast<Control>().ToList();
            }
        }

        /// <summary>
        /// Stacks the inner controls from the top with 2-pixel gaps, in collection order unless
        /// both sortControls and a comparer are given. For example, heights 20, 30 and 10 give tops
        /// 0, 22 and 54. Left positions are not changed.
        /// </summary>
        public void LineUpContent(bool sortControls = false, IComparer<Control> controlComparer = null)
        {
            List<Control> controls = InnerControls;

            if (sortControls && controlComparer != null)
            {
                controls.Sort(controlComparer);
            }

            Point scrollPos = panel1.AutoScrollPosition;
            // AutoScrollPosition reads back as negative offsets but is set with positive ones, so
            // the values are made positive here to be restored later.
            scrollPos = new Point(Math.Abs(scrollPos.X), Math.Abs(scrollPos.Y));

            bool tempIsScrolling = panel1.AutoScroll;
            // Scrolling is turned off and pending window messages, including user input, are
            // processed before repositioning. The saved flag and scroll position are put back
            // afterwards.
            panel1.AutoScroll = false;
            Application.DoEvents();

            SuspendLayout();
            int y = 0;
            foreach (var c in controls)
            {
                c.Top = y;
                y += c.Height + 2;
            }
            panel1.AutoScroll = tempIsScrolling;
            panel1.AutoScrollPosition = scrollPos;
            Invalidate();
            // ResumeLayout(false) followed by an explicit PerformLayout runs a single layout pass
            // after all Top values are set.
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Eventos
        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a left double-click toggles the state, but every mouse-down is still passed on
            // through TitleMouseDown.
            if (e.Button == System.Windows.Forms.MouseButtons.Left &&
                e.Clicks == 2 &&
                AllowCollapse)
            {
                Collapsed = !Collapsed;
            }

            OnTitleMouseDown(e);
        }

        private void lblTitle_ButtonClicked(object sender, EventArgs e)
        {
            // AllowCollapse is not checked here; turning it off sets ShowButton to false on the
            // title bar.
            Collapsed = !isCollapsed;
        }
        #endregion

        #region Métodos privados
        private void RefreshButtonImage()
        {
            // Each of the four button states uses the seta_down image while collapsed and the
            // seta_up image while expanded.
            lblTitle.ButtonPictureClick = isCollapsed ? Resources.seta_down_click : Resources.seta_up_click;
            lblTitle.ButtonPictureDisabled = isCollapsed ? Resources.seta_down_disabled : Resources.seta_up_disabled;
            lblTitle.ButtonPictureHover = isCollapsed ? Resources.seta_down_hover : Resources.seta_up_hover;
            lblTitle.ButtonPictureOut = isCollapsed ? Resources.seta_down_out : Resources.seta_up_out;
        }

        private void SetPadding()
        {
            // For example, Padding (2,0,2,0) with a border gives a base padding of (3,1,3,1).
            int border = borderStyle == BorderStyle.None ? 0 : 1;
            base.Padding = new Padding(internalPadding.Left + border, internalPadding.Top + border, internalPadding.Right + border, internalPadding.Bottom + border);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new GradientBar();
            this.panel1 = new TitledPanelWorkingAreaControl();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BorderColor = System.Drawing.Color.DarkGray;
            this.lblTitle.ButtonPictureClick = Resources.seta_down_click;
            this.lblTitle.ButtonPictureDisabled = Resources.seta_down_disabled;
            this.lblTitle.ButtonPictureHover = Resources.seta_down_hover;
            this.lblTitle.ButtonPictureOut = Resources.seta_down_out;
            this.lblTitle.ButtonSize = new System.Drawing.Size(16, 16);
            this.lblTitle.ColorFim = System.Drawing.Color.White;
            this.lblTitle.ColorInicio = System.Drawing.Color.FromArgb(0, 0, 64);
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(1, 1);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.ShowButton = true;
            this.lblTitle.Size = new System.Drawing.Size(224, 20);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "Title";
            this.lblTitle.ButtonClicked += new System.EventHandler(this.lblTitle_ButtonClicked);
            this.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseDown);
            // 
            // TitledPanel2
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblTitle);
            this.Name = "TitledPanel2";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(226, 96);
            this.ResumeLayout(false);
        }
        #endregion
    }

    /// <summary>
    /// Hides AutoScroll from the property grid and makes the inner panel a nested design surface
    /// named InnerPanel.
    /// </summary>
    internal class TitledPanelDesigner : ControlDesigner
    {
        protected override void PreFilterProperties(System.Collections.IDictionary properties)
        {
            properties.Remove("AutoScroll");
            base.PreFilterProperties(properties);
        }

        public override void Initialize(IComponent comp)
        {
            base.Initialize(comp);

            var c = ((TitledPanel2)comp);
            // The name given here is how the designer refers to the nested panel, and it matches
            // the InnerPanel property.
            EnableDesignMode(c.InnerPanel, "InnerPanel");
        }
    }

    /// <summary>
    /// This panel is the content area, filling the space below the title; its Dock is set in the
    /// constructor.
    /// </summary>
    [Designer(typeof(TitledPanelWorkingAreaDesigner))]
    public class TitledPanelWorkingAreaControl : Panel
    {
        public TitledPanelWorkingAreaControl()
        {
            this.Dock = DockStyle.Fill;
        }
    }

    public class TitledPanelWorkingAreaDesigner : System.Windows.Forms.Design.ScrollableControlDesigner
    {
        protected override void PreFilterProperties(System.Collections.IDictionary properties)
        {
            // Removes properties the outer control manages (dock, position, size, name and tab
            // order) so they cannot be edited on the nested panel.
            properties.Remove("Dock");
            properties.Remove("Location");
            properties.Remove("Name");
            properties.Remove("Size");
            properties.Remove("TabIndex");
            base.PreFilterProperties(properties);
        }
    }
}
