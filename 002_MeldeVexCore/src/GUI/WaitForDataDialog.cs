/*
 * Small fixed tool window with a message label and a progress bar whose updates may come from
 * another thread. InvokeSetMax and InvokeSetProgress marshal onto the UI thread through Invoke and
 * do nothing until the window handle exists, which WaitReady waits for. The bar starts as a
 * marquee and turns continuous at the first progress value; with CloseWhenDone set, reaching the
 * maximum or -1 closes the window with OK.
 */
using System;
using System.Windows.Forms;
using MeldeVex.Core.Forms;

namespace MeldeVex.Core.GUI
{
    public class WaitForDataDialog : Core.Forms.BaseForm
    {
        public ProgressBar progressBar;
        protected Label labelWaitText;
        private System.ComponentModel.IContainer components;

        public String WaitText
        {
            get
            {
                return labelWaitText.Text;
            }
            set
            {
                labelWaitText.Text = value;
            }
        }

        public bool CloseWhenDone = true;

        public WaitForDataDialog(String waitText)
        {
            InitializeComponent();
            progressBar.Maximum = 100;
            SetProgressDelegate = new IntDelegate(SetProgress);
            WaitText = waitText;
            _LastProgress = -1;

        }

        public WaitForDataDialog()
        {
            InitializeComponent();
            progressBar.Maximum = 100;
            SetProgressDelegate = new IntDelegate(SetProgress);
            this.WaitText = "Please wait for database access to complete...";
        }

        /// <summary>
        /// Update paints the new window at once, so the message shows even if the caller then keeps
        /// the UI thread busy.
        /// </summary>
        new public void Show()
        {
            base.Show();
            this.Update();
        }

        /// <summary>
        /// Polls every 10 ms; progress sent before the handle exists is dropped, so callers on
        /// another thread wait here first.
        /// </summary>
        public void WaitReady()
        {
            while (!IsHandleCreated)
            {
                System.Threading.Thread.Sleep(10);
            }
        }

        protected virtual void SetMax(int max)
        {
            progressBar.Maximum = max;
        }

        public virtual void InvokeSetMax(int max)
        {
            if (IsHandleCreated)
                Invoke(new IntDelegate(SetMax), new Object[] { max });
        }

        public virtual void InvokeSetProgress(int progress, String logText, String errorText)
        {
        }

        /// <summary>
        /// A repeated value skips the blocking Invoke entirely.
        /// </summary>
        public void InvokeSetProgress(int progress)
        {
            if (IsHandleCreated && progress != _LastProgress)
            {
                Invoke(this.SetProgressDelegate, new Object[] { progress });
                _LastProgress = progress;
            }
        }

        private int _LastProgress;

        protected virtual void SetProgress(int progress)
        {
            if (CloseWhenDone)
            {
                if (progress == this.progressBar.Maximum || progress == -1)
                {
                    progressBar.Style = ProgressBarStyle.Marquee;
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                    return;
                }
            }
            if (progressBar.Style != ProgressBarStyle.Continuous)
            {
                progressBar.Style = ProgressBarStyle.Continuous;
            }
            progressBar.Value = progress;
            // After the first line Value equals progress, so this steps back one and then forward,
            // e.g. 40, 39, 40; at 0 it stays 0 so Value never goes below zero.
            progressBar.Value = progressBar.Value == 0 ? 0 : progress - 1; // Work around progress bar lag
            progressBar.Value = progress;
        }

        private IntDelegate SetProgressDelegate;

        private delegate void IntDelegate(int parameter);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.labelWaitText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(15, 24);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(308, 15);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 0;
            // 
            // labelWaitText
            // 
            this.labelWaitText.AutoSize = true;
            this.labelWaitText.Location = new System.Drawing.Point(15, 6);
            this.labelWaitText.Name = "labelWaitText";
            this.labelWaitText.Size = new System.Drawing.Size(227, 13);
            this.labelWaitText.TabIndex = 1;
            this.labelWaitText.Text = "Please wait for database access to complete...";
            // 
            // WaitForDataDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(339, 54);
            this.ControlBox = false;
            this.Controls.Add(this.labelWaitText);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitForDataDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Wait";

            this.ResumeLayout(false);
            this.PerformLayout();

        }


    } // class WaitForDataDialog
} // namespace MeldeVex.Core.GUI
