using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using MeldeVex.FDP.Data;
using MeldeVex.FDP.Driver;
using MeldeVex.FDP.GUI;
using Xunit;

namespace FDP02.Tests
{
    /// <summary>
    /// The main window against the logger stand-in that stubs/run.sh starts (FDP_STUB_PORT).
    /// </summary>
    [Collection("App")]
    public class LoggerTests
    {
        private readonly AppFixture _App;

        public LoggerTests(AppFixture app)
        {
            _App = app;
        }

        private Handler Handler { get { return _App.Form.Handler; } }

        /// <summary>
        /// Clicks a menu command without waiting, since it may open a modal dialog.
        /// </summary>
        private void Menu(string text)
        {
            ToolStripItem item = _App.Run(() => _App.Form.MainMenuStrip.Items.Cast<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).First(i => i.Text.Replace("&", "") == text));
            _App.Form.BeginInvoke(new Action(item.PerformClick));
        }

        private T WaitForDialog<T>() where T : Form
        {
            _App.WaitFor(() => AppFixture.OpenForm<T>() != null);
            return AppFixture.OpenForm<T>();
        }

        private void Connect()
        {
            if (_App.Run(() => Handler.IsConnected))
                return;
            DevicePanel devices = AppFixture.Find<DevicePanel>(_App.Form);
            _App.Run(delegate { devices.ButtonScan.PerformClick(); });
            _App.WaitFor(() => Handler.IsDisconnected && devices.DeviceListView.Items.Count == 1);
            _App.Run(delegate { devices.ButtonConnect.PerformClick(); });
            WaitForConnection(devices);
        }

        /// <summary>
        /// Waits until the window shows the connected logger's properties and its polled state.
        /// </summary>
        private void WaitForConnection(DevicePanel devices)
        {
            PropertyGrid grid = AppFixture.Find<PropertyGrid>(AppFixture.Find<StatusPanel>(_App.Form));
            _App.WaitFor(() => Handler.IsConnected && grid.SelectedObject == Handler.ConnectedFDP && devices.LabelStatus.Text != "Connected");
        }

