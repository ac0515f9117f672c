/*
 * Static helpers for Windows Forms screens: pushing or pulling data-bound values across a whole
 * control tree, sizing a text box from its bound column, reversing the z-order of controls, and
 * printing a queue of bitmaps one per page. The print handler and the PrintImagePages queue share
 * state: callers fill the queue, then start printing with printDocument_PrintPage attached, and
 * each page consumes one bitmap.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using System.Drawing.Drawing2D;

/// COMMON
namespace MeldeVex.Core.GUI
{
    public class CommonUI
    {
        /// <summary>
        /// Recurses depth first; only controls without children have their bindings written to the
        /// data source, so a container's own bindings are skipped.
        /// </summary>
        public static void UpdateDataSource(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (control.HasChildren)
                    UpdateDataSource(control.Controls);
                else
                {
                    if (control.DataBindings != null)
                        if (control.DataBindings.Count > 0)
                            foreach (Binding binding in control.DataBindings)
                                binding.WriteValue();
                }
            }
        }
        /// <summary>
        /// Counterpart of UpdateDataSource that reloads each leaf control from its bindings.
        /// </summary>
        public static void UpdateFromDataSource(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (control.HasChildren)
                    UpdateFromDataSource(control.Controls);
                else
                {
                    if (control.DataBindings != null)
                        if (control.DataBindings.Count > 0)
                            foreach (Binding binding in control.DataBindings)
                                binding.ReadValue();
                }
            }
        }
        /// <summary>
        /// Takes the first binding of the Text property and requires its DataSource to be a
        /// BindingSource over a DataTable; the bound column's MaxLength becomes the text box limit
        /// (a column without one, -1, leaves the limit as it is), and any other source type throws
        /// InvalidCastException.
        /// </summary>
        public static void SetMaxLengthFromBinding(TextBox textBox)
        {
            foreach (Binding b in textBox.DataBindings)
                if (b.PropertyName == "Text")
                {
                    DataTable table = (DataTable)((BindingSource)b.DataSource).DataSource;
                    int maxLength = table.Columns[b.BindingMemberInfo.BindingMember].MaxLength;
                    if (maxLength >= 0)
                        textBox.MaxLength = maxLength;
                    break;
                }
        }
        public static Queue<Bitmap> PrintImagePages = new Queue<Bitmap>();
        public static void ReverseZOrderOfControls(Control.ControlCollection ControlList)
        {
            if (ControlList.Count == 0) return;
            // Only undocked controls are reordered; docked ones keep their index, so the docking
            // layout is unchanged. The SortedList orders them by current child index and pairs
            // from both ends are swapped: with undocked children at indices 0, 2 and 3, the
            // controls at 0 and 3 trade places and the one at 2 stays.
            if (!ControlList.IsReadOnly)
            {
                System.Collections.Generic.SortedList<int, System.Windows.Forms.Control> newOrder = new System.Collections.Generic.SortedList<int, System.Windows.Forms.Control>();
                foreach (Control ctrl in ControlList)
                {
                    if (ctrl.Dock == System.Windows.Forms.DockStyle.None)
                        newOrder.Add(ControlList.GetChildIndex(ctrl), ctrl);
                }

                // swap zindex
                for (int i = 0; i < (newOrder.Count / 2); i++)
                {
                    System.Windows.Forms.Control child = newOrder.Values[i];
                    System.Windows.Forms.Control otherChild = newOrder.Values[newOrder.Count - 1 - i];
                    int zInd1 = ControlList.GetChildIndex(child);
                    int zInd2 = ControlList.GetChildIndex(otherChild);
                    ControlList.SetChildIndex(child, zInd2);
                    ControlList.SetChildIndex(otherChild, zInd1);
                }
            }
            // Recursion runs into every child's collection, even when this collection was
            // read-only; exceptions from a child are swallowed, so one failure does not stop the
            // rest.
            foreach (Control ctr in ControlList)
                try { ReverseZOrderOfControls(ctr.Controls); }
                catch { }
        }

        #region Print
        public static void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Throws InvalidOperationException if the queue is empty, so it must be filled before
            // printing starts.
            Bitmap bmp = PrintImagePages.Dequeue();
            double ratio = (double)bmp.Height / bmp.Width;
            RectangleF clipBounds = e.Graphics.VisibleClipBounds;
            Margins margins = new Margins(50, 50, 50, 50);
            clipBounds.Width -= margins.Left + margins.Right;
            clipBounds.Height -= margins.Top + margins.Bottom;
            Rectangle pos;
            // The image is fitted inside the page less 50-unit margins: portrait images fill the
            // height, others the width. Example: a printable area of 750 by 1000 and a 600 by 720
            // bitmap (ratio 1.2) give 833 by 1000; the width exceeds 750, so s is about 0.9 and
            // the image is drawn at roughly 750 by 900.
            if (ratio > 1)
                pos = new Rectangle(margins.Left, margins.Top, (int)(clipBounds.Height / ratio), (int)clipBounds.Height);
            else
                pos = new Rectangle(margins.Left, margins.Top, (int)clipBounds.Width, (int)(clipBounds.Width * ratio));
            double s = 1;
            if (pos.Width > clipBounds.Width) s = clipBounds.Width / pos.Width;
            else if (pos.Height > clipBounds.Height) s = clipBounds.Height / pos.Height;
            pos.Width = (int)(pos.Width * s);
            pos.Height = (int)(pos.Height * s);

            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            e.Graphics.DrawImage(bmp, pos, new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
            bmp.Dispose();
            // Another page is requested while bitmaps remain.
            e.HasMorePages = PrintImagePages.Count > 0;
        }
        #endregion
    }
}
