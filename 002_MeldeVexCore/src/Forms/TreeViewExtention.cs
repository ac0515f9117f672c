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

        public static void DragScroll(this TreeView TreeView1, object sender, DragEventArgs e)
        {
            Point pt = TreeView1.PointToClient(new Point(e.X, e.Y));

            // Within 20 pixels of the bottom edge scroll down one line; within 20 of the top
            // scroll up.
            if ((pt.Y + 20) > TreeView1.Height)
            {
                // 277 is WM_VSCROLL; wParam 1 is SB_LINEDOWN and 0 is SB_LINEUP.
                SendMessage(TreeView1.Handle, 277, 1, 0);
            }
            else if (pt.Y < 20)
            {
                SendMessage(TreeView1.Handle, 277, 0, 0);
            }
        }
    }
}
