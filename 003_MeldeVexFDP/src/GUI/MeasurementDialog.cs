/*
 * Fills a two-column table of labels and editors from a logger's FDPProperties. Settings then
 * builds a new FDPProperties from the editors. The constructor clamps or replaces stored values
 * the editors cannot hold, so out-of-range settings still open. Settings copies type, version,
 * port and serial number from the given properties and takes every other field it sets from the
 * editors.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MeldeVex.FDP.Data;
using MeldeVex.FDP.Driver;

namespace MeldeVex.FDP.GUI
{
    /// <summary>
    /// Measurement settings of a logger; Settings returns an edited copy of the properties it was
    /// given.
    /// </summary>
    public class MeasurementDialog : Core.Forms.CommonDialog
    {
        /// <summary>
        /// Only read here; Settings builds a new object and never writes to this one.
        /// </summary>
        private FDPProperties _Properties;
        private TableLayoutPanel _Table = new TableLayoutPanel();
        private NumericUpDown _SampleRate = new NumericUpDown();
        private ComboBox _Range = new ComboBox();
        private ComboBox _Intervals = new ComboBox();
        private NumericUpDown _Duration = new NumericUpDown();
        private NumericUpDown _Pause = new NumericUpDown();
        private ComboBox _StartMode = new ComboBox();
        private Core.Forms.DateTimePicker _StartTime = new Core.Forms.DateTimePicker();
        private ComboBox _StopMode = new ComboBox();
        private Core.Forms.DateTimePicker _StopTime = new Core.Forms.DateTimePicker();
        private TextBox _Name = new TextBox();
        private TextBox _Description = new TextBox();

        public MeasurementDialog(FDPProperties properties, string title)
        {
            _Properties = properties;
            Text = title;
            _Table.Dock = DockStyle.Fill;
            _Table.ColumnCount = 2;
            _Table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140));
            _Table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Controls.Add(_Table);
            _Table.BringToFront();

            _SampleRate.DecimalPlaces = 1;
            // Sample rate is limited to 0.1–25.5 Hz, with one decimal place.
            _SampleRate.Minimum = 0.1M;
            _SampleRate.Maximum = 25.5M;
            _Range.DropDownStyle = ComboBoxStyle.DropDownList;
            // The items are boxed floats, so setting SelectedItem to 25f matches one of them and
            // the (float) unboxing in Settings succeeds. A boxed double would fail that cast.
            _Range.Items.AddRange(new object[] { 2.5f, 25f });
            _Intervals.DropDownStyle = ComboBoxStyle.DropDownList;
            // Enum values are boxed as their enum type, which the casts in Settings unbox.
            _Intervals.Items.AddRange(Enum.GetValues(typeof(MeasurementIntervalEnum)).Cast<object>().ToArray());
            // Duration and pause keep the default minimum of 0 and go up to 100000 s.
            _Duration.Maximum = _Pause.Maximum = 100000;
            _StartMode.DropDownStyle = ComboBoxStyle.DropDownList;
            _StartMode.Items.AddRange(Enum.GetValues(typeof(StartModeEnum)).Cast<object>().ToArray());
            _StopMode.DropDownStyle = ComboBoxStyle.DropDownList;
            _StopMode.Items.AddRange(Enum.GetValues(typeof(StopModeEnum)).Cast<object>().ToArray());

            // With two columns, each label and then its editor fill one row, so the rows appear in
            // this order.
            AddRow("Sample rate (Hz)", _SampleRate);
            AddRow("Channel 1 range (V)", _Range);
            AddRow("Measurement", _Intervals);
            AddRow("Duration (s)", _Duration);
            AddRow("Pause (s)", _Pause);
            AddRow("Start", _StartMode);
            AddRow("Start time", _StartTime);
            AddRow("Stop", _StopMode);
            AddRow("Stop time", _StopTime);
            AddRow("Location name", _Name);
            AddRow("Description", _Description);
            ClientSize = new System.Drawing.Size(382, 400);

            // Clamped into the editor's range, since NumericUpDown rejects a Value outside it. For
            // example, a stored 50 shows 25.5 and a stored 0 shows 0.1.
            _SampleRate.Value = Math.Min(_SampleRate.Maximum, Math.Max(_SampleRate.Minimum, (decimal)properties.SampleRate));
            // Any range other than exactly 25 shows as 2.5.
            _Range.SelectedItem = properties.Ch1InputRange == 25f ? 25f : 2.5f;
            _Intervals.SelectedItem = properties.MeasIntervals;
            // Negative stored values show as 0.
            _Duration.Value = Math.Max(0, properties.MeasDuration);
            _Pause.Value = Math.Max(0, properties.MeasPause);
            _StartMode.SelectedItem = properties.StartMode;
            // A stored time earlier than the picker's MinDate, such as DateTime.MinValue, is
            // replaced by the current time.
            _StartTime.Value = properties.StartTime < _StartTime.MinDate ? DateTime.Now : properties.StartTime;
            _StopMode.SelectedItem = properties.StopMode;
            _StopTime.Value = properties.StopTime < _StopTime.MinDate ? DateTime.Now : properties.StopTime;
            _Name.Text = properties.Name;
            _Description.Text = properties.Description;
        }

        private void AddRow(string text, Control control)
        {
            control.Dock = DockStyle.Fill;
            _Table.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft });
            _Table.Controls.Add(control);
        }

        /// <summary>
        /// A copy of the given properties with the edited settings.
        /// </summary>
        public FDPProperties Settings
        {
            get
            {
                FDPProperties p = new FDPProperties(_Properties.Type, _Properties.FullVersion, _Properties.Port);
                p.SerialNumber = _Properties.SerialNumber;
                p.SampleRate = (float)_SampleRate.Value;
                p.Ch1InputRange = (float)_Range.SelectedItem;
                p.MeasIntervals = (MeasurementIntervalEnum)_Intervals.SelectedItem;
                // Duration and pause have no decimal places, so the int cast keeps whole seconds.
                p.MeasDuration = (int)_Duration.Value;
                p.MeasPause = (int)_Pause.Value;
                p.StartMode = (StartModeEnum)_StartMode.SelectedItem;
                p.StartTime = _StartTime.Value;
                p.StopMode = (StopModeEnum)_StopMode.SelectedItem;
                p.StopTime = _StopTime.Value;
                p.Name = _Name.Text;
                p.Description = _Description.Text;
                return p;
            }
        }
    }
}
