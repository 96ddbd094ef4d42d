/*
 * Extension helpers that list every node of a tree and climb from a node to its top-level
 * ancestor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
    public static class TreeViewExtensions
    {
        public static IEnumerable<TreeNode> FlattenTree(this TreeView tv)
        {
            return FlattenTree(tv.Nodes);
        }

        /// <summary>
        /// Lazy: each level's nodes come first, then each node's subtree in turn; example: roots A
        /// and B, A1 under A, A2 under A1, B1 under B yields A, B, A1, A2, B1.
        /// </summary>
        public static IEnumerable<TreeNode> FlattenTree(this TreeNodeCollection coll)
        {
            return coll.Cast<TreeNode>()
                    .Concat(coll.Cast<TreeNode>()
                                .SelectMany(x => FlattenTree(x.Nodes)));
        }

        /// <summary>
        /// Recupera o node root na arvore
        /// </summary>
        public static TreeNode GetRootNode(this TreeNode node)
        {
            if (node.Parent == null)
                return node;
            return GetRootNode(node.Parent);
        }
    }
}
