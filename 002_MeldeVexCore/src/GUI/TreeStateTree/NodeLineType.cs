/*
 * Internal classification of a tree node's line kind.
 */
using System.Windows.Forms;

namespace MeldeVex.Core.GUI.TreeStateTree
{
    internal enum NodeLineType
    {
        None,
        Straight,
        WithChildren
    }
}
