/*
 * Gathers small shared helpers for the logger tools: error dialogs, a date-time range, progress
 * callbacks, a logger status bit set, a one-shot timer and a list-with-buttons control. An error
 * report flows from ReportFatalException into ReportException, which builds the text with
 * FormatException and shows it through the Forms MessageBox, turning any failure into Abort.
 * ICLStatus turns logger status text into a 16-bit flag word and back, and its bit queries feed
 * ToString. ListButtonControl owns a list and four buttons, applies its Show and Enable settings
 * on Load, and raises events so the host decides what Add, Edit, Delete and View do and whether
 * Edit and Delete are allowed for the selected item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Diagnostics.Contracts;
using System.Xml.Serialization;
using System.Windows.Forms;
using MeldeVex.Core.Forms;
using System.IO.Compression;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using System.Threading;
using System.ComponentModel;


namespace MeldeVex.Core
{
    /// <summary>
    /// Contains common functions to all project from MeldeVex
    /// </summary>
    public static class ExceptionHandling
    {

        /// <summary>
        /// Builds the report text as the message, a line break and the stack trace, then
        /// "InnerException = " with the inner message when there is one; with no inner exception
        /// the result ends in a trailing space.
        /// </summary>
        private static string FormatException(Exception ex)
        {
            string msg;
            string innerExMsg = "";
            msg = String.Format("{0}\n\r{1}", ex.Message, ex.StackTrace);
            if (ex.InnerException != null)
            {
                innerExMsg = String.Format("InnerException = {0} ", ex.InnerException.Message, ex.InnerException.StackTrace);
            }
            return String.Format("{0} {1}",msg, innerExMsg); 
        }

        private static void LogException(string info, Exception ex)
        {
            System.Diagnostics.Trace.WriteLine(FormatException(ex), info);
        }

        /// <summary>
        /// Shows the formatted exception followed by the action text and returns the button the
        /// user picks; if showing the box throws, the failure is swallowed and Abort is returned,
        /// so callers always get a result.
        /// </summary>
        private static DialogResult ReportException(Exception ex, string action, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            try
            {
                return MeldeVex.Core.Forms.MessageBox.Show(String.Format("Please contact MeldeVex with the following information:\n\n\r{0}\n\r, {1}", FormatException(ex), action), caption, buttons, icon);
            }
            catch
            {
                return DialogResult.Abort;
            }
        }

        /// <summary>
        /// Reports a fatal exception to the user and exits the application
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public static DialogResult ReportFatalException(Exception ex, string caption)
        {
            // Abort is returned whatever the user presses and also when the report itself fails,
            // so callers can treat the result as fixed; the dialog offers only OK.
            DialogResult res = DialogResult.Abort;
            try
            {
                ReportException(ex, "The program will exit without saving changes", caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                return res;
            }
            return res;
        }
        /// <summary>
        /// Reports a fatal exception to the user and exits the application
        /// </summary>
        /// <param name="ex">The exception to report</param>
        /// <returns>Abort</returns>
        public static DialogResult ReportFatalException(Exception ex)
        {
            // Same as the captioned overload with the caption "Fatal Error"; every path returns
            // Abort.
            DialogResult res = DialogResult.Abort;
            try
            {
                ReportFatalException(ex, "Fatal Error");
            }
            catch
            {
                return res;
            }
            return res;
        }
        /// <summary>
        /// Passes the exception to LogException under a fixed label; unlike the Report methods, no
        /// dialog is shown.
        /// </summary>
        public static void LogApplicationException(Exception ex)
        {
            LogException("Application Thread Exception", ex);
        }
    }



    /// <summary>
    /// Holds a start and an end moment; the parameterless constructor leaves both at
    /// DateTime.MinValue until the properties are set.
    /// </summary>
    public class TimePeriod
    {
        DateTime _Start;
        DateTime _End;
        public TimePeriod()
        {
        }
        public TimePeriod(DateTime start, DateTime end)
        {
            _Start = start;
            _End = end;
        }

        public DateTime Start
        {
            get { return _Start; }
            set { _Start = value; }
        }
        public DateTime End
        {
            get { return _End; }
            set { _End = value; }
        }
        public TimeSpan TimeSpan
        {
            get
            {
                return _End - _Start;
            }
        }
        /// <summary>
        /// Uses the current culture's short date ("d") and short time ("t"). When start equals end,
        /// only the start is printed, because the shorter format uses the first two arguments and
        /// string.Format ignores the rest; otherwise it gives the start date and time, a dash, then
        /// the end date and time.
        /// </summary>
        override public string ToString()
        {
            string fmt = (_Start != _End) ?
            "{0} {1} - {2} {3}" : "{0} {1}";
            return string.Format(fmt, _Start.ToString("d"), _Start.ToString("t"), _End.ToString("d"), _End.ToString("t"));
        }
    }

    namespace Forms
    {
        /// <summary>
        /// Carries callbacks that a long-running job uses to drive a progress display: the
        /// completion result, a progress value, message text, the bar style and button enabling.
        /// The delegate fields are public so the display side attaches handlers, while the
        /// protected On methods let a subclass report and do nothing when a callback is unset.
        /// </summary>
        public class CustomProgressContext
        {
            public DoneDelegate Done;
            public ProgressDelegate Progress;
            public TextDelegate MessageText;
            public ProgressBarStyleDelegate Style;
            public BoolDelegate ButtonEnable;
            protected virtual void OnDone(DialogResult result)
            {
                if (Done != null)
                    Done(result);
            }
            protected virtual void OnProgress(int progress)
            {
                if (Progress != null)
                    Progress(progress);
            }
            protected void OnMessageText(string text)
            {
                if (MessageText != null)
                    MessageText(text);
            }
            protected void OnStyle(ProgressBarStyle style)
            {
                if (Style != null)
                    Style(style);
            }
            protected void OnButtonEnable(bool value)
            {
                if (ButtonEnable != null)
                    ButtonEnable(value);
            }
                
            /// <summary>
            /// Virtual so a subclass can react when cancellation is requested; the base class only
            /// stores the flag and never reads it.
            /// </summary>
            public virtual bool Cancel { get; set; }
        }




        
    }   // Forms

    namespace IO
    {
        /// <summary>
        /// Stores a logger status as a 16-bit flag word in which zero means no fault and each bit
        /// marks one fault or condition.
        /// </summary>
        public struct ICLStatus
        {
            /// <summary>
            /// Bits 0x0001 to 0x0080 are the hardware faults that IsLoggerFault tests; the higher
            /// bits mark conditions kept beside them.
            /// </summary>
            private enum EnumICLStatus : ushort
            {
                AD0 = 0x0001,
                AD1 = 0x0002,
                AD2 = 0x0004,
                POWER = 0x0008,
                EI2C = 0x0010,
                EEPROM = 0x0020,
                WI2C = 0x0040,
                WATCH = 0x0080,
                Modified = 0x0100,
                Error = 0x0200,
                Exclude = 0x0400,   // 0x0100 & 0x0200 intentionally skipped here so it does interfere with logger status
                Unknown = 0x8000
            }

            /// <summary>
            /// The only state; a default struct has it at zero, which reads as "Logger Ok".
            /// </summary>
            ushort _Status;
            public ICLStatus(ushort status)
            {
                _Status = status;
            }
            /// <summary>
            /// Text containing "Logger Ok" in any letter case gives zero, text containing "LOGGER
            /// FAULT:" in upper case is scanned for fault words, and anything else gives the
            /// Unknown bit 0x8000. The argument must not be null, because ToUpper is called on it
            /// first.
            /// </summary>
            public ICLStatus(string statusString)
            {
                if (statusString.ToUpper().Contains(LoggerOk.ToUpper()))
                {   // intentionally ignoring 0x0100 modified here
                    _Status = 0;
                }
                else if (statusString.Contains(LoggerFault))
                {
                    int status = 0;
                    int faultStart = statusString.IndexOf(LoggerFault.ToUpper());
                    string faultText = statusString.Substring(faultStart + LoggerFault.Length, statusString.Length - faultStart - LoggerFault.Length);
                    char[] separator = { ' ', '"', ',' };
                    string[] parts = faultText.Split(separator);
                    // Words are split on spaces, commas and double quotes and compared in upper case.
                    // Unknown words are skipped, and matches are ORed in, so a repeated word is
                    // harmless; both words of "Power Weak" set the same power bit.
                    foreach (string p in parts)
                    {
                        switch (p.ToUpper())
                        {
                            case "AD0":
                                status |= (ushort)EnumICLStatus.AD0;
                                break;
                            case "AD1":
                                status |= (ushort)EnumICLStatus.AD1;
                                break;
                            case "AD2":
                                status |= (ushort)EnumICLStatus.AD2;
                                break;
                            case "POWER":
                            case "WEAK":
                                status |= (ushort)EnumICLStatus.POWER;
                                break;
                            case "EI2C":
                                status |= (ushort)EnumICLStatus.EI2C;
                                break;
                            case "EEPROM":
                                status |= (ushort)EnumICLStatus.EEPROM;
                                break;
                            case "WI2C":
                                status |= (ushort)EnumICLStatus.WI2C;
                                break;
                            case "WATCH":
                                status |= (ushort)EnumICLStatus.WATCH;
                                break;
                        }
                    }
                    _Status = (ushort)status;
                }
                else
                    _Status = (ushort)EnumICLStatus.Unknown;
            }
            public ushort Status
            {
                get { return _Status; }
            }
            /// <summary>
            /// True only when no bit at all is set, so Modified, Exclude or Unknown on its own also
            /// makes this false.
            /// </summary>
            public bool IsOk
            {
                get { return _Status == 0; }
            }
            public bool IsAD0
            {
                get { return (_Status & (ushort)EnumICLStatus.AD0) != 0; }
            }
            public bool IsAD1
            {
                get { return (_Status & (ushort)EnumICLStatus.AD1) != 0; }
            }
            public bool IsAD2
            {
                get { return (_Status & (ushort)EnumICLStatus.AD2) != 0; }
            }
            public bool IsPower
            {
                get { return (_Status & (ushort)EnumICLStatus.POWER) != 0; }
            }
            public bool IsEI2C
            {
                get { return (_Status & (ushort)EnumICLStatus.EI2C) != 0; }
            }
            public bool IsEEProm
            {
                get { return (_Status & (ushort)EnumICLStatus.EEPROM) != 0; }
            }
            public bool IsWI2C
            {
                get { return (_Status & (ushort)EnumICLStatus.WI2C) != 0; }
            }
            public bool IsWatch
            {
                get { return (_Status & (ushort)EnumICLStatus.WATCH) != 0; }
            }
            public bool IsModified
            {
                get { return (_Status & (ushort)EnumICLStatus.Modified) != 0; }
            }
            public bool IsExclude
            {
                get { return (_Status & (ushort)EnumICLStatus.Exclude) != 0; }
            }

            /// <summary>
            /// Covers only the hardware fault bits; Modified, Exclude and Unknown do not count as a
            /// logger fault.
            /// </summary>
            public bool IsLoggerFault
            {
                get
                {
                    return IsAD0 || IsAD1 || IsAD2 ||
                        IsPower || IsEI2C || IsEEProm || IsEI2C || IsWI2C || IsWatch;
                }
            }
            const string LoggerOk = "Logger Ok";
            const string LoggerFault = "LOGGER FAULT:";


            /// <summary>
            /// Returns "Logger Ok" for zero. When any fault bit is set, it returns "LOGGER FAULT:"
            /// followed by the fault names joined by commas in fixed order; for example, 0x0009
            /// gives "LOGGER FAULT:AD0,Power Weak". A word with only non-fault bits, such as 0x0100
            /// or 0x8000, gives "????", and non-fault bits are dropped when fault bits are present.
            /// </summary>
            public override string ToString()
            {
                System.Text.StringBuilder sts = new System.Text.StringBuilder();
                // Becomes true after the first name, so every later name gets a separating comma;
                // the last block doesn't set it because nothing follows.
                bool comma = false;
                if (_Status == 0)
                    return LoggerOk;
                if (IsLoggerFault)
                {
                    sts.Append(LoggerFault);
                    if (IsAD0)
                    {
                        sts.Append("AD0");
                        comma = true;
                    }
                    if (IsAD1)
                    {
                        if (comma)
                            sts.Append(",");
                        sts.Append("AD1");
                        comma = true;
                    }
                    if (IsAD2)
                    {
                        if (comma)
                            sts.Append(",");
                        sts.Append("AD2");
                        comma = true;
                    }
                    if (IsPower)
                    {
                        if (comma)
                            sts.Append(",");
                        sts.Append("Power Weak");
                        comma = true;
                    }
                    if (IsEI2C)
                    {
                        if (comma)
                            sts.Append(",");
                        sts.Append("EI2C");
                        comma = true;
                    }
                    if (IsEEProm)
                    {
                        if (comma)
                            sts.Append(",");
                        sts.Append("EEProm");
                        comma = true;
                    }
                    if (IsWI2C)
                    {
                        if (comma)
                            sts.Append(",");
                        sts.Append("WI2C");
                        comma = true;
                    }
                    if (IsWatch)
                    {
                        if (comma)
                            sts.Append(",");
                        sts.Append("Watch");
                    }
                    return sts.ToString();
                }
                return "????";
            }

        }
    }


}

namespace MeldeVex.Core
{
    /// <summary>
    /// Every constructor starts the message with "Internal error"; the overloads that take a
    /// message put the given text after a line break.
    /// </summary>
    public class InternalErrorException : Exception
    {
        public InternalErrorException()
            : base("Internal error")
        {
        }
        public InternalErrorException(string message)
            : base(string.Format("Internal error\n\r{0}", message))
        {
        }
        public InternalErrorException(string message, Exception innerexception)
            : base(string.Format("Internal error\n\r, {0}", message), innerexception)
        {
        }

    }
}

namespace MeldeVex.Core.Threading
{
    /// <summary>
    /// Wraps a System.Threading.Timer as a restartable one-shot timer. The callback runs on a
    /// thread-pool thread, so handlers that touch controls must marshal to the UI thread
    /// themselves.
    /// </summary>
    public class Timer
    {
        System.Threading.Timer _Timer;
        /// <summary>
        /// Holds both the constructor callback and any handlers added through Timeout, so all of
        /// them run, with no arguments, on each expiry.
        /// </summary>
        TimerCallback _Callback;
        void OnTimeout(object o)
        {
            if (_Callback != null)
                _Callback();
        }
        /// <summary>
        /// The wrapped timer is created without a due time, so it stays idle until Start is called.
        /// </summary>
        private Timer()
        {
            _Timer = new System.Threading.Timer(OnTimeout);
        }
        public Timer(TimerCallback timeout)
            : this()
        {
            _Callback = timeout;
        }
        /// <summary>
        /// Arms a single expiry after the given number of milliseconds, and the period -1 means no
        /// repeat. Calling Start again before expiry restarts the countdown with the new value, and
        /// 0 fires at once.
        /// </summary>
        public void Start(int time)
        {
            _Timer.Change(time, -1);
        }
        /// <summary>
        /// Disarms the timer by setting both due time and period to -1; a callback already running
        /// on another thread is not stopped.
        /// </summary>
        public void Stop()
        {
            _Timer.Change(-1, -1);
        }
        public event TimerCallback Timeout
        {
            add
            {
                _Callback += value;
            }
            remove
            {
                _Callback -= value;
            }
        }
    }
}

namespace MeldeVex.Core.GUI
{
    /// <summary>
    /// Shows a list that fills the top area and View, Delete, Add and Edit buttons in a bottom row;
    /// the host fills the list through List and handles the button events.
    /// </summary>
    public class ListButtonControl : System.Windows.Forms.UserControl
    {
        public System.Windows.Forms.ListBox listData;
        public System.Windows.Forms.Button btnAdd;
        public System.Windows.Forms.Button btnEdit;
        public System.Windows.Forms.Button btnDelete;
        public System.Windows.Forms.Button btnView;
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel;

        /// <summary>
        /// Disposes the designer components container only on explicit disposal, then always lets
        /// the base class dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table has seven columns: two zero-width edges, one stretching column and four
        /// 70-pixel button columns. The list spans five columns from column 1, and its row takes
        /// all the height left above the 30-pixel button row, so resizing grows the list while each
        /// button keeps its size, centered in its cell.
        /// </summary>
        private void InitializeComponent()
        {
            this.listData = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnView = new System.Windows.Forms.Button();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // listData
            // 
            this.tableLayoutPanel.SetColumnSpan(this.listData, 5);
            this.listData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listData.FormattingEnabled = true;
            this.listData.Location = new System.Drawing.Point(0, 0);
            this.listData.Margin = new System.Windows.Forms.Padding(0);
            this.listData.Name = "listData";
            this.listData.Size = new System.Drawing.Size(340, 420);
            this.listData.TabIndex = 0;
            this.listData.SelectedIndexChanged += new System.EventHandler(this.listData_SelectedIndexChanged);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnAdd.Location = new System.Drawing.Point(208, 428);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(54, 23);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnEdit.Location = new System.Drawing.Point(278, 428);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(54, 23);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "Edit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnDelete.Location = new System.Drawing.Point(138, 428);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(54, 23);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnView
            // 
            this.btnView.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnView.Location = new System.Drawing.Point(68, 428);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(54, 23);
            this.btnView.TabIndex = 4;
            this.btnView.Text = "View";
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 7;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel.Controls.Add(this.listData, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.btnEdit, 5, 1);
            this.tableLayoutPanel.Controls.Add(this.btnAdd, 4, 1);
            this.tableLayoutPanel.Controls.Add(this.btnView, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.btnDelete, 3, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(340, 455);
            this.tableLayoutPanel.TabIndex = 5;
            // 
            // ListButtonControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ListButtonControl";
            this.Size = new System.Drawing.Size(340, 455);
            this.Load += new System.EventHandler(this.ListButtonControl_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        public ListButtonControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The four Enable and four Show properties are auto-properties, so each starts false. They
        /// are read in the Load handler, so they must be set before the control loads; later
        /// changes reach only View, on the next selection.
        /// </summary>
        [System.ComponentModel.Category("Layout"),
         Browsable(true),
         Description("Enables view button"),
         DefaultValue(1)]
        public bool EnableViewButton
        {
            get;
            set;
        }


        [System.ComponentModel.Category("Layout"),
         Browsable(true),
         Description("Enables Edit button"),
         DefaultValue(1)]
        public bool EnableEditButton
        {
            get;
            set;
        }


        [System.ComponentModel.Category("Layout"),
        Browsable(true),
        Description("Enables Delete button"),
        DefaultValue(1)]
        public bool EnableDeleteButton
        {
            get;
            set;
        }


        [System.ComponentModel.Category("Layout"),
        Browsable(true),
        Description("Enables add button"),
        DefaultValue(1)]
        public bool EnableAddButton
        {
            get;
            set;
        }

        [System.ComponentModel.Category("Layout"),
        Browsable(true),
        Description("Show view button"),
        DefaultValue(1)]
        public bool ShowViewButton
        {
            get;
            set;
        }


        [System.ComponentModel.Category("Layout"),
         Browsable(true),
         Description("Show Edit button"),
         DefaultValue(1)]
        public bool ShowEditButton
        {
            get;
            set;
        }


        [System.ComponentModel.Category("Layout"),
        Browsable(true),
        Description("Show Delete button"),
        DefaultValue(1)]
        public bool ShowDeleteButton
        {
            get;
            set;
        }


        [System.ComponentModel.Category("Layout"),
        Browsable(true),
        Description("Show add button"),
        DefaultValue(1)]
        public bool ShowAddButton
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the inner ListBox so the host adds, removes and reads items directly; there is
        /// no setter, so the list itself can't be replaced.
        /// </summary>
        [System.ComponentModel.Category("Layout"),
        Browsable(true),
        Description("List of values"),
        DefaultValue(true)]
        public ListBox List
        {
            get
            {
                return listData;
            }
        }

        /// <summary>
        /// Copies the Show and Enable settings onto the buttons once, when the control first loads.
        /// </summary>
        private void ListButtonControl_Load(object sender, EventArgs e)
        {
            btnAdd.Visible = ShowAddButton;
            btnView.Visible = ShowViewButton;
            btnDelete.Visible = ShowDeleteButton;
            btnEdit.Visible = ShowEditButton;
            btnAdd.Enabled = EnableAddButton;
            btnView.Enabled = EnableViewButton;
            btnDelete.Enabled = EnableDeleteButton;
            btnEdit.Enabled = EnableEditButton;
        }

        /// <summary>
        /// Lays out the controls by hand: the list takes the width less two pixels, and the buttons
        /// sit one button-height below it. Visible buttons are ranked in the order Add, Edit,
        /// Delete, View; several buttons spread from the list's left edge with equal gaps. For
        /// example, width 340, button width 54, list left 0 and four buttons give a gap of (340 -
        /// 216 - 0) / 3 = 41, so the buttons sit at 0, 95, 190 and 285.
        /// </summary>
        private void ListButtonControl_Resize(object sender, EventArgs e)
        {
            Size = ((Control)sender).ClientSize;
            listData.Width = ClientSize.Width - 2;
            listData.Height = ClientSize.Height - listData.Top - btnAdd.Height * 2;
            btnAdd.Top = listData.Top + listData.Height + btnAdd.Height;
            btnEdit.Top = btnAdd.Top;
            btnDelete.Top = btnAdd.Top;
            btnView.Top = btnAdd.Top;

            int nButtons = 0;
            int nB1 = 0;
            int nB2 = 0;
            int nB3 = 0;
            int nB4 = 0;
            if (btnAdd.Visible) nB1 = ++nButtons;
            if (btnEdit.Visible) nB2 = ++nButtons;
            if (btnDelete.Visible) nB3 = ++nButtons;
            if (btnView.Visible) nB4 = ++nButtons;

            int w = btnAdd.Width;
            int buttonPos;
            // One visible button, or none, is centered: with width 340 and button width 54, the
            // position is (340 - 54) / 2 = 143.
            if (nButtons <= 1)
                buttonPos = (Width - w) / 2;
            else buttonPos = listData.Left;
            int d = 0;
            // calculate space available for spacing buttons
            if (nButtons > 1)
                d = (Width - (w * nButtons) - buttonPos * 2) / (nButtons - 1);
            // A hidden button has rank 0, so Math.Max keeps it at the start position instead of a
            // negative offset.
            btnAdd.Left = buttonPos + Math.Max(0, (nB1 - 1) * (w + d));
            btnEdit.Left = buttonPos + Math.Max(0, (nB2 - 1) * (w + d));
            btnDelete.Left = buttonPos + Math.Max(0, (nB3 - 1) * (w + d));
            btnView.Left = buttonPos + Math.Max(0, (nB4 - 1) * (w + d));
        }

        /// <summary>
        /// Lets the host decide whether Delete is enabled for a new selection by setting Allowed on
        /// the passed arguments; several handlers share one argument object, so whichever sets
        /// Allowed last decides.
        /// </summary>
        public event AskAllowedEventHandler AskDeleteAllowed;
        protected virtual void OnAskDeleteAllowed(AskAllowedEventArgs e)
        {
            if (AskDeleteAllowed != null)
                AskDeleteAllowed(this, e);
        }

        public event AskAllowedEventHandler AskEditAllowed;
        protected virtual void OnAskEditAllowed(AskAllowedEventArgs e)
        {
            if (AskEditAllowed != null)
                AskEditAllowed(this, e);
        }

        /// <summary>
        /// Raised only for a non-null selection and before the allowed queries, so a handler can
        /// prepare state that those queries use.
        /// </summary>
        public event EventHandler ListSelectedIndexChanged;
        protected virtual void OnListSelectedIndexChanged(object sender, EventArgs e)
        {
            if (ListSelectedIndexChanged != null)
                ListSelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// With no subscriber, a click shows a "not implemented" notice instead of doing nothing;
        /// sender is the clicked button, not this control. The Edit, Delete and View methods below
        /// follow the same pattern.
        /// </summary>
        public event EventHandler AddClicked;
        protected virtual void OnAddClicked(object sender, EventArgs e)
        {
            if (AddClicked != null)
                AddClicked(sender, e);
            else
                MeldeVex.Core.Forms.MessageBox.Show("Add is not implemented yet!");
        }

        public event EventHandler EditClicked;
        protected virtual void OnEditClicked(object sender, EventArgs e)
        {
            if (EditClicked != null)
                EditClicked(sender, e);
            else
                MeldeVex.Core.Forms.MessageBox.Show("Edit is not implemented yet!");
        }

        public event EventHandler DeleteClicked;
        protected virtual void OnDeleteClicked(object sender, EventArgs e)
        {
            if (DeleteClicked != null)
                DeleteClicked(sender, e);
            else
                MeldeVex.Core.Forms.MessageBox.Show("Delete is not implemented yet!");
        }

        public event EventHandler ViewClicked;
        protected virtual void OnViewClicked(object sender, EventArgs e)
        {
            if (ViewClicked != null)
                ViewClicked(sender, e);
            else
                MeldeVex.Core.Forms.MessageBox.Show("View is not implemented yet!");
        }


        /// <summary>
        /// A cleared selection disables View, Edit and Delete. A real selection asks the host
        /// separately about Delete and Edit, each with fresh arguments so one answer can't leak
        /// into the other, and gives View back its EnableViewButton state.
        /// </summary>
        private void listData_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listData.SelectedItem == null)
            {
                btnView.Enabled = false;
                btnEdit.Enabled = false;
                btnDelete.Enabled = false;
            }
            else
            {
                OnListSelectedIndexChanged(sender, e);
                btnView.Enabled = EnableViewButton;
                AskAllowedEventArgs arg = new AskAllowedEventArgs();
                OnAskDeleteAllowed(arg);
                btnDelete.Enabled = arg.Allowed;

                AskAllowedEventArgs arg1 = new AskAllowedEventArgs();
                OnAskEditAllowed(arg1);
                btnEdit.Enabled = arg1.Allowed;
            }
        }

        /// <summary>
        /// Each click handler only forwards to its virtual On method, so a subclass can change a
        /// button's behavior without rewiring the designer handlers.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            OnAddClicked(sender, e);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            OnEditClicked(sender, e);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            OnDeleteClicked(sender, e);
        }

        private void btnView_Click(object sender, EventArgs e)
        {
            OnViewClicked(sender, e);
        }

    }

}
