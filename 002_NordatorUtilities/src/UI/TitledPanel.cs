/*
 * Builds a panel whose top strip is a gradient title bar that can collapse the panel down to that
 * strip and can stack its child controls vertically. The title bar sits at the top, with a
 * one-pixel offset when a border is drawn. A transparent panel docked to the top, kept at the back
 * of the z-order, reserves the title's space so other docked children lay out below it. Collapsing
 * swaps Height between CollapsedHeight and a remembered expanded height, and SetBoundsCore pins
 * the height while collapsed. A double left-click on the title or its button toggles the state,
 * and CollapsedChanged fires afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Nordator.Utilities.Properties;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Linq;

namespace Nordator.Utilities.UI
{
    [Designer(typeof(ParentControlDesigner))]
    public class TitledPanel : UserControl
    {
        /// <summary>
        /// Mirrored into the title's ShowButton; when false the panel is forced to stay expanded.
        /// </summary>
        private bool internalAllowCollapse = true;
        /// <summary>
        /// Height restored on expand; kept current by OnResize whenever the panel is not collapsed.
        /// </summary>
        private int internalNonCollapsedHeight;
        private bool internalCollapsed;
        /// <summary>
        /// User-facing padding; the padding actually applied to the base control is this plus the
        /// border width, see SetPadding.
        /// </summary>
        private Padding internalPadding = new Padding(0);
        private BorderStyle internalBorderStyle = BorderStyle.FixedSingle;
        private Color internalBorderColor = Color.DarkGray;
        #region propriedades

        [Browsable(true),
        DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            get { return this.internalBorderStyle; }
            set
            {
                if (this.internalBorderStyle != value)
                {
                    this.internalBorderStyle = value;
                    this.SetPadding();
                    this.Invalidate();
                }
            }
        }

        [Browsable(true),
        DefaultValue(typeof(Padding), "0, 0, 0, 0")]
        public new Padding Padding // já existe propriedade substituída, mas não virtual. Usa "new" para substituir a outra.
        {
            get { return this.internalPadding; }
            set
            {
                if (this.internalPadding != value)
                {
                    this.internalPadding = value;
                    this.SetPadding();
                    this.Invalidate();
                }
            }
        }

        [Browsable(true), DefaultValue(true)]
        public bool AllowCollapse
        {
            get { return this.internalAllowCollapse; }
            set
            {
                // Hiding the title button and expanding together means a panel that cannot
                // collapse is never left collapsed.
                this.lblTitle.ShowButton = this.internalAllowCollapse = value;
                if (!this.internalAllowCollapse) this.Collapsed = false;
            }
        }

        [Browsable(true)]
        public string TitleText
        {
            get { return this.lblTitle.Text; }
            set { this.lblTitle.Text = value; }
        }

        [Browsable(true), DefaultValue(typeof(Color), "System.Drawing.Color.DarkGray")]
        public Color BorderColor
        {
            get { return this.internalBorderColor; }
            set
            {
                this.internalBorderColor = value;
                this.Invalidate();
            }
        }

        [Browsable(true)]
        public int NonCollapsedHeight
        {
            get { return this.internalNonCollapsedHeight; }
            set
            {
                // Raises CollapsedChanged on every set, collapsed or not; while collapsed the new
                // value only takes effect on the next expand.
                this.internalNonCollapsedHeight = value;
                if (!Collapsed)
                {
                    // MinimumSize is lowered first so the Height assignment below is not clamped
                    // back up.
                    if (this.MinimumSize.Height > this.internalNonCollapsedHeight) this.MinimumSize = new Size(this.MinimumSize.Width, this.internalNonCollapsedHeight);
                    this.Height = this.internalNonCollapsedHeight;
                }
                this.OnCollapsedChanged();
            }
        }

        [Browsable(true)]
        public int CollapsedHeight
        {
            // Title height plus one pixel of border above and below, e.g. a 20-pixel title with a
            // border gives 22.
            get { return this.lblTitle.Height + (this.BorderStyle != BorderStyle.None ? 2 : 0); }
        }

        [Browsable(true), DefaultValue(false)]
        public bool Collapsed
        {
            get { return this.internalCollapsed; }
            set
            {
                if (this.internalCollapsed != value)
                {
                    this.internalCollapsed = value;
                    // internalCollapsed is already updated here, so SetBoundsCore lets the
                    // expanded height through when expanding and forces CollapsedHeight when
                    // collapsing.
                    int newHeight = value ? this.CollapsedHeight : this.NonCollapsedHeight;
                    if (this.MinimumSize.Height > newHeight) this.MinimumSize = new Size(this.MinimumSize.Width, newHeight);
                    this.Height = newHeight;
                    // Swaps the button pictures before listeners run, so handlers of
                    // CollapsedChanged see the new arrow images.
                    this.RefreshButtonImage();
                    this.OnCollapsedChanged();
                    this.Invalidate();
                }
            }
        }

        [Browsable(true)]
        public Color TitleStartColor
        {
            get { return this.lblTitle.ColorInicio; }
            set { this.lblTitle.ColorInicio = value; }
        }

        [Browsable(true)]
        public Color TitleEndColor
        {
            get { return this.lblTitle.ColorFim; }
            set { this.lblTitle.ColorFim = value; }
        }

        [Browsable(true)]
        public Color TitleForeColor
        {
            get { return this.lblTitle.ForeColor; }
            set { this.lblTitle.ForeColor = value; }
        }

        [Browsable(true), DefaultValue(20)]
        public int TitleHeight
        {
            get { return this.lblTitle.Height; }
            set
            {
                // The spacer is one pixel taller than the title when bordered, so docked content
                // starts below both the title and the separator line drawn in OnPaint.
                this.lblTitle.Height = this.pnlDummy.Height = value;
                if (this.BorderStyle != BorderStyle.None) this.pnlDummy.Height++;
                if (this.Collapsed)
                {
                    if (this.MinimumSize.Height > this.CollapsedHeight) this.MinimumSize = new Size(this.MinimumSize.Width, this.CollapsedHeight);
                    this.Height = this.CollapsedHeight;
                }
            }
        }

        [Browsable(true)]
        public override string Text
        {
            get { return this.lblTitle.Text; }
            set { this.lblTitle.Text = value; }
        }

        [Browsable(true)]
        public Font TitleFont
        {
            get { return this.lblTitle.Font; }
            set { this.lblTitle.Font = value; }
        }

        #endregion
        #region eventos

        public event EventHandler CollapsedChanged;
        public event MouseEventHandler TitleMouseDown;
        #endregion
        public TitledPanel()
        {
            // UserPaint with AllPaintingInWmPaint lets OnPaint draw the border and separator
            // itself, with no separate background erase.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            this.InitializeComponent();
            // Starts from the size set in InitializeComponent (96), so the first expand restores
            // the designed height.
            this.internalNonCollapsedHeight = this.Height;
            this.RefreshButtonImage();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Docking is processed from the back of the z-order, and a newly added control lands
            // at the back, so the spacer is sent back again to keep the top slot for the title.
            if (e.Control != lblTitle && e.Control != pnlDummy)
            {
                this.pnlDummy.SendToBack();
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.BorderStyle != BorderStyle.None)
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, this.BorderColor, ButtonBorderStyle.Solid);
                // The separator sits on the title's bottom edge; e.g. a title at Top 1 with height
                // 20 gets a line at y = 21. It is skipped when collapsed because the outer border
                // already closes the strip.
                if (!this.Collapsed) 
                    using (Pen pen = new Pen(this.BorderColor))
                        e.Graphics.DrawLine(pen, 0, this.lblTitle.Bottom, this.Width - 1, this.lblTitle.Bottom);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // The title is not docked, so it is placed by hand inside the one-pixel border on
            // every layout pass.
            this.lblTitle.Left = this.BorderStyle != BorderStyle.None ? 1 : 0;
            this.lblTitle.Top = this.BorderStyle != BorderStyle.None ? 1 : 0;
            this.pnlDummy.SendToBack();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A user or layout resize while expanded becomes the new restore height; resizes while
            // collapsed are ignored here.
            if (!this.Collapsed) this.internalNonCollapsedHeight = this.Height;
            this.lblTitle.Width = this.ClientSize.Width - (this.BorderStyle != BorderStyle.None ? 2 : 0);
            this.Invalidate();
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // While collapsed every bounds change, including those from anchoring, docking or the
            // designer, keeps only CollapsedHeight; width and position still apply.
            base.SetBoundsCore(x, y, width, this.Collapsed ? this.CollapsedHeight : height, specified);
        }

        public virtual void OnCollapsedChanged()
        {
            if (this.CollapsedChanged != null) this.CollapsedChanged(this, new EventArgs());
        }

        public virtual void OnTitleMouseDown(MouseEventArgs e)
        {
            if (TitleMouseDown != null) this.TitleMouseDown(this, e);
        }

        public void ClearContents(params Control[] exceptions)
        {
            // A call with no arguments passes an empty array, not null; both paths end with the
            // title and spacer protected, e.g. ClearContents(a) yields [a, lblTitle, pnlDummy].
            Control[] exceptionArray = exceptions == null ? new Control[] { this.lblTitle, this.pnlDummy } : (Control[])exceptions.Clone();
            if (exceptions != null)
            {
                Array.Resize<Control>(ref exceptionArray, exceptionArray.Length + 2);
                exceptionArray[exceptionArray.Length - 2] = lblTitle;
                exceptionArray[exceptionArray.Length - 1] = pnlDummy;
            }
            NorleRen.DisposeControls(this.Controls, exceptionArray);
        }

        public List<Control> InnerControls
        {
            // Builds a new list on each call, in Controls collection order, leaving out the title
            // and spacer.
            get { return this.Controls.OfType<Control>().Where<Control>(c => (c != this.lblTitle) && (c != this.pnlDummy)).ToList<Control>(); }
        }

        /// <summary>
        /// Places inner controls one under another from Top 0 with a 2-pixel gap, e.g. heights 30
        /// and 40 give tops 0 and 32. Sorting happens only when both the flag and a comparer are
        /// given.
        /// </summary>
        public void LineUpContent(bool sortControls = false, IComparer<Control> controlComparer = null)
        {
            List<Control> controls = this.InnerControls;
            if (sortControls && controlComparer != null)
                controls.Sort(controlComparer);

            bool autoScroll = this.AutoScroll;
            Point aux = this.AutoScrollPosition;
            // AutoScrollPosition is read as negative offsets but must be assigned as positive
            // ones, hence the Math.Abs before it is restored.
            Point scroll = new Point((Math.Abs(aux.X)), Math.Abs(aux.Y));
            // Scrolling is switched off while positions are set and restored afterwards with the
            // saved offset, so the tops are computed without a scroll offset applied.
            this.AutoScroll = false;
            Application.DoEvents();

            this.SuspendLayout();
            int top = 0;
            foreach (Control control in controls)
            {
                control.Top = top;
                top += control.Height + 2;
            }
            this.AutoScroll = autoScroll;
            this.AutoScrollPosition = scroll;
            this.Invalidate();
            // Layout is resumed without an immediate pass, and then one explicit PerformLayout
            // runs after the scroll state is back.
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            // Toggles only on the second click of a left double-click and only when collapsing is
            // allowed; every mouse-down is still forwarded to TitleMouseDown.
            if ((e.Button == MouseButtons.Left) && (e.Clicks == 2) && this.AllowCollapse)
                this.Collapsed = !this.Collapsed;
            this.OnTitleMouseDown(e);
        }

        private void lblTitle_ButtonClicked(object sender, EventArgs e)
        {
            this.Collapsed = !this.internalCollapsed;
        }

        private void RefreshButtonImage()
        {
            // Collapsed shows the seta_down set of pictures, expanded the seta_up set, for all
            // four button states.
            this.lblTitle.ButtonPictureClick = this.internalCollapsed ? Resources.seta_down_click : Resources.seta_up_click;
            this.lblTitle.ButtonPictureDisabled = this.internalCollapsed ? Resources.seta_down_disabled : Resources.seta_up_disabled ;
            this.lblTitle.ButtonPictureHover = this.internalCollapsed ? Resources.seta_down_hover : Resources.seta_up_hover;
            this.lblTitle.ButtonPictureOut = this.internalCollapsed ? Resources.seta_down_out : Resources.seta_up_out;
        }

        private void SetPadding()
        {
            int borderWidth = 0;
            if (this.internalBorderStyle != BorderStyle.None) borderWidth = 1;
            // E.g. Padding 4 with a border gives base padding 5 on each side, so docked children
            // stay inside the one-pixel border.
            base.Padding = new Padding(this.internalPadding.Left + borderWidth, this.internalPadding.Top + borderWidth, this.internalPadding.Right + borderWidth, this.internalPadding.Bottom + borderWidth);
        }

        #region designer
        /// <summary>
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private GradientBar lblTitle;
        private System.Windows.Forms.Panel pnlDummy;

        private void InitializeComponent()
        {
            this.pnlDummy = new System.Windows.Forms.Panel();
            this.lblTitle = new Nordator.Utilities.UI.GradientBar();
            this.SuspendLayout();
            // 
            // pnlDummy
            // 
            this.pnlDummy.BackColor = System.Drawing.Color.Transparent;
            this.pnlDummy.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDummy.Location = new System.Drawing.Point(1, 1);
            this.pnlDummy.Name = "pnlDummy";
            this.pnlDummy.Size = new System.Drawing.Size(224, 21);
            this.pnlDummy.TabIndex = 5;
            // 
            // lblTitle
            // 
            this.lblTitle.BorderColor = System.Drawing.Color.DarkGray;
            this.lblTitle.ButtonMargin = new System.Windows.Forms.Padding(0, 2, 2, 0);
            this.lblTitle.ButtonPictureClick = global::Nordator.Utilities.Properties.Resources.seta_down_click;
            this.lblTitle.ButtonPictureDisabled = global::Nordator.Utilities.Properties.Resources.seta_down_disabled;
            this.lblTitle.ButtonPictureHover = global::Nordator.Utilities.Properties.Resources.seta_down_hover;
            this.lblTitle.ButtonPictureOut = global::Nordator.Utilities.Properties.Resources.seta_down_out;
            this.lblTitle.ButtonSize = new System.Drawing.Size(16, 16);
            this.lblTitle.ColorFim = System.Drawing.Color.White;
            this.lblTitle.ColorInicio = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.lblTitle.Location = new System.Drawing.Point(1, 1);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.ShowButton = true;
            this.lblTitle.Size = new System.Drawing.Size(224, 20);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "Title";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTitle.ButtonClicked += new System.EventHandler(this.lblTitle_ButtonClicked);
            this.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseDown);
            // 
            // TitledPanel
            // 
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlDummy);
            this.Name = "TitledPanel";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(226, 96);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
