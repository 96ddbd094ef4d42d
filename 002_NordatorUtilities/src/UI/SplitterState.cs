/*
 * States of a splitter, including the two in-between states while it moves.
 */
using System.Windows.Forms;

namespace Nordator.Utilities.UI
{
    public enum SplitterState
    {
        Collapsed,
        Expanding,
        Expanded,
        Collapsing
    }
}
