/*
 * Scrolls a tree view while something is dragged over it. The drop point is converted from screen
 * to client coordinates, and within 20 pixels of the bottom or top edge a window message goes to
 * the control, with wParam 1 near the bottom and 0 near the top.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace MeldeVex.Core.Forms
{
    public static class TreeViewExtention
    {
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);

        public static void DragScroll(this TreeView treeView, object sender, DragEventArgs e)
        {
            Point pt = treeView.PointToClient(new Point(e.X, e.Y));

            if ((pt.Y + 20) > treeView.Height)
            {
                SendMessage(treeView.Handle, 277, 1, 0);
            }
            else if (pt.Y < 20)
            {
                SendMessage(treeView.Handle, 277, 0, 0);
            }
        }
    }
}
