using System;
using System.Windows.Forms;

namespace MeldeVex.Core.Forms
{
    /// <summary>
    /// Common dialog base class
    /// </summary>
    public partial class CommonDialog : BaseDialog
    {
        /// <summary>
        /// The OK and Cancel buttons carry DialogResult values, so the dialog closes on them even
        /// though the click handlers here are empty. Derived classes override the handlers to add
        /// work.
        /// </summary>
        public CommonDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Toggle visibility of additional buttons in the button bar
        /// </summary>
        public void ShowLeftButton(string text, bool visible)
        {
            // The left button is hidden by default; its designer text "Delete" is replaced by
            // whatever text is passed here.
            buttonLeft.Visible = visible;
            buttonLeft.Text = text;
        }

        /// <summary>
        /// OK button pressed
        /// </summary>
        protected virtual void buttonOK_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Cancel button pressed
        /// </summary>
        protected virtual void buttonCancel_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Left additional button pressed
        /// </summary>
        protected virtual void buttonLeft_Click(object sender, EventArgs e)
        {
            
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }

        /// <summary>
        /// The components container is null unless the designer adds components to it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