        [Fact]
        public void ScanAndConnect_FillTheListAndTheProperties()
        {
            Connect();

            FDPProperties fdp = Handler.ConnectedFDP;
            Assert.Equal(new[] { fdp }, Handler.FDPProperties);
            Assert.Equal("FDP-02", fdp.Type);
            Assert.Equal("1.05", fdp.Version);
            Assert.Equal(Environment.GetEnvironmentVariable("FDP_STUB_PORT"), fdp.Port);
            Assert.Equal("02104711", fdp.SerialNumber);
            Assert.Equal(new object[] { 2.5f, 3.62f.ToString("F01"), "2025-09-15" }, new object[] { fdp.Ch1InputRange, fdp.Power, fdp.Calibration });
            Assert.EndsWith(" kB", fdp.AvailableMemory);
            Assert.True(fdp.Connected);
            // The stand-in logs each command it gets; the connect sends these in this order.
            string log = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("FDP_STUB_DIR"), "logger.log"));
            Assert.Contains(string.Join("\n", new[] { "baud 115200", "echo off", "getmeasinfo -s", "serialno", "configmeas -s",
                "measplan -s", "getdcin", "getcalibdate", "name -s" }.Select(c => "FDPLogger: " + c)), log);
            PropertyGrid grid = AppFixture.Find<PropertyGrid>(AppFixture.Find<StatusPanel>(_App.Form));
            Assert.Same(fdp, _App.Run(() => grid.SelectedObject));
        }

        [Fact]
        public void Upload_PlotsTheStoredSetAndBacksItUp()
        {
            Connect();
            int plots = _App.Run(() => _App.Form.MdiChildren.Length);
            Menu("Upload...");
            CatalogDialog dialog = WaitForDialog<CatalogDialog>();
            ListView list = AppFixture.Find<ListView>(dialog);
            _App.Run(delegate
            {
                foreach (ListViewItem item in list.Items)
                    item.Checked = ((Catalog)item.Tag).Time == DateTime.Today.AddDays(-1).AddHours(10);
                dialog.AcceptButton.PerformClick();
            });
            _App.WaitFor(() => _App.Form.MdiChildren.Length == plots + 1);

            FormPlotter plot = (FormPlotter)_App.Run(() => _App.Form.ActiveMdiChild);
            float[] expected = Enumerable.Range(0, 600).Select(i => i / 10.0).SelectMany(t => new[]
                { (float)(0.8 * 2.5f * Math.Sin(2 * Math.PI * t / 20.0)), (float)(0.004 * (t % 30.0) / 30.0 - 0.002) }).ToArray();
            Assert.Equal(expected, _App.Run(() => plot.PlotData));
            FileSupport backup = new FileSupport();
            Assert.True(backup.Read(Path.Combine(UserSettings.BackupFolder, plot.FileName)));
            Assert.Equal(expected.Where((v, i) => i % 2 == 0), backup.Data[0], new FloatComparer());
            _App.Run(delegate { plot.Close(); });
        }

        [Fact]
        public void LivePlot_DeliversValuesUntilStopped()
        {
            Connect();
            Menu("Start live plot");
            _App.WaitFor(() => _App.Form.ActiveMdiChild is FormPlotter && ((FormPlotter)_App.Form.ActiveMdiChild).PlotData.Length >= 20);
            FormPlotter plot = (FormPlotter)_App.Run(() => _App.Form.ActiveMdiChild);
            Assert.All(_App.Run(() => plot.PlotData), v => Assert.InRange(v, -5f, 5f));

            Menu("Stop live plot");
            ToolStripItem stopLive = Field<ToolStripItem>(_App.Form, "menuStopLive");
            _App.WaitFor(() => !Handler.IsPlotting && !stopLive.Enabled);
            int count = _App.Run(() => plot.PlotData.Length);
            System.Threading.Thread.Sleep(1000);
            Assert.InRange(_App.Run(() => plot.PlotData.Length), count, count + 2);
            _App.Run(delegate { plot.Close(); });
        }

        [Fact]
        public void StartAndStopMeasurement_PlanReachesTheLoggerAndASetIsAdded()
        {
            Connect();
            int sets = Handler.ConnectedFDP.MeasurementSets;
            Menu("Start measurement...");
            MeasurementDialog dialog = WaitForDialog<MeasurementDialog>();
            _App.Run(delegate
            {
                Field<NumericUpDown>(dialog, "_SampleRate").Value = 5;
                Field<ComboBox>(dialog, "_Intervals").SelectedItem = MeasurementIntervalEnum.Interval;
                Field<NumericUpDown>(dialog, "_Duration").Value = 30;
                Field<NumericUpDown>(dialog, "_Pause").Value = 15;
                Field<TextBox>(dialog, "_Name").Text = "Hall 2";
                Field<TextBox>(dialog, "_Description").Text = "North wall";
                dialog.AcceptButton.PerformClick();
            });
            _App.WaitFor(() => Handler.IsMeasuring);
            Menu("Stop measurement");
            _App.WaitFor(() => !Handler.IsMeasuring);

            DevicePanel devices = AppFixture.Find<DevicePanel>(_App.Form);
            _App.Run(delegate { devices.ButtonConnect.PerformClick(); });
            PropertyGrid grid = AppFixture.Find<PropertyGrid>(AppFixture.Find<StatusPanel>(_App.Form));
            _App.WaitFor(() => Handler.IsDisconnected && grid.SelectedObject == null);
            Assert.False(devices.SelectedFDP.Connected);
            _App.Run(delegate { devices.ButtonConnect.PerformClick(); });
            WaitForConnection(devices);

            FDPProperties fdp = Handler.ConnectedFDP;
            Assert.Equal(5f, fdp.SampleRate);
            Assert.Equal(MeasurementIntervalEnum.Interval, fdp.MeasIntervals);
            Assert.Equal(30, fdp.MeasDuration);
            Assert.Equal(15, fdp.MeasPause);
            Assert.Equal("Hall 2", fdp.Name);
            Assert.Equal("North wall", fdp.Description);
            Assert.Equal(sets + 1, fdp.MeasurementSets);
        }

        [Fact]
        public void SilentLogger_GivesACommunicationError()
        {
            Connect();
            string mute = Environment.GetEnvironmentVariable("FDP_LOGGER_MUTE");
            File.WriteAllText(mute, "");
            try
            {
                Menu("Refresh measurement info");
                _App.WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == "Communication error"));
            }
            finally
            {
                File.Delete(mute);
                _App.Run(delegate { Application.OpenForms.Cast<Form>().First(f => f.Text == "Communication error").Close(); });
            }
        }

        /// <summary>
        /// FileSupport reads a stored 0 back as 2^-127.
        /// </summary>
        private class FloatComparer : System.Collections.Generic.IEqualityComparer<float>
        {
            public bool Equals(float x, float y) { return Math.Abs(x - y) < 1e-30; }
            public int GetHashCode(float v) { return 0; }
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
