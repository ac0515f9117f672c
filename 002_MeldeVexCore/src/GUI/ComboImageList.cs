/*
 * Provides an owner-drawn combo box that paints an image from its ImageList before each item's
 * text, plus value/text items and helpers that select an item by value. ComboBoxImage casts each
 * drawn item to ComboBoxImageItem and uses its ImageIndex, where -1 means text only. Any failure
 * while drawing falls back to the item's ToString or the box's Text. ComboItem pairs a ulong value
 * with display text, and its static helpers scan a combo or list box for the first item whose
 * value matches.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MeldeVex.Core.GUI
{
    /// <summary>
    /// Combo box with image support
    /// </summary>
    public class ComboBoxImage : ComboBox
    {
        private ImageList imageList;

        public ImageList ImageList
        {
            get { return imageList; }
            set { imageList = value; }
        }

        public ComboBoxImage()
        {
            // OwnerDrawFixed makes the box call OnDrawItem for every item, so the drawing below
            // replaces the default text rendering.
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs ea)
        {
            ea.DrawBackground();
            ea.DrawFocusRectangle();

            ComboBoxImageItem item;
            // Without an ImageList, image items fail to draw in the try and fall back to text.
            Size imageSize = imageList != null ? imageList.ImageSize : Size.Empty;
            Rectangle bounds = ea.Bounds;
            SolidBrush brush = new SolidBrush(ea.ForeColor);

            try
            {
                item = (ComboBoxImageItem)Items[ea.Index];
                if (item.ImageIndex != -1)
                {
                    // With an image size of 16 by 16, the image fills the cell's top-left corner
                    // and the text starts at bounds.Left + 16.
                    imageList.Draw(ea.Graphics, bounds.Left, bounds.Top, item.ImageIndex);
                    ea.Graphics.DrawString(item.Text, ea.Font,
                       brush,
                       bounds.Left + imageSize.Width, bounds.Top);
                }
                else
                {
                    ea.Graphics.DrawString(item.Text, ea.Font,
                       brush,
                       bounds.Left, bounds.Top);
                }
            }
            catch
            {
                // Reached when the item is not a ComboBoxImageItem, when no ImageList is set, or
                // when the index is -1; index -1 means no list item is being drawn, so the box's
                // Text is shown instead.
                if (ea.Index != -1)
                {
                    ea.Graphics.DrawString(Items[ea.Index].ToString(), ea.Font,
                       brush,
                       bounds.Left, bounds.Top);
                }
                else
                {
                    ea.Graphics.DrawString(this.Text, ea.Font,
                       brush,
                       bounds.Left, bounds.Top);
                }
            }
            brush.Dispose();
            base.OnDrawItem(ea);
        }
    }

    /// <summary>
    /// Simple combo box item with text and value support
    /// </summary>
    public class ComboItem
    {
        private String _Text;
        private ulong _Value;

        public ComboItem(ulong value, String text)
        {
            _Value = value;
            _Text = text;
        }

        public ulong Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public String Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        /// <summary>
        /// string conversion
        /// </summary>
        public override string ToString()
        {
            return _Text;
        }

        /// <summary>
        /// Utility function for setting the current value in a combo box
        /// </summary>
        public static bool SetComboSelectedValue(ComboBox iCombo, ulong iValue)
        {
            // Each item is cast to ComboItem, so the box must hold only ComboItem objects. The
            // first item with a matching value is selected; when none matches, the selection is
            // left as it was and false is returned.
            foreach (ComboItem item in iCombo.Items)
            {
                if (item.Value == iValue)
                {
                    iCombo.SelectedItem = item;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Utility function for setting the current value in a list box
        /// </summary>
        public static bool SetListSelectedValue(ListBox iList, ulong iValue)
        {
            foreach (ComboItem item in iList.Items)
            {
                if (item.Value == iValue)
                {
                    iList.SelectedItem = item;
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// combo box item with value, text and image list support
    /// </summary>
    public class ComboBoxImageItem : ComboItem
    {
        private int _imageIndex;

        public int ImageIndex
        {
            get { return _imageIndex; }
            set { _imageIndex = value; }
        }

        public ComboBoxImageItem()
            : this(0, "")
        {
        }

        public ComboBoxImageItem(ulong value, String text)
            : this(value, text, -1)
        {
        }

        public ComboBoxImageItem(ulong value, String text, int imageIndex)
            : base(value, text)
        {
            // -1 marks an item without an image; OnDrawItem then draws only its text at the left
            // edge.
            _imageIndex = imageIndex;
        }

        public override String ToString()
        {
            return Text;
        }
    }
}
