/*
 * Checks FlatTreeView's cascading checks, its refusal to select separator nodes and its read-only
 * mode, then the FlattenTree and GetRootNode extensions on a plain TreeView. NewTree builds the
 * same tree for each test: P with children C1 (which has G1) and C2, a "-" separator, and Q, all
 * expanded.
 */
using System.Linq;
using System.Windows.Forms;
using Nordator.Utilities.UI;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class TreeViewControlTests
    {
        private static FlatTreeView NewTree(Form f)
        {
            var tree = new FlatTreeView { CheckBoxes = true, DrawSeparatorNodes = true, Height = 200 };
            TreeNode p = tree.Nodes.Add("P");
            p.Nodes.Add("C1").Nodes.Add("G1");
            p.Nodes.Add("C2");
            tree.Nodes.Add("-");
            tree.Nodes.Add("Q");
            tree.ExpandAll();
            f.Controls.Add(tree);
            f.Show();
            return tree;
        }

        [Fact]
        public void U68_CascadingChecksSeparatorsAndReadOnly()
        {
            using (var f = new Form())
            {
                FlatTreeView tree = NewTree(f);
                TreeNode p = tree.Nodes[0], c1 = p.Nodes[0], g1 = c1.Nodes[0], c2 = p.Nodes[1], sep = tree.Nodes[1], q = tree.Nodes[2];
                int afterCheck = 0;
                tree.AfterCheck += (s, e) => afterCheck++;

                // Checking G1 checks its ancestors C1 and P but not the sibling C2. AfterCheck
                // fires only once, for the node set by code, and not for the cascaded changes.
                g1.Checked = true;
                Assert.True(c1.Checked && p.Checked);
                Assert.False(c2.Checked);
                Assert.Equal(1, afterCheck);
                p.Checked = false;
                Assert.False(c1.Checked || g1.Checked);
                p.Checked = true;
                Assert.True(c1.Checked && g1.Checked && c2.Checked);
                // Checked nodes are listed parent before children, in tree order.
                Assert.Equal(new[] { "P", "C1", "G1", "C2" }, tree.CheckedNodes().Select(n => n.Text));

                tree.SelectedNode = q;
                // The separator cannot become the selection, so Q stays selected.
                tree.SelectedNode = sep;
                Assert.Same(q, tree.SelectedNode);

                tree.LabelEdit = true;
                tree.ReadOnly = true;
                // Going through TreeView reads the base LabelEdit, which ReadOnly turns off and
                // clearing it restores.
                Assert.False(((TreeView)tree).LabelEdit);
                // While read-only, changes to the check state are undone.
                q.Checked = true;
                Assert.False(q.Checked);
                tree.ReadOnly = false;
                Assert.True(((TreeView)tree).LabelEdit);
                q.Checked = true;
                Assert.True(q.Checked);
                f.Close();
            }
        }

        [Fact]
        public void U68_CheckAllAndCascadeRaiseNoUserCheckForLaterNodes()
        {
            using (var f = new Form())
            {
                FlatTreeView tree = NewTree(f);
                int afterCheck = 0;
                tree.AfterCheck += (s, e) => afterCheck++;

                // CheckAll raises no AfterCheck at all.
                tree.CheckAll();
                Assert.Equal(0, afterCheck);
                Assert.False(tree.AnyNodeChecked(false));

                tree.UncheckAll();
                // Checking P raises exactly one AfterCheck, though its descendants are checked
                // too.
                tree.Nodes[0].Checked = true;
                Assert.Equal(1, afterCheck);
                f.Close();
            }
        }

        [Fact]
        public void U80_FlattenTreeAndGetRootNode()
        {
            using (var tv = new TreeView())
            {
                TreeNode a = tv.Nodes.Add("A");
                TreeNode a2 = a.Nodes.Add("A1").Nodes.Add("A2");
                tv.Nodes.Add("B").Nodes.Add("B1");

                // Root nodes come first, then each root's descendants in order: A's subtree (A1,
                // A2) and then B's (B1).
                Assert.Equal(new[] { "A", "B", "A1", "A2", "B1" }, tv.FlattenTree().Select(n => n.Text));
                Assert.Same(a, a2.GetRootNode());
                // A root node is its own root.
                Assert.Same(a, a.GetRootNode());
            }
        }
    }
}
