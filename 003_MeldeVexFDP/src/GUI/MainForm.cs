/*
 * The main window creates one Handler and gives it callbacks. It turns the device panel's buttons,
 * the File and Logger menus and the graph panel's controls into calls on the handler or on the
 * active plot window. Callbacks written here that arrive off the UI thread are queued back to it
 * with Marshal before they touch the panels, and UpdateControls then sets buttons, menus and the
 * status label from the handler's state. Uploads, opened files and the live plot each become a
 * FormPlotter MDI child made by NewPlotter. Closing asks the handler to close and waits up to five
 * seconds for its close callback.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MeldeVex.FDP.Data;
using MeldeVex.FDP.Driver;

namespace MeldeVex.FDP.GUI
{
    /// <summary>
    /// Main window: the device, properties and graph panels on the left, plot windows as MDI
    /// children. Driver callbacks arrive on the driver's thread and are marshalled to this one.
    /// </summary>
    public partial class MainForm : Form
    {
        private Handler _Handler;
        /// <summary>
        /// Plot window that receives live samples. It is null while no live plot runs:
        /// menuStartLive_Click sets it, and PlotStoppedCallback clears it.
        /// </summary>
        private FormPlotter _LivePlotter;
        /// <summary>
        /// Signalled by the handler's CloseCallback; OnFormClosed blocks on it.
        /// </summary>
        private ManualResetEvent _Closed = new ManualResetEvent(false);

        public MainForm()
        {
            InitializeComponent();
            _Handler = new Handler();
            // Every callback is assigned before the handler is first used. Status changes and
            // measurement info share PropertiesCallback because both deliver an FDPProperties.
            _Handler.StateChangedCallback = new Callback(UpdateControls);
            _Handler.DetectCallback = new Callback(DetectCallback);
            _Handler.ConnectCallback = new ConnectCallback(ConnectCallback);
            _Handler.DisconnectedCallback = new DisconnectedCallback(DisconnectedCallback);
            _Handler.StatusChangeCallback = new StatusChangeCallback(PropertiesCallback);
            _Handler.MeasurementInfoCallback = new MeasurementInfoCallback(PropertiesCallback);
            _Handler.CatalogsReceivedCallback = new CatalgsReceivedCallback(CatalogsReceivedCallback);
            _Handler.UploadsCallback = new CatalgsReceivedCallback(UploadsCallback);
            _Handler.LiveCallback = new LiveCallback(LiveCallback);
            _Handler.PlotStoppedCallback = new Callback(PlotStoppedCallback);
            _Handler.CommunicationErrorCallBack = new Callback(CommunicationErrorCallBack);
            // Set directly rather than through Marshal. OnFormClosed holds the UI thread in
            // WaitOne, so a queued BeginInvoke would only run after the five-second wait ran out.
            _Handler.CloseCallback = new Callback(delegate { _Closed.Set(); });
            // Progress reports go straight to the device panel's InvokeProgress, without Marshal.
            _Handler.ProgressPortScanCallback = new ProgressCallback(devicePanel.InvokeProgress);
            _Handler.ProgressConnectCallback = new ProgressCallback(devicePanel.InvokeProgress);
            _Handler.ProgressUploadCallback = new ProgressCallback(devicePanel.InvokeProgress);

            devicePanel.ButtonScan.Click += new EventHandler(buttonScan_Click);
            devicePanel.ButtonConnect.Click += new EventHandler(buttonConnect_Click);
            // The graph panel's controls act on whichever plot window is active. When no
            // FormPlotter is active they do nothing.
            graphPanel.ButtonClip.Click += delegate { if (ActivePlotter != null) ActivePlotter.Clip(); };
            graphPanel.ButtonDelete.Click += delegate { if (ActivePlotter != null) ActivePlotter.Delete(); };
            graphPanel.ButtonZoom.Click += new EventHandler(buttonZoom_Click);
            graphPanel.CheckBoxAutoscale.CheckedChanged += delegate { if (ActivePlotter != null) ActivePlotter.AutoScaleGraph = graphPanel.CheckBoxAutoscale.Checked; };
            graphPanel.CheckBoxViewPoints.CheckedChanged += delegate { if (ActivePlotter != null) ActivePlotter.ViewPoints = graphPanel.CheckBoxViewPoints.Checked; };
            graphPanel.CheckBoxViewMarker.CheckedChanged += delegate { if (ActivePlotter != null) ActivePlotter.ViewAxisGuide = graphPanel.CheckBoxViewMarker.Checked; };
            graphPanel.CheckBoxViewChannel1.CheckedChanged += delegate { if (ActivePlotter != null) ActivePlotter.ViewChannel1 = graphPanel.CheckBoxViewChannel1.Checked; };
            graphPanel.CheckBoxViewChannel2.CheckedChanged += delegate { if (ActivePlotter != null) ActivePlotter.ViewChannel2 = graphPanel.CheckBoxViewChannel2.Checked; };
            UpdateControls();
        }

        public Handler Handler { get { return _Handler; } }

        /// <summary>
        /// Null when no MDI child is active or when the active child is not a FormPlotter.
        /// </summary>
        private FormPlotter ActivePlotter { get { return ActiveMdiChild as FormPlotter; } }

        /// <summary>
        /// Runs the action on the UI thread; a callback from the driver thread is queued so the
        /// driver never waits for the window.
        /// </summary>
        private bool Marshal(Delegate method, params object[] args)
        {
            // On the UI thread it returns false, so the caller goes on to its body. On any other
            // thread it queues the same method with the same arguments and returns true, so the
            // caller returns at once. For example, LiveCallback(1.2f, 0.4f) from the driver thread
            // is queued, then runs again on the UI thread, where Marshal returns false.
            if (!InvokeRequired)
                return false;
            // If the window has no handle yet or is disposed, the call is dropped but true is
            // still returned. A late callback during closing therefore does nothing.
            if (IsHandleCreated && !IsDisposed)
                BeginInvoke(method, args);
            return true;
        }

        private void UpdateControls()
        {
            if (Marshal(new Callback(UpdateControls)))
                return;
            bool connected = _Handler.IsConnected;
            // Scan is allowed only when fully disconnected. Connect also serves as Disconnect, and
            // both uses need a selected logger, so the button is disabled while scanning or
            // connecting.
            devicePanel.ButtonScan.Enabled = _Handler.IsDisconnected;
            devicePanel.ButtonConnect.Enabled = (connected || _Handler.IsDisconnected) && devicePanel.SelectedFDP != null;
            devicePanel.ButtonConnect.Text = connected ? "Disconnect" : "Connect";
            // Scanning and Connecting take precedence. A connected logger shows its own Status
            // text, or "Connected" when that is null.
            devicePanel.LabelStatus.Text = _Handler.IsScanningPorts ? "Scanning" : _Handler.IsConnecting ? "Connecting"
                : connected ? _Handler.ConnectedFDP.Status ?? "Connected" : "Disconnected";
            foreach (ToolStripItem item in menuLogger.DropDownItems)
                item.Enabled = connected;
            // After all Logger items follow the connection, Stop live is narrowed to the time a
            // live plot window exists.
            menuStopLive.Enabled = connected && _LivePlotter != null;
        }

        private void buttonScan_Click(object sender, EventArgs e)
        {
            // The list is emptied first; DetectCallback fills it with the loggers found. A count
            // of 0 from ScanPorts means no serial port opened at all.
            devicePanel.DataSource = new FDPProperties[0];
            if (_Handler.ScanPorts() == 0)
                MessageBox.Show(this, "No serial port could be opened.", "Scan", MessageBoxButtons.OK, MessageBoxIcon.Information);
            UpdateControls();
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            // The outcome of Connect arrives later through ConnectCallback, not from this call.
            if (_Handler.IsConnected)
                _Handler.Disconnect();
            else if (devicePanel.SelectedFDP != null)
                _Handler.Connect(devicePanel.SelectedFDP);
            UpdateControls();
        }

        private void DetectCallback()
        {
            if (Marshal(new Callback(DetectCallback)))
                return;
            devicePanel.InvokeProgress(100, "");
            devicePanel.DataSource = _Handler.FDPProperties;
            // The scan finished, but no logger is in the list.
            if (_Handler.FDPProperties.Length == 0)
                MessageBox.Show(this, "No logger answered.", "Scan", MessageBoxButtons.OK, MessageBoxIcon.Information);
            UpdateControls();
        }

        private void ConnectCallback(FDPProperties device)
        {
            if (Marshal(new ConnectCallback(ConnectCallback), device))
                return;
            devicePanel.InvokeProgress(100, "");
            // A null device means the connection failed. The status panel is then given null and
            // shows nothing.
            if (device == null)
                MessageBox.Show(this, "The logger could not be connected.", "Connect", MessageBoxButtons.OK, MessageBoxIcon.Error);
            statusPanel.DataSource = device;
            devicePanel.HandleDisconnected();
            UpdateControls();
        }

        private void DisconnectedCallback()
        {
            if (Marshal(new DisconnectedCallback(DisconnectedCallback)))
                return;
            // The handler keeps the last logger it connected.
            if (_Handler.ConnectedFDP != null)
                _Handler.ConnectedFDP.Connected = false;
            statusPanel.DataSource = null;
            devicePanel.HandleDisconnected();
            UpdateControls();
        }

        private void PropertiesCallback(FDPProperties properties)
        {
            if (Marshal(new StatusChangeCallback(PropertiesCallback), properties))
                return;
            // The grid reads the values again only when it is given another object.
            statusPanel.DataSource = null;
            statusPanel.DataSource = properties;
            UpdateControls();
        }

        private void CommunicationErrorCallBack()
        {
            if (Marshal(new Callback(CommunicationErrorCallBack)))
                return;
            MessageBox.Show(this, "The logger does not answer.", "Communication error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #region Measurements
        private void menuMeasurementInfo_Click(object sender, EventArgs e)
        {
            _Handler.GetMeasurementInfo();
        }

        private void menuStartMeasurement_Click(object sender, EventArgs e)
        {
            using (MeasurementDialog dlg = new MeasurementDialog(_Handler.ConnectedFDP, "Start measurement"))
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    _Handler.StartMeasurement(dlg.Settings);
        }

        private void menuContinueMeasurement_Click(object sender, EventArgs e)
        {
            using (MeasurementDialog dlg = new MeasurementDialog(_Handler.ConnectedFDP, "Continue measurement"))
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    _Handler.ContinueMeasurement(dlg.Settings);
        }

        private void menuStopMeasurement_Click(object sender, EventArgs e)
        {
            _Handler.StopMeasurement();
        }
        #endregion

        #region Upload
        private void menuUpload_Click(object sender, EventArgs e)
        {
            _Handler.GetCatalogs();
        }

        private void CatalogsReceivedCallback(Catalog[] catalogs)
        {
            // The array is wrapped in an object[]. Passed bare, the Catalog[] would itself become
            // the params argument list and each catalog would be sent as a separate argument.
            if (Marshal(new CatalgsReceivedCallback(CatalogsReceivedCallback), new object[] { catalogs }))
                return;
            // A null array opens an empty dialog. Upload is called only when the user confirms
            // with at least one catalog chosen.
            using (CatalogDialog dlg = new CatalogDialog(catalogs ?? new Catalog[0]))
                if (dlg.ShowDialog(this) == DialogResult.OK && dlg.Catalogs.Length > 0)
                    _Handler.Upload(dlg.Catalogs);
        }

        private void UploadsCallback(Catalog[] catalogs)
        {
            if (Marshal(new CatalgsReceivedCallback(UploadsCallback), new object[] { catalogs }))
                return;
            devicePanel.InvokeProgress(100, "");
            // A null array means the upload failed.
            if (catalogs == null)
            {
                MessageBox.Show(this, "The upload failed.", "Upload", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Each uploaded catalog opens its own plot window. A backup is written to the backup
            // folder under the plotter's FileName, which is read only after DataSource is set.
            foreach (Catalog catalog in catalogs)
            {
                FormPlotter plotter = NewPlotter();
                plotter.DataSource = new object[] { catalog, _Handler.ConnectedFDP };
                new FileSupport().Write(catalog, _Handler.ConnectedFDP, Path.Combine(UserSettings.BackupFolder, plotter.FileName));
                plotter.Show();
            }
        }
        #endregion

        #region Live plot
        private void menuStartLive_Click(object sender, EventArgs e)
        {
            FDPProperties fdp = _Handler.ConnectedFDP;
            // Rate and range are sent as text with one decimal in invariant culture, e.g. 12.5
            // gives "12.5" and 25 gives "25.0", so a comma-decimal locale never changes the text.
            // When StartLive returns false, no plot window is created.
            if (!_Handler.StartLive(fdp.SampleRate.ToString("F01", NumberFormatInfo.InvariantInfo), fdp.Ch1InputRange.ToString("F01", NumberFormatInfo.InvariantInfo)))
                return;
            _LivePlotter = NewPlotter();
            _LivePlotter.SampleRate = fdp.SampleRate;
            _LivePlotter.Channel1InputRange = fdp.Ch1InputRange;
            _LivePlotter.FWVersion = fdp.FullVersion;
            _LivePlotter.Show();
            UpdateControls();
        }

        private void menuStopLive_Click(object sender, EventArgs e)
        {
            _Handler.StopLive();
        }

        private void LiveCallback(float valueChannel1, float valueChannel2)
        {
            if (Marshal(new LiveCallback(LiveCallback), valueChannel1, valueChannel2))
                return;
            // Samples arriving after the live plot was stopped or its window closed are dropped.
            if (_LivePlotter == null || _LivePlotter.IsDisposed)
                return;
            // Channel 1 is series index 0 and channel 2 is index 1.
            _LivePlotter.LiveData(0, valueChannel1);
            _LivePlotter.LiveData(1, valueChannel2);
        }

        private void PlotStoppedCallback()
        {
            if (Marshal(new Callback(PlotStoppedCallback)))
                return;
            // Clearing the field lets UpdateControls disable Stop live.
            _LivePlotter = null;
            UpdateControls();
        }
        #endregion

        #region Files
        private FormPlotter NewPlotter()
        {
            FormPlotter plotter = new FormPlotter();
            plotter.MdiParent = this;
            // Empty when no logger is connected; OpenFile replaces it with the serial number from
            // the file header.
            plotter.SerialNumber = _Handler.ConnectedFDP != null ? _Handler.ConnectedFDP.SerialNumber : "";
            plotter.IsAxisGuideUserEnabled = true;
            // Moving a guide or activating the window both refresh the graph panel. ShowPlotter
            // ignores any window that is not the active one.
            plotter.AxisGuideChanged += delegate { ShowPlotter(plotter); };
            // Not MdiChildActivate: Mono raises it on a title click only for a child that holds no
            // selectable control, and the graph is one.
            plotter.Activated += delegate { ShowPlotter(plotter); };
            return plotter;
        }

        /// <summary>
        /// Shows the plot's guide readouts and settings in the graph panel.
        /// </summary>
        private void ShowPlotter(FormPlotter plotter)
        {
            // Events from a window that is not the active one would overwrite the panel with the
            // wrong plot's values.
            if (plotter == null || plotter != ActivePlotter)
                return;
            graphPanel.LabelSampleRate.Text = plotter.SampleRate.ToString();
            graphPanel.LabelRange.Text = plotter.Channel1InputRange.ToString();
            graphPanel.TextBoxAxisGuideLeft.Text = plotter.AxisGuideLeft.HasValue ? plotter.AxisGuideLeft.Value.ToString("HH:mm:ss.fff") : "";
            // The difference is shown only while a selection is active, in seconds with three
            // decimals. For example, guides at 10:00:01.250 and 10:00:03.000 give "1.750".
            graphPanel.TextBoxDifference.Text = plotter.SelectionActive ? (plotter.AxisGuideRight.Value - plotter.AxisGuideLeft.Value).TotalSeconds.ToString("0.000") : "";
            graphPanel.Channel1Left = plotter.AxisGuideLeftChannel1YValue;
            graphPanel.Channel1Right = plotter.AxisGuideRightChannel1YValue;
            // Channel differences are right guide minus left guide.
            graphPanel.Channel1Difference = plotter.AxisGuideRightChannel1YValue - plotter.AxisGuideLeftChannel1YValue;
            graphPanel.Channel2Left = plotter.AxisGuideLeftChannel2YValue;
            graphPanel.Channel2Right = plotter.AxisGuideRightChannel2YValue;
            graphPanel.Channel2Difference = plotter.AxisGuideRightChannel2YValue - plotter.AxisGuideLeftChannel2YValue;
        }

        private void menuOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "FDP files (*.fdp)|*.fdp";
            dialog.InitialDirectory = UserSettings.Instance.FileFolder;
            if (dialog.ShowDialog(this) == DialogResult.OK)
                OpenFile(dialog.FileName);
        }

        public FormPlotter OpenFile(string fileName)
        {
            FileSupport file = new FileSupport();
            // An unreadable file shows a message and returns null, and the remembered folder stays
            // unchanged.
            if (!file.Read(fileName))
            {
                MessageBox.Show(this, string.Format("'{0}' is not a valid FDP file.", Path.GetFileName(fileName)), "Open", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // The folder is remembered only after a successful read, so the next Open and Save
            // start there.
            UserSettings.Instance.FileFolder = Path.GetDirectoryName(fileName);
            FormPlotter plotter = NewPlotter();
            plotter.DataSource = file;
            plotter.SerialNumber = file.Header.SerialNumber;
            plotter.FileName = fileName;
            plotter.Show();
            return plotter;
        }

        private void menuSave_Click(object sender, EventArgs e)
        {
            if (ActivePlotter == null)
                return;
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "FDP files (*.fdp)|*.fdp";
            dialog.InitialDirectory = UserSettings.Instance.FileFolder;
            dialog.FileName = Path.GetFileName(ActivePlotter.FileName);
            if (dialog.ShowDialog(this) == DialogResult.OK)
                SaveFile(ActivePlotter, dialog.FileName);
        }

        public void SaveFile(FormPlotter plotter, string fileName)
        {
            // Builds a catalog from the plot's data, start time and sample rate; Count is the
            // length of the data array.
            Catalog catalog = new Catalog();
            catalog.Data = plotter.PlotData;
            catalog.Count = catalog.Data.Length;
            catalog.Time = plotter.PlotStartTime;
            catalog.SampleRate = plotter.SampleRate;
            // Only the serial number and channel 1 range come from the plot; name and description
            // are written empty.
            FDPProperties settings = new FDPProperties("", "", "");
            settings.SerialNumber = plotter.SerialNumber ?? "";
            settings.Ch1InputRange = plotter.Channel1InputRange;
            settings.Name = settings.Description = "";
            new FileSupport().Write(catalog, settings, fileName);
            // The plot's file name and the remembered folder change only after Write returns.
            plotter.FileName = fileName;
            UserSettings.Instance.FileFolder = Path.GetDirectoryName(fileName);
        }

        private void menuExportClip_Click(object sender, EventArgs e)
        {
            if (ActivePlotter != null)
                ActivePlotter.ExportClip();
        }
        #endregion

        private void buttonZoom_Click(object sender, EventArgs e)
        {
            if (ActivePlotter == null)
                return;
            // One button toggles between zooming in and zooming out.
            if (ActivePlotter.Zoomed)
                ActivePlotter.ZoomOut();
            else
                ActivePlotter.ZoomIn();
        }

        private void menuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Ends the driver's threads before the window closes.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _Handler.Close();
            // Waits at most 5000 ms for the close callback, then lets the window close either way.
            _Closed.WaitOne(5000);
            base.OnFormClosed(e);
        }
    }
}
