/*
 * Modal dialog that shows the progress of work done on a second thread. Subclasses supply the bar,
 * label and two-state button by overriding three getters; while those return null, every wrapper
 * here does nothing. ShowDialog points the context's callbacks at Invoke wrappers, so the worker
 * reports progress, text and completion through the context and each update runs on the UI thread.
 * Done then either closes with the worker's result or leaves the dialog open with a full bar and
 * an OK or Cancel button.
 */
using System;
using System.Windows.Forms;

namespace MeldeVex.Core.Forms
{
    public class CustomProgressDialog : BaseForm
    {
        // These are used with Invoke to access controls on the main thread.
        // Direct calls to these methods without Invoke are assigned to the worker thread.
        private TextDelegate _MessageText;
        private ProgressBarStyleDelegate _SetStyle;
        private BoolDelegate _ButtonEnable;
        private ProgressDelegate _Progress;
        private DoneDelegate _Done;
        /// <summary>
        /// Set by ShowDialog, which also overwrites its Progress, MessageText, Done, Style and
        /// ButtonEnable members.
        /// </summary>
        private CustomProgressContext _Context;
        /// <summary>
        /// ShowDialog creates this thread with the caller's cultures; this class never starts it.
        /// </summary>
        protected System.Threading.Thread WorkerThread;
        protected Object WorkerThreadParameter;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// When false, Done leaves the dialog open so the user dismisses it with the button.
        /// </summary>
        public bool CloseOnDone { get; set; }

        public int Maximum
        {
            set { if (ProgressBar != null) { ProgressBar.Maximum = value; } }
        }

        /// <summary>
        /// Not marshalled, so set it on the UI thread, as SetProgress does when reached through
        /// InvokeProgress.
        /// </summary>
        public int Progress
        {
            get { return ProgressBar == null ? 0 : ProgressBar.Value; }
            set { if (ProgressBar != null) { ProgressBar.Value = value; } }
        }

        public ProgressBarStyle Style
        {
            set
            {
                if (ProgressBar != null)
                {
                    // Worker-thread callers go through Invoke; on the UI thread the bar is set
                    // directly.
                    if (this.InvokeRequired)
                    {
                        Invoke(_SetStyle, new Object[] { value });
                    }
                    else
                    {
                        ProgressBar.Style = value;
                    }
                }
            }
        }

        public bool ButtonEnabled
        {
            get { return Button != null ? Button.Enabled : false; }
            set { if (Button != null) Button.Enabled = value; }
        }

