/*
 * Extends the standard tree view so that a check change pushes the new state down to all
 * descendants and sets each ancestor to checked when any node below it is checked. A shared onCode
 * flag marks changes the control makes itself; while it is set, the AfterCheck and AfterSelect
 * events are not raised and the cascade does not start again. ReadOnly blocks checking, label
 * editing and one window message. Nodes whose text is "-" act as separators: their checkbox is
 * hidden through a native tree-view message once the handle exists, and, when DrawSeparatorNodes
 * is on, they cannot be selected or edited and owner drawing shows them as dotted lines.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Nordator.Utilities.UI
{
    public class FlatTreeView : TreeView
    {
        /// <summary>
        /// Cascading is on by default, and SeparatorWidth is used as the x coordinate where
        /// separator lines end, not as a length.
        /// </summary>
        public FlatTreeView()
        {
            AutoCheckChildNodes = true;
            SeparatorWidth = 200;
        }

        /// <summary>
        /// Adds the control to the designer container, which then disposes it along with itself;
        /// the parameterless constructor runs first to set the defaults.
        /// </summary>
        public FlatTreeView(IContainer container)
            : this()
        {
            container.Add(this);
        }

        /// <summary>
        /// Set by any check change that arrives while onCode is false; nothing in this class clears
        /// it.
        /// </summary>
        protected bool dirty;
        /// <summary>
        /// True while this class changes check or selection state itself; OnAfterCheck,
        /// OnAfterSelect and CheckNode skip their work while it is set.
        /// </summary>
        protected bool onCode;
        protected bool bReadOnly;
        /// <summary>
        /// Holds the last value requested through LabelEdit, so turning ReadOnly off restores
        /// native label editing when it was asked for.
        /// </summary>
        protected bool myLabelEdit;

        /// <summary>
        /// Hides the base property: the requested value is kept even while ReadOnly forces native
        /// label editing off.
        /// </summary>
        public bool LabelEdit
        {
            get => myLabelEdit;
            set
            {
                myLabelEdit = value;
                base.LabelEdit = (this.myLabelEdit && (!this.ReadOnly));
                return;
            }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return this.bReadOnly;
            }
            set
            {
                this.bReadOnly = value;
                base.LabelEdit = this.LabelEdit && (!bReadOnly);
                return;
            }
        }

        [DefaultValue(true)]
        public bool AutoCheckChildNodes { get; set; }

        [DefaultValue(false)]
        public bool DrawSeparatorNodes { get; set; }

        [DefaultValue(false)]
        public bool HighlightSelectedNode { get; set; }

        [DefaultValue(200)]
        public int SeparatorWidth { get; set; }

        /// <summary>
        /// For changes not made by this class, it marks the tree dirty, cascades through CheckNode
        /// and raises AfterCheck; changes made here raise no event at all.
        /// </summary>
        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            if (!this.onCode)
            {
                dirty = true;
                if (this.AutoCheckChildNodes)
                {
                    this.CheckNode(e.Node);
                }
                base.OnAfterCheck(e);
            }
            return;
        }

        /// <summary>
        /// Selection changes made while onCode is set raise no AfterSelect event.
        /// </summary>
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            if (!this.onCode)
            {
                base.OnAfterSelect(e);
            }
            return;
        }

        /// <summary>
        /// Cancelling here stops check changes while read-only; the base call still raises
        /// BeforeCheck with Cancel already set, so handlers see it.
        /// </summary>
        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            if (this.ReadOnly)
            {
                e.Cancel = true;
            }
            base.OnBeforeCheck(e);
            return;
        }

        /// <summary>
        /// Goes through ChangeAll, so no AfterCheck event is raised and dirty is left as it was.
        /// </summary>
        public void UncheckAll()
        {
            this.ChangeAll(this.Nodes, false);
            return;
        }

        public void CheckAll()
        {
            this.ChangeAll(this.Nodes, true);
            return;
        }

        /// <summary>
        /// Walks the collection depth-first, setting each node before its subtree, and does nothing
        /// when the tree shows no checkboxes; onCode is set first so OnAfterCheck treats the
        /// changes as its own.
        /// </summary>
        private void ChangeAll(TreeNodeCollection nodes, bool bValor)
        {
            if (base.CheckBoxes)
            {
                bool wasOnCode = this.onCode;
                this.onCode = true;
                foreach (TreeNode node in nodes)
                {
                    node.Checked = bValor;
                    if (node.Nodes.Count > 0)
                    {
                        this.ChangeAll(node.Nodes, bValor);
                    }
                }
                this.onCode = wasOnCode;
            }
            return;
        }

        /// <summary>
        /// With the default argument, this tells whether any node is checked; passing false asks
        /// instead whether any node is unchecked. It is always false when checkboxes are off.
        /// </summary>
        public bool AnyNodeChecked(bool checkState = true)
        {
            return AnyChildrenChecked(Nodes, checkState);
        }

        /// <summary>
        /// Returns true at the first node, at any depth, whose Checked equals checkState; example:
        /// a parent whose only checked node is a grandchild still yields true for checkState true.
        /// </summary>
        protected bool AnyChildrenChecked(TreeNodeCollection nodes, bool checkState = true)
        {
            if (base.CheckBoxes)
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.Checked == checkState || (node.Nodes.Count > 0 && AnyChildrenChecked(node.Nodes, checkState)))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Example: parent P has children A (checked) and B (unchecked); unchecking A unchecks A's
        /// descendants, then P becomes unchecked, and P's own parent is recomputed from its whole
        /// subtree.
        /// </summary>
        protected void CheckNode(TreeNode node)
        {
            if ((!onCode) && base.CheckBoxes)
            {
                try
                {
                    // Descendants are updated first, so the upward pass below reads their new
                    // states.
                    this.ChangeAll(node.Nodes, node.Checked);
                    if (node.Parent != null)
                    {
                        onCode = true;
                        for (TreeNode parentNode = node.Parent; parentNode != null; parentNode = parentNode.Parent)
                        {
                            parentNode.Checked = AnyChildrenChecked(parentNode.Nodes, true);
                        }
                    }
                }
                finally
                {
                    // Cleared even when a check change throws, so later check changes still
                    // cascade.
                    onCode = false;
                }
            }
            return;
        }

        /// <summary>
        /// Retorna um <see cref="List{T}"/> com todos os <see cref="TreeNode"/> checados.
        /// </summary>
        /// <returns>Retorna um <see cref="List{T}"/> com todos os <see cref="TreeNode"/> checados. Retorna um <see cref="List{T}"/> vazio caso <see cref="CheckBoxes"/> seja <c>false</c>.</returns>
        public List<TreeNode> CheckedNodes()
        {
            // Results come in pre-order: a checked node comes before its checked descendants.
            if (base.CheckBoxes)
            {
                this.onCode = true;
                List<TreeNode> retorno = new List<TreeNode>();
                foreach (TreeNode os in this.Nodes)
                {
                    if (os.Checked)
                    {
                        retorno.Add(os);
                    }
                    if (os.Nodes.Count > 0)
                    {
                        retorno.AddRange(CheckedNodes(os.Nodes));
                    }
                }
                this.onCode = false;
                return retorno;
            }
            else
            {
                return new List<TreeNode>();
            }
        }

        /// <summary>
        /// Same pre-order walk as the public overload, applied to one subtree.
        /// </summary>
        private List<TreeNode> CheckedNodes(TreeNodeCollection nodes)
        {
            List<TreeNode> retorno = new List<TreeNode>();
            foreach (TreeNode os in nodes)
            {
                if (os.Checked)
                {
                    retorno.Add(os);
                }
                if (os.Nodes.Count > 0)
                {
                    retorno.AddRange(CheckedNodes(os.Nodes));
                }
            }
            return retorno;
        }

        /// <summary>
        /// Hides the base CollapseAll; after collapsing it scrolls the first root node into view,
        /// and on an empty tree it only collapses.
        /// </summary>
        public void CollapseAll()
        {
            base.CollapseAll();
            if (this.Nodes.Count > 0)
            {
                this.Nodes[0].EnsureVisible();
            }
            return;
        }

        /// <summary>
        /// While read-only, message 515 gets a zero result and never reaches the base handler; all
        /// other messages pass through.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if ((ReadOnly) && (m.Msg == 515))
            {
                m.Result = IntPtr.Zero;
            }
            else
            {
                base.WndProc(ref m);
            }
            return;
        }

        /// <summary>
        /// Removes the node's checkbox by clearing its state image through TVM_SETITEM, with only
        /// the state-image bits in the mask so its other state is untouched. It throws for a node
        /// not yet in a tree and does nothing when checkboxes are off.
        /// </summary>
        public void HideCheckBox(TreeNode node)
        {
            if (base.CheckBoxes)
            {
                if (node.TreeView == null)
                {
                    throw new ArgumentException("the node must be added to the treeview before hidding the checkbox!");
                }
                TVITEM tvi = new TVITEM();

                tvi.hItem = node.Handle;
                tvi.mask = TVIF_STATE;
                tvi.stateMask = TVIS_STATEIMAGEMASK;
                // A state of 0 within TVIS_STATEIMAGEMASK selects no state image.
                tvi.state = 0;
                NativeMethods.SendMessage(this.Handle, TVM_SETITEM, IntPtr.Zero, ref tvi);
            }
            return;
        }


        /// <summary>
        /// Called only when DrawMode is an owner-draw mode; after the base call it draws the whole
        /// node itself: separators, the selected node, and other nodes on their own back color.
        /// </summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            base.OnDrawNode(e);

            // The node's own font wins over the control font when set.
            Font fonte = e.Node.NodeFont ?? this.Font;

            if ((this.DrawSeparatorNodes) && e.Node.Text == "-")
            {
                // Example: with checkboxes shown, bounds at x 60, top 36 and height 18 give a
                // dotted line from x 43 to SeparatorWidth at y 45.
                int left = e.Bounds.Left - (this.CheckBoxes ? 17 : 0);
                int y = e.Bounds.Top + e.Bounds.Height / 2;

                using (Pen p = new Pen(SystemBrushes.GrayText))
                {
                    p.DashStyle = DashStyle.Dot;
                    e.Graphics.DrawLine(p, left, y, this.SeparatorWidth, y);
                }
            }
            else if (e.Node == this.SelectedNode)
            {
                // Without focus, the selected node still gets system highlight colors when
                // HighlightSelectedNode is on, and light gray otherwise.
                if ((base.Focused) || HighlightSelectedNode)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                    TextRenderer.DrawText(e.Graphics, e.Node.Text, fonte, e.Bounds, SystemColors.HighlightText, TextFormatFlags.Default);
                }
                else
                {
                    e.Graphics.FillRectangle(SystemBrushes.ControlLight, e.Bounds);
                    TextRenderer.DrawText(e.Graphics, e.Node.Text, fonte, e.Bounds, SystemColors.ControlText, TextFormatFlags.Default);
                }
            }
            else
            {
                using (SolidBrush bgBrush = new SolidBrush(e.Node.BackColor))
                {
                    e.Graphics.FillRectangle(bgBrush, e.Bounds);
                }

                // The hot state comes from hot tracking; such nodes are drawn underlined in a
                // fixed blue.
                if ((e.State & TreeNodeStates.Hot) == TreeNodeStates.Hot)
                {
                    using (Font f = new Font(fonte.FontFamily, fonte.Size, FontStyle.Underline))
                    {
                        TextRenderer.DrawText(e.Graphics, e.Node.Text, f, e.Bounds, Color.DodgerBlue, TextFormatFlags.Default);
                    }
                }
                else
                {
                    // An unset node color falls back to the control's ForeColor.
                    Color texto = e.Node.ForeColor == Color.Empty ? this.ForeColor : e.Node.ForeColor;
                    TextRenderer.DrawText(e.Graphics, e.Node.Text, fonte, e.Bounds, texto, TextFormatFlags.Default);
                }
            }
        }

        /// <summary>
        /// Separators cannot become selected when DrawSeparatorNodes is on; other nodes keep the
        /// base behavior.
        /// </summary>
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            e.Cancel = (this.DrawSeparatorNodes) && e.Node.Text == "-";
            base.OnBeforeSelect(e);
        }

        /// <summary>
        /// Editing is refused while read-only, and for separator nodes when separators are drawn.
        /// </summary>
        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            e.CancelEdit = this.ReadOnly || (this.DrawSeparatorNodes && e.Node.Text == "-");
            base.OnBeforeLabelEdit(e);
        }

        /// <summary>
        /// Key presses are swallowed while a separator is the selected node.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.SuppressKeyPress = (this.DrawSeparatorNodes && this.SelectedNode != null && this.SelectedNode.Text == "-");
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Checkboxes can only be hidden once the native handle exists, so separators present at
        /// that point are handled here; nodes added later need HideCheckBox called for them.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            HideCheckBoxNodes(this.Nodes);
        }

        /// <summary>
        /// Hides the checkbox of every node whose text is "-" at any depth, whether or not
        /// DrawSeparatorNodes is on.
        /// </summary>
        private void HideCheckBoxNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode o in nodes)
            {
                if (o.Text == "-")
                {
                    HideCheckBox(o);
                }

                if (o.Nodes.Count > 0)
                {
                    HideCheckBoxNodes(o.Nodes);
                }
            }
        }

        #region Interop

        /// <summary>
        /// Sequential layout matching the native TVITEM so it can be passed by reference to
        /// SendMessage; only mask, hItem, state and stateMask are filled in here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 8)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }


        private static class NativeMethods
        {
            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            internal static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref TVITEM lParam);
        }

        private const int TV_FIRST = 0x1100;
        private const int TVM_SETITEM = TV_FIRST + 63;
        private const int TVIF_STATE = 0x0008;
        private const int TVIS_STATEIMAGEMASK = 0xF000;

        #endregion

    }
}
