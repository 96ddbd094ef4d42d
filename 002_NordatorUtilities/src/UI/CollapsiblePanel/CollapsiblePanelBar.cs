/*
 * Stacks collapsible panels vertically inside a scrolling panel and keeps them laid out. Panels
 * join the internal collection when they are added as child controls, and the bar subscribes to
 * each panel's state-change event. Adding or removing a panel, a state change, and a Border or
 * Spacing change all end in UpdatePositions, which recomputes Top, Left and Width. The highest
 * collection index is placed at the top of the bar and index 0 at the bottom.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Nordator.Utilities.UI.CollapsiblePanel
{
    public class CollapsiblePanelBar : Panel, ISupportInitialize
    {
        private bool initialising = false;
        private CollapsiblePanelCollection panels = new CollapsiblePanelCollection();
        private int border = 8;
        private int spacing = 8;


        public CollapsiblePanelBar()
        {
            this.InitializeComponent();
            this.BackColor = Color.CornflowerBlue;
        }

        [Browsable(false)]
        public CollapsiblePanelCollection CollapsiblePanelCollection
        {
            get { return this.panels; }
        }

        public int Border
        {
            get { return this.border; }
            set
            {
                this.border = value;
                this.UpdatePositions(this.panels.Count - 1);
            }
        }

        public int Spacing
        {
            get { return this.spacing; }
            set
            {
                this.spacing = value;
                this.UpdatePositions(this.panels.Count - 1);
            }
        }

        public void BeginInit()
        {
            this.initialising = true;
        }

        public void EndInit()
        {
            this.initialising = false;
        }

        /// <summary>
        /// Walks downward from index to 0, placing each panel border pixels below the panel at the
        /// next higher index, so only the panels from index down to 0 move. With the bar 200 wide,
        /// spacing 8 and no vertical scroll bar, each panel gets Left 8 and Width 184. A negative
        /// index, as with an empty collection, skips the loop.
        /// </summary>
        private void UpdatePositions(int index)
        {
            // Neaten up all the panels, starting from the indexth one.
            for (int i = index; i >= 0; i--)
            {
                if (i == this.panels.Count - 1)
                    this.panels.Item(i).Top = this.border;
                else
                    this.panels.Item(i).Top = this.panels.Item(i + 1).Bottom + this.border;

                this.panels.Item(i).Left = this.spacing;
                this.panels.Item(i).Width = this.Width - 2 * this.spacing;

                if (this.VScroll)
                    this.panels.Item(i).Width -= SystemInformation.VerticalScrollBarWidth;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            if (e.Control is CollapsiblePanel)
            {
                e.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                // During designer initialisation panels are appended, which puts each one above
                // the previous; at other times a new panel is inserted at index 0 and so lands at
                // the bottom of the stack.
                if (this.initialising)
                {
                    this.panels.Add((CollapsiblePanel)e.Control);
                    this.panels.Item(this.panels.Count - 1).PanelStateChanged += new PanelStateChangedEventHandler(panel_StateChanged);
                }
                else
                {
                    this.panels.Insert(0, (CollapsiblePanel)e.Control);
                    this.panels.Item(0).PanelStateChanged += new PanelStateChangedEventHandler(panel_StateChanged);
                }

                this.UpdatePositions(this.panels.Count - 1);
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            
            if (e.Control is CollapsiblePanel)
            {
                int index = this.panels.IndexOf((CollapsiblePanel)e.Control);
                if (-1 != index)
                {
                    this.panels.Remove(index);
                    this.UpdatePositions(this.panels.Count - 1);
                }
            }
        }

        private void panel_StateChanged(object sender, PanelEventArgs e)
        {
            int index = this.panels.IndexOf(e.CollapsiblePanel);
            // Only lower indices are repositioned, since the changed panel keeps its Top and only
            // the panels beneath it must follow its new height; for index 0 nothing moves.
            if (-1 != index)
                this.UpdatePositions(index - 1);
        }

        private void InitializeComponent()
        {
        }
    }
}
