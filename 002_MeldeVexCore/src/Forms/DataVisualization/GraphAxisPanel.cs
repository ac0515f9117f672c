/*
 * Edits one GraphAxis through a small form covering limits, auto scaling, logarithmic mode, axis
 * crossing and major grid interval. Setting Axis runs DataBind, which copies the axis into the
 * controls. After that, each text box re-parses into a nullable field on every change, with null
 * meaning the text is unusable. The limit boxes write back to the axis's log or linear pair when
 * they lose focus; auto flags, crossing and grid reach the axis only in Apply, which expects the
 * state that Validating accepts. ValueChanged reports user edits, and most handlers raise it only
 * while their control has focus, so DataBind's own writes stay quiet.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MeldeVex.Core.Forms.DataVisualization
{
    public partial class GraphAxisPanel : UserControl
    {
        /// <summary>
        /// The axis being edited. It stays null until the Axis setter runs, and nearly every
        /// handler dereferences it, so Axis must be set before the user can touch the panel.
        /// Logarithmic mode and the log or linear limits are written into it at once; the rest
        /// waits for Apply.
        /// </summary>
        GraphAxis _Axis;
        public event EventHandler ValueChanged;

        /// <summary>
        /// Each holds the last value parsed from its text box, or null when the text does not
        /// parse. Validating, Apply and the Leave handlers read them instead of the text.
        /// </summary>
        double? _Crossing;
        double? _Maximum;
        double? _Minimum;
        double? _MajorGridInterval;

        public GraphAxisPanel()
        {
            // The handlers are attached only after InitializeComponent, so the designer's setup
            // never runs them while _Axis is null.
            InitializeComponent();

            checkBoxAutoMajorGrid.CheckedChanged += checkBoxAutoGrid_CheckedChanged;
            checkBoxLog.CheckedChanged += checkBoxLog_CheckedChanged;
            checkBoxAuto.CheckedChanged += checkBoxAuto_CheckedChanged;
            checkBoxAutoCrossing.CheckedChanged += checkBoxAutoIntersec_CheckedChanged;

            this.Validating += GraphAxisPanel_Validating;

            textBoxMaximum.TextChanged += textBoxMaximum_TextChanged;
            textBoxMaximum.Leave += textBoxMaximum_Leave;
            textBoxMinimum.TextChanged += textBoxMinimum_TextChanged;
            textBoxMinimum.Leave += textBoxMinimum_Leave;
            textBoxCrossing.TextChanged += textBoxCrossing_TextChanged;
            textBoxMajorGridInterval.TextChanged += textBoxInterval_TextChanged;
        }

        #region User events

        /// <summary>
        /// Commits the parsed minimum to the axis and reformats the box. Invalid text leaves null,
        /// so the axis keeps its old limit and Validating blocks leaving the panel.
        /// </summary>
        private void textBoxMinimum_Leave(object sender, EventArgs e)
        {
            if (_Minimum.HasValue)
                Minimum = _Minimum.Value;
        }

        private void textBoxMaximum_Leave(object sender, EventArgs e)
        {
            if (_Maximum.HasValue)
                Maximum = _Maximum.Value;
        }

        private void textBoxInterval_TextChanged(object sender, EventArgs e)
        {
            double result;
            // Uses the current culture, matching the formatting DataBind writes into the box.
            if (double.TryParse(textBoxMajorGridInterval.Text, out result))
                _MajorGridInterval = result;
            else
                _MajorGridInterval = null;

            // Programmatic text updates arrive while the box has no focus, so they refresh the
            // field without reporting an edit.
            if (textBoxMajorGridInterval.Focused)
                OnValueChanged();
        }

        private void textBoxCrossing_TextChanged(object sender, EventArgs e)
        {
            double result;
            if (double.TryParse(textBoxCrossing.Text, out result))
                _Crossing = result;
            else
                _Crossing = null;

            if (textBoxCrossing.Focused)
                OnValueChanged();
        }

        private void textBoxMinimum_TextChanged(object sender, EventArgs e)
        {
            double result;

            // The negative check follows checkBoxLog, not _Axis, and accepts zero. Example: in log
            // mode "-1" gives null, while "0" gives 0 and is refused only later by Validating.
            if (double.TryParse(textBoxMinimum.Text, out result) &&
                (checkBoxLog.Checked == false || result >= 0))
                _Minimum = result;
            else
                _Minimum = null;

            if (textBoxMinimum.Focused)
                OnValueChanged();
        }

        private void textBoxMaximum_TextChanged(object sender, EventArgs e)
        {
            double result;

            if (double.TryParse(textBoxMaximum.Text, out result) &&
                (checkBoxLog.Checked == false || result >= 0))
                _Maximum = result;
            else
                _Maximum = null;

            if (textBoxMaximum.Focused)
                OnValueChanged();
        }

        void GraphAxisPanel_Validating(object sender, CancelEventArgs e)
        {
            // Leaving the panel is blocked unless one of two cases holds. Either auto scaling is
            // on and both crossing and grid interval parsed, or min and max both parsed with max
            // above min, and both above zero when logarithmic. Example: log with min 0, max 10 is
            // refused even though the text boxes accept 0. A manual crossing or grid interval
            // must parse in either case.
            e.Cancel = !(
                (checkBoxAutoCrossing.Checked || _Crossing.HasValue) &&
                (checkBoxAutoMajorGrid.Checked || _MajorGridInterval.HasValue) && (
                (_Crossing.HasValue && _MajorGridInterval.HasValue && checkBoxAuto.Checked) ||
                (_Maximum.HasValue &&
                _Minimum.HasValue &&
                _Maximum.Value > _Minimum.Value &&
                (checkBoxLog.Checked == false ||
                (checkBoxLog.Checked &&
                    _Maximum.HasValue && _Maximum.Value > 0 &&
                    _Minimum.HasValue && _Minimum.Value > 0)))));
        }

        /// <summary>
        /// Switches the axis mode first, so DataBind refills the limit boxes from the log or linear
        /// pair.
        /// </summary>
        void checkBoxLog_CheckedChanged(object sender, EventArgs e)
        {
            _Axis.Logarithmic = checkBoxLog.Checked;
            DataBind();

            // This runs after DataBind, which would otherwise reset the grid box from the axis.
            // Log mode always forces auto grid, and SetControlState then locks that box.
            if (checkBoxLog.Checked)
                checkBoxAutoMajorGrid.Checked = true;

            if (checkBoxLog.Focused)
                OnValueChanged();
        }

        void checkBoxAuto_CheckedChanged(object sender, EventArgs e)
        {
            SetControlState();
            if (checkBoxAuto.Focused)
                OnValueChanged();
        }
        /// <summary>
        /// Unlike checkBoxAuto, these two raise ValueChanged with no focus check, so the changes
        /// DataBind makes to them are reported too.
        /// </summary>
        void checkBoxAutoIntersec_CheckedChanged(object sender, EventArgs e)
        {
            SetControlState();
            OnValueChanged();
        }

        void checkBoxAutoGrid_CheckedChanged(object sender, EventArgs e)
        {
            SetControlState();
            OnValueChanged();
        }
        #endregion

        /// <summary>
        /// Routes the last parsed maximum into the log or linear limit according to the axis mode.
        /// Callers check _Maximum.HasValue first, because .Value throws on null.
        /// </summary>
        double Maximum
        {
            set
            {
                if (_Axis.Logarithmic)
                    LogMaximum = _Maximum.Value;
                else
                    LinearMaximum = _Maximum.Value;
            }
        }

        double Minimum
        {
            set
            {
                if (_Axis.Logarithmic)
                    LogMinimum = _Minimum.Value;
                else
                    LinearMinimum = _Minimum.Value;
            }
        }

        /// <summary>
        /// Always stores the value, but shows it only in log mode. Example: 0.5 is shown as
        /// "0.500", and TextChanged then parses that back into _Minimum.
        /// </summary>
        double LogMinimum
        {
            set
            {
                _Axis.LogMinimum = value;

                if (_Axis.Logarithmic == true)
                    textBoxMinimum.Text = _Axis.LogMinimum.ToString("F3");
            }
        }

        double LogMaximum
        {
            set
            {
                _Axis.LogMaximum = value;

                if (_Axis.Logarithmic == true)
                    textBoxMaximum.Text = _Axis.LogMaximum.ToString("F3");
            }
            get { return _Axis.LogMaximum; }
        }

        /// <summary>
        /// Linear limits are shown through the axis's ValueDefinition instead of a fixed
        /// three-decimal format.
        /// </summary>
        double LinearMaximum
        {
            set
            {
                _Axis.LinearMaximum = value;

                if (_Axis.Logarithmic == false)
                    textBoxMaximum.Text = _Axis.ValueDefinition.ToString(_Axis.LinearMaximum);
            }
            get { return _Axis.LinearMaximum; }
        }

        double LinearMinimum
        {
            set
            {
                _Axis.LinearMinimum = value;

                if (_Axis.Logarithmic == false)
                    textBoxMinimum.Text = _Axis.ValueDefinition.ToString(_Axis.LinearMinimum);
            }
        }

        /// <summary>
        /// Write-only; assigning an axis immediately loads it into every control.
        /// </summary>
        public GraphAxis Axis
        {
            set
            {
                _Axis = value;
                DataBind();
            }
        }

        #region Public Controls
        /// <summary>
        /// These give a host form direct access to the inner group boxes, check boxes and interval
        /// label.
        /// </summary>
        public GroupBox gbxAxis { get { return this.groupBoxAxis; } }
        public GroupBox gbxIntersection { get { return this.groupBoxIntersection; } }
        public GroupBox gbxGrid { get { return this.groupBoxGrid; } }
        public CheckBox cbxAutoAxis { get { return this.checkBoxAuto; } }
        public CheckBox cbxLogarithmic { get { return this.checkBoxLog; } }
        public CheckBox cbxAutoIntersection { get { return this.checkBoxAutoCrossing; } }
        public CheckBox cbxAutoGrid { get { return this.checkBoxAutoMajorGrid; } }
        public Label labelGridInterval { get { return this.labelMajorGridInterval; } }
        #endregion

        void DataBind()
        {
            // The single Auto box is checked when either the minimum or the maximum auto flag of
            // the current mode is set.
            checkBoxAuto.Checked = _Axis.Logarithmic ? (_Axis.AutoScaleLogMinimum | _Axis.AutoScaleLogMaximum) : (_Axis.AutoScaleLinearMaximum | _Axis.AutoScaleLinearMinimum);

            // The log and linear setters each write back the same value, but only the active
            // mode's pair reaches the text boxes, so this order does not decide what is shown.
            this.LogMaximum = _Axis.LogMaximum;
            this.LogMinimum = _Axis.LogMinimum;
            this.LinearMaximum = _Axis.LinearMaximum;
            this.LinearMinimum = _Axis.LinearMinimum;

            checkBoxAutoCrossing.Checked = _Axis.AutoScaleCrossing;
            textBoxCrossing.Text = _Axis.ValueDefinition.ToString(_Axis.Crossing);
            // This is set directly because setting unchanged text raises no TextChanged, and it
            // keeps the exact value rather than the formatted one.
            _Crossing = _Axis.Crossing;

            checkBoxAutoMajorGrid.Checked = _Axis.AutoScaleMajorGrid;

            this.labelUnitMax.Text = _Axis.ValueDefinition.Unit;
            this.labelUnitMin.Text = _Axis.ValueDefinition.Unit;
            this.labelIntervalUnit.Text = _Axis.ValueDefinition.Unit;

            textBoxMajorGridInterval.Text = _Axis.MajorGrid.Interval.ToString();
            // The box shows MajorGrid.Interval, but the cached value comes from the axis's own
            // Interval.
            _MajorGridInterval = _Axis.Interval;
            checkBoxLog.Enabled = _Axis.AllowLogarithmic;
            // This is set last. If it changes, the log handler runs DataBind once more, and that
            // nested call finds the box already matching and stops.
            checkBoxLog.Checked = _Axis.Logarithmic;

            SetControlState();
        }

        public void Apply()
        {
            _Axis.Logarithmic = checkBoxLog.Checked;
            // OK by Enter may leave the focus in a limit box whose Leave has not run yet.
            textBoxMinimum_Leave(this, EventArgs.Empty);
            textBoxMaximum_Leave(this, EventArgs.Empty);

            // The auto flags are written both before and after Minimum and Maximum, so the values
            // the axis ends with match checkBoxAuto.
            if (_Axis.Logarithmic)
            {
                _Axis.AutoScaleLogMaximum = checkBoxAuto.Checked;
                _Axis.AutoScaleLogMinimum = checkBoxAuto.Checked;
            }
            else
            {
                _Axis.AutoScaleLinearMaximum = checkBoxAuto.Checked;
                _Axis.AutoScaleLinearMinimum = checkBoxAuto.Checked;
            }

            // Limits are pushed only when the axis's IsLogarithmic agrees with the chosen mode;
            // NaN stands for automatic.
            if (_Axis.IsLogarithmic == _Axis.Logarithmic && _Axis.Logarithmic)
            {
                _Axis.Minimum = checkBoxAuto.Checked ? double.NaN : _Axis.LogMinimum;
                _Axis.Maximum = checkBoxAuto.Checked ? double.NaN : _Axis.LogMaximum;
            }

            if (_Axis.IsLogarithmic == _Axis.Logarithmic && _Axis.Logarithmic == false)
            {
                _Axis.Maximum = checkBoxAuto.Checked ? double.NaN : _Axis.LinearMaximum;
                _Axis.Minimum = checkBoxAuto.Checked ? double.NaN : _Axis.LinearMinimum;
            }

            if (_Axis.Logarithmic)
            {
                _Axis.AutoScaleLogMaximum = checkBoxAuto.Checked;
                _Axis.AutoScaleLogMinimum = checkBoxAuto.Checked;
            }
            else
            {
                _Axis.AutoScaleLinearMaximum = checkBoxAuto.Checked;
                _Axis.AutoScaleLinearMinimum = checkBoxAuto.Checked;
            }

            _Axis.AutoScaleCrossing = checkBoxAutoCrossing.Checked;
            // Validating makes sure a manual crossing parsed.
            _Axis.Crossing = _Axis.AutoScaleCrossing ? double.NaN : _Crossing.Value;

            _Axis.AutoScaleMajorGrid = checkBoxAutoMajorGrid.Checked;

            if (checkBoxAutoMajorGrid.Checked)
            {
                _Axis.AutoScaleMajorGrid = true;
                _Axis.MajorGrid.Interval = double.NaN;
                // Auto grid clears both intervals to NaN and resets the interval type.
                _Axis.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.NotSet;
                _Axis.Interval = double.NaN;
            }
            else
            {
                _Axis.AutoScaleMajorGrid = false;
                // Validating makes sure a manual interval parsed.
                _Axis.MajorGrid.Interval = _MajorGridInterval.Value;
                _Axis.Interval = _MajorGridInterval.Value;
            }
            // Notifies the axis's own listeners only after every field is written.
            _Axis.OnValueChanged();
        }

        void OnValueChanged()
        {
            // The null check covers a panel with no subscribers.
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        void SetControlState()
        {
            this.labelMax.Enabled = this.checkBoxAuto.Checked == false;
            this.labelMin.Enabled = this.checkBoxAuto.Checked == false;

            this.textBoxMaximum.Enabled = this.checkBoxAuto.Checked == false;
            this.textBoxMinimum.Enabled = this.checkBoxAuto.Checked == false;

            this.labelUnitMax.Enabled = this.checkBoxAuto.Checked == false;
            this.labelUnitMin.Enabled = this.checkBoxAuto.Checked == false;


            // Crossing controls need AllowCrossing as well as an unchecked Auto box. Example: with
            // AllowCrossing false, all three stay disabled whatever the box holds.
            this.checkBoxAutoCrossing.Enabled = _Axis.AllowCrossing;
            this.labelCrossing.Enabled =
                _Axis.AllowCrossing &&
                this.checkBoxAutoCrossing.Checked == false;

            this.textBoxCrossing.Enabled =
                _Axis.AllowCrossing &&
                this.checkBoxAutoCrossing.Checked == false;

            this.labelMajorGridInterval.Enabled = this.checkBoxAutoMajorGrid.Checked == false;

            this.textBoxMajorGridInterval.Enabled = this.checkBoxAutoMajorGrid.Checked == false;
            // The auto grid box is locked while log is checked, because the log handler has
            // already forced it on.
            this.checkBoxAutoMajorGrid.Enabled = this.checkBoxLog.Checked == false;
        }
    }
}
