/*
 * UI tests that drive the real main window against a logger process whose port is given in
 * FDP_STUB_PORT. They share one AppFixture through the App collection. The window is read and
 * operated through _App.Run, _App.WaitFor and BeginInvoke, and each wait polls for a visible
 * result. Connect and Disconnect leave the shared window in a known state, so every test can start
 * with Connect whatever the previous test left. Tests also read the logger's command log, edit the
 * serial port registry entry and create a mute file to control what the logger sees.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.Win32;

using MeldeVex.FDP.Data;
using MeldeVex.FDP.Driver;
using MeldeVex.FDP.Forms.DataVisualization;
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
        /// <summary>
        /// Shared by every test in the App collection. Window state such as the connection and open
        /// plots carries over from one test to the next.
        /// </summary>
        private readonly AppFixture _App;

        public LoggerTests(AppFixture app)
        {
            _App = app;
        }

        private Handler Handler { get { return _App.Form.Handler; } }

        /// <summary>
        /// The property grid inside the window's StatusPanel. It shows the connected logger's
        /// properties and is cleared on disconnect.
        /// </summary>
        private PropertyGrid Grid { get { return AppFixture.Find<PropertyGrid>(AppFixture.Find<StatusPanel>(_App.Form)); } }

        /// <summary>
        /// Clicks a menu command without waiting, since it may open a modal dialog.
        /// </summary>
        private void Menu(string text)
        {
            // Searches the drop-down items of every top menu and matches their text with the &
            // accelerator marks removed. The first match wins.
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
            // Does nothing if a previous test left the logger connected.
            if (_App.Run(() => Handler.IsConnected))
                return;
            DevicePanel devices = AppFixture.Find<DevicePanel>(_App.Form);
            _App.Run(delegate { devices.ButtonScan.PerformClick(); });
            // The scan is done when the handler is disconnected again and exactly one device is
            // listed.
            _App.WaitFor(() => Handler.IsDisconnected && devices.DeviceListView.Items.Count == 1);
            _App.Run(delegate { devices.ButtonConnect.PerformClick(); });
            WaitForConnection(devices);
        }

        /// <summary>
        /// Disconnects and waits until the window has handled it.
        /// </summary>
        private DevicePanel Disconnect()
        {
            DevicePanel devices = AppFixture.Find<DevicePanel>(_App.Form);
            // The same button connects and disconnects; here it is clicked while connected.
            _App.Run(delegate { devices.ButtonConnect.PerformClick(); });
            _App.WaitFor(() => Handler.IsDisconnected && Grid.SelectedObject == null);
            return devices;
        }

        /// <summary>
        /// Waits until the window shows the connected logger's properties and its polled state.
        /// </summary>
        private void WaitForConnection(DevicePanel devices)
        {
            // The label must have moved past Connected, which shows that the first status poll has
            // reached the window.
            _App.WaitFor(() => Handler.IsConnected && Grid.SelectedObject == Handler.ConnectedFDP && devices.LabelStatus.Text != "Connected");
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
            // Power is a string with one decimal, formatted in the current culture as
            // 3.62f.ToString("F01") would be.
            Assert.Equal(new object[] { 2.5f, 3.62f.ToString("F01"), "2025-09-15" }, new object[] { fdp.Ch1InputRange, fdp.Power, fdp.Calibration });
            Assert.EndsWith(" kB", fdp.AvailableMemory);
            Assert.True(fdp.Connected);
            // The stand-in logs each command it gets; the connect sends these in this order.
            string log = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("FDP_STUB_DIR"), "logger.log"));
            // Joined with \n, so Contains checks that these commands appear as consecutive lines
            // in this exact order.
            Assert.Contains(string.Join("\n", new[] { "baud 115200", "echo off", "getmeasinfo -s", "serialno", "configmeas -s",
                "measplan -s", "getdcin", "getcalibdate", "name -s" }.Select(c => "FDPLogger: " + c)), log);
            Assert.Same(fdp, _App.Run(() => Grid.SelectedObject));
            // Tile view shows a sub-item's text only where its column exists.
            ListView list = AppFixture.Find<DevicePanel>(_App.Form).DeviceListView;
            // In tile view, a sub-item with no matching column would not be shown, so every
            // sub-item needs a column.
            Assert.True(_App.Run(() => list.Columns.Count >= list.Items[0].SubItems.Count));

            // A scan while connected disconnects first.
            DevicePanel devices = AppFixture.Find<DevicePanel>(_App.Form);
            _App.Run(() => Handler.ScanPorts());
            // Rescanning creates new FDPProperties objects: the old one is marked not connected
            // and the selection is a different instance.
            _App.WaitFor(() => Handler.IsDisconnected && !fdp.Connected && devices.SelectedFDP != null && devices.SelectedFDP != fdp);

            // A port that is gone since the scan is refused, and one that no longer opens ends the scan.
            _App.Run(delegate { Handler.Connect(new FDPProperties(fdp.Type, fdp.FullVersion, fdp.Port + "9")); });
            _App.WaitFor(() => AppFixture.OpenForm("Connect") != null);
            _App.Run(delegate { AppFixture.OpenForm("Connect").Close(); });
            // Opening HKLM for writing needs administrator rights. Single requires exactly one
            // serial port entry.
            using (RegistryKey ports = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM", true))
            {
                string name = ports.GetValueNames().Single();
                ports.SetValue(name, fdp.Port + "9");
                ports.Flush();
                try
                {
                    // With the only port renamed to one that can't be opened, the scan finds no
                    // logger and stays disconnected.
                    Assert.Equal(0, _App.Run(() => Handler.ScanPorts()));
                    Assert.True(Handler.IsDisconnected);
                }
                finally
                {
                    // The finally block puts the port name back so later tests can connect.
                    ports.SetValue(name, fdp.Port);
                    ports.Flush();
                }
            }
        }

        /// <summary>
        /// Uploads the stand-in's first set (600 readings at 10 Hz, yesterday 10:00).
        /// </summary>
        private FormPlotter UploadFirstSet()
        {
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
            // The upload is done once one more MDI child exists than before.
            _App.WaitFor(() => _App.Form.MdiChildren.Length == plots + 1);
            return (FormPlotter)_App.Run(() => _App.Form.ActiveMdiChild);
        }

        /// <summary>
        /// Sets the guides near the plot's start, exports the clip into a file as a user would and
        /// returns its lines, split into cells.
        /// </summary>
        private string[][] ExportClip(FormPlotter plot)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            _App.Run(delegate
            {
                FDPGraph graph = AppFixture.Find<FDPGraph>(plot);
                Rectangle r = graph.PlotArea(graph.GraphAreaChannel1);
                // A left click at 1% and a right click at 5% of the channel 1 plot width set the
                // two guides. The clicks use PlotterTests.Click.
                PlotterTests.Click(graph, MouseButtons.Left, r.X + r.Width / 100, r.Y + 10);
                PlotterTests.Click(graph, MouseButtons.Right, r.X + r.Width / 20, r.Y + 10);
            });
            _App.Form.BeginInvoke(new Action(plot.ExportClip));
            _App.WaitFor(() => AppFixture.OpenForm("Select filename for clip export") != null);
            _App.Run(delegate
            {
                Form dialog = AppFixture.OpenForm("Select filename for clip export");
                // The save dialog's file name box is found by its suggested .csv name and replaced
                // with the temporary path.
                AppFixture.Find<ComboBox>(dialog, c => c.Text.EndsWith(".csv")).Text = file;
                AppFixture.Find<Button>(dialog, b => b.Text.Replace("&", "") == "Save").PerformClick();
            });
            _App.WaitFor(() => AppFixture.OpenForm("Clip Export") != null);
            // The Clip Export message box must be closed before the file is read.
            _App.Run(delegate { AppFixture.OpenForm("Clip Export").Close(); });
            string sep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            string[][] cells = File.ReadAllLines(file).Select(l => l.Split(new[] { sep }, StringSplitOptions.None)).ToArray();
            File.Delete(file);
            return cells;
        }

        [Fact]
        public void Upload_PlotsTheStoredSetAndBacksItUp()
        {
            Connect();
            FormPlotter plot = UploadFirstSet();
            // Sample i is at t = i/10 s. Channel 1 is a sine with amplitude 0.8 x 2.5 = 2 and a 20
            // s period. Channel 2 rises from -0.002 to +0.002 over each 30 s. PlotData holds the
            // two channels interleaved.
            float[] expected = Enumerable.Range(0, 600).Select(i => i / 10.0).SelectMany(t => new[]
                { (float)(0.8 * 2.5f * Math.Sin(2 * Math.PI * t / 20.0)), (float)(0.004 * (t % 30.0) / 30.0 - 0.002) }).ToArray();
            Assert.Equal(expected, _App.Run(() => plot.PlotData));
            FileSupport backup = new FileSupport();
            // The upload also writes a backup under UserSettings.BackupFolder with the plot's file
            // name. Its channel 0 must match the even-indexed plot values.
            Assert.True(backup.Read(Path.Combine(UserSettings.BackupFolder, plot.FileName)));
            Assert.Equal(expected.Where((v, i) => i % 2 == 0), backup.Data[0], new FloatComparer());
            _App.Run(delegate { plot.Close(); });
        }

        [Fact]
        public void ExportClip_HeaderOfUploadedAndLivePlots()
        {
            Connect();
            FormPlotter uploaded = UploadFirstSet();
            string[][] cells = ExportClip(uploaded);
            // Row 8 cell 2 holds the number of readings.
            Assert.Equal("600", cells[8][2]);
            // 600 readings at 10 Hz last 60 s, so row 7 shows 10:00 plus one minute, the end of
            // the set.
            Assert.Equal(DateTime.Today.AddDays(-1).AddHours(10).AddMinutes(1).ToString(), cells[7][2]);
            _App.Run(delegate { uploaded.Close(); });

            FormPlotter live = StartLivePlot();
            StopLivePlot();
            cells = ExportClip(live);
            // Rows 2, 3, 6, 8 and 9 hold the serial number, full version, start time, reading
            // count and sample rate. PlotData holds two values per reading, so the count is half
            // its length.
            Assert.Equal(new[] { "02104711", Handler.ConnectedFDP.FullVersion, live.PlotStartTime.ToString(), (live.PlotData.Length / 2).ToString(), live.SampleRate.ToString() },
                new[] { cells[2][2], cells[3][2], cells[6][2], cells[8][2], cells[9][2] });
            // At least one data row must carry a channel 2 value in cell 5.
            Assert.Contains(cells.Skip(1), row => row[5] != "");
            _App.Run(delegate { live.Close(); });
        }

        private FormPlotter StartLivePlot()
        {
            Menu("Start live plot");
            // Waits for 20 values, which is ten readings of both channels, so the plot has real
            // data.
            _App.WaitFor(() => _App.Form.ActiveMdiChild is FormPlotter && ((FormPlotter)_App.Form.ActiveMdiChild).PlotData.Length >= 20);
            return (FormPlotter)_App.Run(() => _App.Form.ActiveMdiChild);
        }

        private void StopLivePlot()
        {
            Menu("Stop live plot");
            ToolStripItem stopLive = Field<ToolStripItem>(_App.Form, "menuStopLive");
            // The window disables Stop live plot once stopping has been handled.
            _App.WaitFor(() => !stopLive.Enabled);
        }

        [Fact]
        public void LivePlot_DeliversValuesUntilStopped()
        {
            Connect();
            FormPlotter plot = StartLivePlot();
            // Live values must stay within -5 to 5.
            Assert.All(_App.Run(() => plot.PlotData), v => Assert.InRange(v, -5f, 5f));

            StopLivePlot();
            int count = _App.Run(() => plot.PlotData.Length);
            System.Threading.Thread.Sleep(1000);
            // Allows at most one more pair of values, for a frame that was on its way when the
            // stop was sent.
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
                // The dialog's private fields are set through reflection, so renaming them in
                // MeasurementDialog breaks this test.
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

            // Reconnecting reads the plan back from the logger instead of trusting what the window
            // kept.
            DevicePanel devices = Disconnect();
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
            // Starting and stopping one measurement adds exactly one stored set.
            Assert.Equal(sets + 1, fdp.MeasurementSets);
        }

        [Fact]
        public void SilentLogger_GivesACommunicationError()
        {
            Connect();
            string mute = Environment.GetEnvironmentVariable("FDP_LOGGER_MUTE");
            // The file named in FDP_LOGGER_MUTE makes the logger stop answering for as long as it
            // exists.
            File.WriteAllText(mute, "");
            try
            {
                Menu("Refresh measurement info");
                _App.WaitFor(() => AppFixture.OpenForm("Communication error") != null);
            }
            finally
            {
                // Deleted in finally so that later tests find the logger answering again.
                File.Delete(mute);
                _App.Run(delegate { AppFixture.OpenForm("Communication error").Close(); });
                // Status polling ends with the error; the next test connects afresh.
                Disconnect();
            }
        }

        /// <summary>
        /// Compares floats read back from a file to within 1e-30.
        /// </summary>
        private class FloatComparer : System.Collections.Generic.IEqualityComparer<float>
        {
            /// <summary>
            /// 1e-30 is below any nonzero gap between floats of this size, so in practice this
            /// compares for exact equality.
            /// </summary>
            public bool Equals(float x, float y) { return Math.Abs(x - y) < 1e-30; }
            /// <summary>
            /// A constant hash makes every comparison fall through to Equals.
            /// </summary>
            public int GetHashCode(float v) { return 0; }
        }

        private static T Field<T>(object owner, string name)
        {
            // Reads a private instance field by name.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
