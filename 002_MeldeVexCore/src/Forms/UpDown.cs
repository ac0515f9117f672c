/*
 * Two stacked image buttons whose clicks are re-raised as this control's own UpClicked and
 * DownClicked events, with each button's Enabled state exposed as a property.
 */
using System;
using System.Windows.Forms;

namespace MeldeVex.Core.Forms
{
    /// <summary>
    /// Simple up down button control
    /// </summary>
    public partial class UpDown : UserControl
    {
        private EventHandler _dbUpClicked;
        private EventHandler _dbDownClicked;

        public UpDown()
        {
            InitializeComponent();
            // Hooked up after InitializeComponent because the buttons exist only from then on; the
            // handlers invoke the delegates held in _dbUpClicked and _dbDownClicked with this
            // control as sender.
            buttonUp.Click += new System.EventHandler(buttonUp_Click);
            buttonDown.Click += new System.EventHandler(buttonDown_Click);
        }

        public event EventHandler UpClicked
        {
            add { _dbUpClicked += value; }
            remove { _dbUpClicked -= value; }
        }

        public event EventHandler DownClicked
        {
            add { _dbDownClicked += value; }
            remove { _dbDownClicked -= value;  }
        }

        public bool UpEnabled
        {
            get { return buttonUp.Enabled; }
            set { buttonUp.Enabled = value; }
        }

        public bool DownEnabled
        {
            get { return buttonDown.Enabled; }
            set { buttonDown.Enabled = value; }
        }
    }
}