        public bool ButtonVisible
        {
            get { return Button != null ? Button.Visible : false; }
            set { if (Button != null) Button.Visible = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public string Message
        {
            get { return LabelMessage != null ? LabelMessage.Text : ""; }
            set { if (LabelMessage != null) LabelMessage.Text = value; }
        }

        /// <summary>
        /// Cancel text is the button's state 1 and OK text its state 0, matching ButtonCancelEnable
        /// and ButtonOkEnable.
        /// </summary>
        public string CancelText
        {
            get { return Button != null ? Button.State1Text : ""; }
            set { if (Button != null) Button.State1Text = value; }
        }

        public string OkText
        {
            get { return Button != null ? Button.State0Text : ""; }
            set { if (Button != null) Button.State0Text = value; }
        }

        public CustomProgressDialog()
        {
            InitializeComponent();

            // Has effect only if an overriding ProgressBar getter already returns a control at
            // this point; otherwise it is skipped.
            Maximum = 100;

            // These are used with Invoke to access controls on the main thread.
            // Direct calls to these methods without Invoke are assigned to the worker thread.
            _SetStyle = new ProgressBarStyleDelegate(SetStyle); // Used by InvokeStyle, Done(), etc.
            _Done = new DoneDelegate(Done);
            _ButtonEnable = new BoolDelegate(SetButtonEnabled);
            _MessageText = new TextDelegate(SetMessageText);
            _Progress = new ProgressDelegate(SetProgress);
            // Default result; .NET's ShowDialog resets it to None, so ButtonOkClicked sets OK again.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void SetButtonEnabled(bool value)
        {
            if (Button != null)
            {
                Button.Enabled = value;
            }

        }

        private void SetStyle(ProgressBarStyle style)
        {
            if (ProgressBar != null)
            {
                ProgressBar.Style = style;
            }
        }

        protected CustomProgressContext Context { get { return _Context; } }

        protected void SetMessageText(string text)
        {
            if (LabelMessage != null)
            {
                LabelMessage.Text = text;
            }
        }

        protected virtual void SetProgress(int progress)
        {
            Progress = progress;
        }

        protected virtual void InvokeProgress(int progress)
        {
            // Invoke blocks the worker until the UI thread has run the setter, and it throws if
            // the window handle does not exist yet.
            Invoke(_Progress, new Object[] { progress });
        }

        protected virtual void InvokeDone(DialogResult result)
        {
            Invoke(_Done, new Object[] { result });
        }

        protected void InvokeSetMessage(string message)
        {
            Invoke(_MessageText, new Object[] { message });
        }

        protected void InvokeStyle(ProgressBarStyle style)
        {
            // Unlike the Style setter, a call made on the UI thread does nothing here;
            // InvokeButtonEnable behaves the same way.
            if (this.InvokeRequired)
            {
                Invoke(_SetStyle, new Object[] { style });
            }
        }

        protected void InvokeButtonEnable(bool value)
        {
            if (this.InvokeRequired)
            {
                Invoke(_ButtonEnable, new Object[] { value });
            }
        }

        protected virtual void Done(DialogResult result)
        {
            // Reached on the UI thread through InvokeDone.
            if (CloseOnDone)
            {
                DialogResult = result;
                Close();
            }
            else
            {
                // Needs non-null ProgressBar and Button overrides, because the next lines
                // dereference both without checks.
                Style = ProgressBarStyle.Blocks;
                Progress = ProgressBar.Maximum;
                // A cancelled run shows the state 1 (cancel) face; any other result shows the
                // state 0 (OK) face.
                if (result == DialogResult.Cancel)
                {
                    ButtonCancelEnable();
                }
                else
                {
                    ButtonOkEnable();
                }
                Button.Enabled = true;
            }
        }

        protected virtual void ButtonOkClicked(Object sender, EventArgs e)
        {
            // Set before Close so ShowDialog returns OK.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        protected virtual void ButtonCancelClicked(Object sender, EventArgs e)
        {
            // Set before Close so ShowDialog returns Cancel.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        protected virtual void ButtonDefault()
        {
            // Running state: the button shows its cancel face, and its DialogResult of Cancel
            // makes a click close the modal dialog with Cancel.
            Button.State = TwoStateButton.TwoStateButtonEnum.State1;
            Button.Enabled = true;
            Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        protected virtual void ButtonOkEnable()
        {
            Button.State = TwoStateButton.TwoStateButtonEnum.State0;
            // None stops the button from closing the dialog by itself and leaves that to the click
            // handlers.
            Button.DialogResult = System.Windows.Forms.DialogResult.None;
            Button.Enabled = true;
        }

        protected virtual void ButtonCancelEnable()
        {
            Button.State = TwoStateButton.TwoStateButtonEnum.State1;
            Button.DialogResult = System.Windows.Forms.DialogResult.None;
            Button.Enabled = true;
        }

        protected virtual ProgressBar ProgressBar
        {
            get { return null; }
        }

        protected virtual Label LabelMessage
        {
            get { return null; }
        }

        protected virtual TwoStateButton Button
        {
            get { return null; }
        }

        public DialogResult ShowDialog(CustomProgressContext context, System.Threading.ThreadStart Worker)
        {
            // context must not be null, since it is dereferenced at once.
            _Context = context;
            _Context.Progress = new ProgressDelegate(InvokeProgress);
            _Context.MessageText = new TextDelegate(InvokeSetMessage);
            _Context.Done = new DoneDelegate(InvokeDone);
            _Context.Style = new ProgressBarStyleDelegate(InvokeStyle);
            _Context.ButtonEnable = new BoolDelegate(InvokeButtonEnable);
            WorkerThread = new System.Threading.Thread(Worker);
            WorkerThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture; // To pass decimal point to thread
            WorkerThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            return ShowDialog();
        }

        protected override void OnShown(EventArgs e)
        {
            // Paints the dialog before Shown handlers run, so it is visible even if they block the
            // UI thread.
            Refresh();

            base.OnShown(e);
        }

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
            this.SuspendLayout();
            // 
            // CustomProgressDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(293, 144);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Please Wait";
            this.ResumeLayout(false);
        }
    } // class CustomProgressDialog
} // namespace MeldeVex.Core.Forms
