/*
 * Shows FDP measurement data in an FDPGraph that fills panel1, with one graph area per channel.
 * Data comes in three ways: whole through the DataSource setter (a FileSupport, a {Catalog,
 * FDPProperties} pair, or a jagged array handed to the graph), or one value at a time through
 * LiveData. The two axis guides, read from channel 1, mark a selection that Delete, Clip and
 * ExportClip act on. _Header is filled by the file and catalog paths; when its Count is still
 * null, ExportClip treats the plot as live and builds a header from the form's properties.
 * ResetPlot clears the points and the live timing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MeldeVex.FDP.Forms.DataVisualization;
using System.Windows.Forms.DataVisualization.Charting;
using MeldeVex.FDP.Forms;
using MeldeVex.FDP.Data;
using System.IO;



namespace MeldeVex.FDP.GUI
{
    /// <summary>
    /// Forms with the ability to plot FDP measurement data
    /// </summary>
    public partial class FormPlotter : Form
    {
        #region fields
        /// <summary>
        /// Chart control created in the constructor; nearly every property of the form forwards to
        /// its two graph areas.
        /// </summary>
        private FDPGraph _Graph;
        private bool _AutoScaleGraph;
        /// <summary>
        /// Time of the first plotted point; set by the file and catalog loads, by the first live
        /// value, and again after a Cut.
        /// </summary>
        private DateTime _PlotStartTime;
        private bool _ViewChannel1;
        private bool _ViewChannel2;
        private bool _ViewAxisGuides;
        private bool _ViewPoints;
        /// <summary>
        /// Kept on the form as well as on the graph so ExportClip can put it in a header built for
        /// a live plot.
        /// </summary>
        private float _SampleRate;
        private float _Channel1InputRange;
        private string _FileName;
        public TimeSpan TimeSpan;
        /// <summary>
        /// Non-null only when DataSource was given a FileSupport.
        /// </summary>
        private FileSupport _FileSupport;
        /// <summary>
        /// Filled by the file and catalog branches of DataSource; a null Count tells ExportClip
        /// that neither ran.
        /// </summary>
        private FileSupport.FDPFileHeader _Header;
        /// <summary>
        /// Null until the first live value; LiveData uses null as the signal to start a new live
        /// timeline, and ResetPlot sets it back to null.
        /// </summary>
        private DateTime? _RealTime;
        #endregion

        #region events
        protected void OnAxisGuideChanged(object sender, EventArgs e)
        {
            // Copied to a local before the null check so an unsubscribe between the check and the
            // call cannot leave a null delegate to invoke.
            EventHandler handler = AxisGuideChanged;
            if (handler != null) handler(sender, e);
        }

        private void _Graph_AxisGuideChanged(object sender, AxisGuideChangedEventArgs e)
        {
            // The graph's AxisGuideChangedEventArgs is passed as the sender argument and an empty
            // EventArgs as the data, so subscribers find the guide details in sender.
            OnAxisGuideChanged(e, new EventArgs());
        }
        #endregion
        #region constructor
        /// <summary>
        /// InitializeComponent must run first because panel1 is used next, and _Graph must exist
        /// before the View setters, which call AreaLayout on it. Sample rate 1 and two channels are
        /// defaults until a data source or LiveData supplies real values.
        /// </summary>
        public FormPlotter()
        {

            this.InitializeComponent();
            _Graph = new FDPGraph();
            panel1.Controls.Add(_Graph);
            _Graph.Dock = DockStyle.Fill;
            // Padding takes left, top, right, bottom in that order.
            _Graph.AreaInnerPadding = new Padding(50, 25, 10, 25);
            _Graph.AxisGuideChanged += new EventHandler<AxisGuideChangedEventArgs>(_Graph_AxisGuideChanged);
            ViewChannel1 = true;
            ViewChannel2 = true;
            ViewAxisGuide = true;
            _Graph.SampleRate = 1;
            _Graph.Channels = 2;
            _Graph.GraphAreaChannel1.AxisX.ScaleView.ZoomReset();
            _Graph.GraphAreaChannel2.AxisX.ScaleView.ZoomReset();
            SaveAlowed = false;
        }
        #endregion
        #region properties
        /// <summary>
        /// Guide positions are stored as OLE Automation dates; both channels' selections are taken
        /// from channel 1's guides, and a hidden guide gives null.
        /// </summary>
        public DateTime? AxisGuideLeft
        {
            get
            {
                 if (_Graph.GraphAreaChannel1.AxisX.AxisGuides.LeftGuide.Visible)
                 {
                     return DateTime.FromOADate(_Graph.GraphAreaChannel1.AxisX.AxisGuides.LeftGuide.Value);
                 } else return null;
            }
        }

        public DateTime? AxisGuideRight
        {
            get
            {
                if (_Graph.GraphAreaChannel1.AxisX.AxisGuides.RightGuide.Visible)
                {
                    return DateTime.FromOADate(_Graph.GraphAreaChannel1.AxisX.AxisGuides.RightGuide.Value);
                }
                else return null;
            }
        }
        /// <summary>
        /// Y value of channel 1 at the left guide's time, or NaN when that guide is hidden.
        /// </summary>
        public double AxisGuideLeftChannel1YValue
        {
            get
            {
                if (AxisGuideLeft != null)
                {
                    return _Graph.GraphAreaChannel1.YValue(AxisGuideLeft.Value);
                }
                else
                    return double.NaN;
            }
        }
        public double AxisGuideRightChannel1YValue
        {
            get
            {
                if (AxisGuideRight != null)
                {
                    return _Graph.GraphAreaChannel1.YValue(AxisGuideRight.Value);
                }
                else
                    return double.NaN;
            }
        }
        /// <summary>
        /// Same as the channel 1 value, but read from channel 2's area at channel 1's guide time.
        /// </summary>
        public double AxisGuideLeftChannel2YValue
        {
            get
            {
                if (AxisGuideLeft != null)
                {
                    return _Graph.GraphAreaChannel2.YValue(AxisGuideLeft.Value);
                }
                else
                    return double.NaN;
            }
        }
        public double AxisGuideRightChannel2YValue
        {
            get
            {
                if (AxisGuideRight != null)
                {
                    return _Graph.GraphAreaChannel2.YValue(AxisGuideRight.Value);
                }
                else
                    return double.NaN;
            }
        }

        /// <summary>
        /// True only when both guides are visible; Cut and ExportClip check it before reading the
        /// guides' Value.
        /// </summary>
        public bool SelectionActive 
        {
            get 
            {
                if (AxisGuideLeft != null)
                {
                    return AxisGuideRight != null;
                }
                else return false;
            }
        }

        /// <summary>
        /// Changed only by ZoomIn and ZoomOut here, though the setter is public.
        /// </summary>
        public bool Zoomed { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// Firmware of the logger a live plot comes from; a file or upload brings its own.
        /// </summary>
        public string FWVersion { get; set; }

        public bool GraphForm { get; set; }

        public bool SaveAlowed { get; set; }

        /// <summary>
        /// One flag drives auto scaling on both areas.
        /// </summary>
        public bool AutoScaleGraph
        {
            get { return _AutoScaleGraph; }
            set
            {
                _AutoScaleGraph = value;
                _Graph.GraphAreaChannel1.AutoScale = value;
                _Graph.GraphAreaChannel2.AutoScale = value;
            }
        }

        /// <summary>
        /// Write-only; the branches are tried in order and a value matching none of them changes
        /// nothing. The object[] test must exclude object[][] because array covariance makes every
        /// jagged object array also an object[], and the jagged case belongs to the last branch.
        /// </summary>
        public object DataSource
        {
            set
            {
                _FileSupport = value as FileSupport;
                Data.Catalog featchedDataFromDevice = null;
                FDPProperties properties = null;

                if (_FileSupport != null)
                {
                     _Header = _FileSupport.Header;
                    // Values go through SampleRate, Channel1InputRange and PlotStartTime so the
                    // form's own fields are set along with the graph.
                    _Graph.Channels = 2;
                    SampleRate = _FileSupport.Header.SampleRate;
                    Channel1InputRange = _FileSupport.Header.Ch1InputRange;
                    _Graph.StartTime = _FileSupport.Header.StartTime;
                    PlotStartTime = _FileSupport.Header.StartTime;
                    // Data[0] holds channel 1 and Data[1] channel 2, added point by point.
                    foreach (float d1 in _FileSupport.Data[0])
                    {
                        _Graph.GraphAreaChannel1.AddPoint(d1);
                    }
                    foreach (float d2 in _FileSupport.Data[1])
                    {
                        _Graph.GraphAreaChannel2.AddPoint(d2);
                    }
                    // Called after all points are added, so the X maximum and the layout reflect
                    // the whole data set.
                    _Graph.SetMaximumX();                    
                    _Graph.AreaLayout();
                }
                else if (value is object[] && !(value is object[][]))
                {
                    // Received an object[] type to plot
                    // It has to be in the form of {Catalog, FDPProperties}
                    object[] objects = (object[])value;
                    // get the class instances of Catalog and FDPProperties
                    foreach (object data in objects)
                    {
                        // If the array holds several of one type, the last one wins.
                        if (data is Catalog) featchedDataFromDevice = data as Catalog;
                        else if (data is FDPProperties) properties = data as FDPProperties;
                    }
                    // If either object is missing, nothing is plotted and no error is raised.
                    if (featchedDataFromDevice != null && properties != null)
                    {
                        // So we have both catalog and properties
                        // first seperate the channel 1 and channel 2
                        double[][] channelData = new double[2][];
                        // Catalog.Data interleaves the channels, channel 1 at even indexes.
                        // Example: {a0, b0, a1, b1, a2, b2} has length 6, giving channel 1 {a0,
                        // a1, a2} and channel 2 {b0, b1, b2}.
                        channelData[0] = new double[featchedDataFromDevice.Data.Length / 2];
                        channelData[1] = new double[featchedDataFromDevice.Data.Length / 2];
                        for (int i = 0; i < featchedDataFromDevice.Data.Length; i++)
                        {
                            // channel 1 has even numbers
                            if (i % 2 == 0) channelData[0][i / 2] = featchedDataFromDevice.Data[i];
                            else channelData[1][i / 2] = featchedDataFromDevice.Data[i];
                        }
                        _Graph.Channels = 2;
                        // Set on the graph directly here; the form's _SampleRate is set further
                        // down for the save path.
                        _Graph.SampleRate = (float)featchedDataFromDevice.SampleRate;
                        _Graph.StartTime = featchedDataFromDevice.Time;
                        PlotStartTime = featchedDataFromDevice.Time;
                        Channel1InputRange = properties.Ch1InputRange;
                        _Graph.GraphAreaChannel1.AddPoint(channelData[0]);
                        _Graph.GraphAreaChannel2.AddPoint(channelData[1]);
                        _Graph.AreaLayout();
                        // setup for saving as file                        
                        _SampleRate = (float)featchedDataFromDevice.SampleRate;
                        // The time format starts with a space, so the name has two spaces between
                        // serial number and timestamp; a null SerialNumber formats as an empty
                        // string.
                        FileName = string.Format("{0} {1}.fdp", SerialNumber, featchedDataFromDevice.Time.ToString(" yyyyMMdd HHmmss"));

                        // update the FDPFile with soem special info ...
                        // Catalog.Count counts the values of both channels together.
                        _Header.Count = new uint[] { (uint)featchedDataFromDevice.Count / 2, (uint)featchedDataFromDevice.Count / 2 };
                        // These header fields let a catalog plot be exported like a file; example
                        // for Count: a catalog Count of 2000 gives 1000 per channel.
                        _Header.Ch1InputRange = properties.Ch1InputRange;
                        _Header.FWVersion = properties.FullVersion;
                        _Header.SampleRate = (float)featchedDataFromDevice.SampleRate;
                        _Header.SerialNumber = SerialNumber;
                        _Header.StartTime = featchedDataFromDevice.Time;
                        _Header.Location = properties.Name;
                        _Header.Description = properties.Description;
                    }
                }
                // otherwise handle as data from file
                else if (value is object[][] ) _Graph.DataSource = value;


            }
        }

        public DateTime? RealTime
        {
            get { return _RealTime; }
            set { _RealTime = value; }
        }

        public DateTime PlotStartTime
        {
            get { return _PlotStartTime; }
            set { _PlotStartTime = value; }
        }

        /// <summary>
        /// Interleaves the channels back into the device layout, channel 1 then channel 2 for each
        /// index, using the shorter series. Example: 5 and 3 points give count 3 and an array of 6
        /// values.
        /// </summary>
        public float[] PlotData
        {
            get
            {
                float[] data;
                int count1 = _Graph.GraphAreaChannel1.Series[0].Points.Count;
                int count2 = _Graph.GraphAreaChannel2.Series[0].Points.Count;
                int count = ((count1 == count2) ? count1 : ((count2 < count1) ? count2 : count1));
                data = new float[count * 2];
                int f = 0;
                for (int i = 0; i < count; i++)
                {
                    data[f++] = (float)_Graph.GraphAreaChannel1.YValues[i];
                    data[f++] = (float)_Graph.GraphAreaChannel2.YValues[i];
                }
                return data;
            }
        }

        /// <summary>
        /// Hiding an area reruns AreaLayout so the visible area can take the freed space.
        /// </summary>
        public bool ViewChannel1
        {
            get { return _ViewChannel1; }
            set
            {
                _Graph.GraphAreaChannel1.Visible = value;
                _ViewChannel1 = value;
                _Graph.AreaLayout();
            }
        }

        public bool ViewChannel2
        {
            get { return _ViewChannel2; }
            set
            {
                _Graph.GraphAreaChannel2.Visible = value;
                _ViewChannel2 = value;
                _Graph.AreaLayout();
            }
        }

        /// <summary>
        /// Invalidate forces a repaint so guides appear or vanish at once.
        /// </summary>
        public bool ViewAxisGuide
        {
            get { return _ViewAxisGuides; }
            set
            {
                _ViewAxisGuides = value;
                _Graph.GraphAreaChannel1.AxisX.AxisGuides.Enabled = value;
                _Graph.GraphAreaChannel2.AxisX.AxisGuides.Enabled = value;
                _Graph.Invalidate();
            }
        }

        /// <summary>
        /// Write-only; sets IsUserEnabled on both areas' guides.
        /// </summary>
        public bool IsAxisGuideUserEnabled
        {
            set
            {
                _Graph.GraphAreaChannel1.AxisX.AxisGuides.IsUserEnabled = value;
                _Graph.GraphAreaChannel2.AxisX.AxisGuides.IsUserEnabled = value;
            }
        }

        public float SampleRate
        {
            get { return _SampleRate; }
            set
            {
                _SampleRate = value;
                _Graph.SampleRate = _SampleRate;
            }
        }

        /// <summary>
        /// Sets the Y scale of channel 1 only; channel 2's scale is not touched here.
        /// </summary>
        public float Channel1InputRange
        {
            get { return _Channel1InputRange; }
            set
            {
                _Graph.GraphAreaChannel1.YScale = value;
                _Channel1InputRange = value;
            }
        }

        public string FileName
        {
            get { return _FileName; }
            set
            {
                // The window title shows just the file name, without its folder.
                this.Text = Path.GetFileName(value);
                _FileName = value;
            }
        }

        public bool ViewPoints
        {
            get { return _ViewPoints; }
            set
            {
                _ViewPoints = value;
                _Graph.GraphAreaChannel1.ViewPoints = value;
                _Graph.GraphAreaChannel2.ViewPoints = value;
            }
        }
        // events
        public event EventHandler AxisGuideChanged;
        #endregion
        #region public methods
        public void ZoomIn()
        {
            _Graph.ZoomIn();
            Zoomed = true;
        }

        public void ZoomOut()
        {
            _Graph.ZoomOut();
            Zoomed = false;
        }

        /// <summary>
        /// The first call after construction or ResetPlot starts the timeline: a 20 second visible
        /// window, both X axes starting at now, and a file name from the serial number. Channel 0
        /// feeds area 1, channel 1 feeds area 2, any other channel number is ignored.
        /// </summary>
        public void LiveData(int channel,float value)
        {
            if (_RealTime == null)
            {
                // start the display plot time
                _RealTime = DateTime.Now;
                _PlotStartTime = _RealTime.Value;
                _Graph.VisibleTimeSpan = new TimeSpan(0, 0, 20);
                _Graph.GraphAreaChannel1.RealTime = _RealTime.Value;
                _Graph.GraphAreaChannel2.RealTime = _RealTime.Value;
                // Unlike the catalog path, this time format has no leading space.
                FileName = String.Format("{0} {1}.fdp", SerialNumber, _RealTime.Value.ToString("yyyyMMdd HHmmss"));
                _Graph.GraphAreaChannel1.AxisX.Minimum = _RealTime.Value.ToOADate();
                _Graph.GraphAreaChannel2.AxisX.Minimum = _RealTime.Value.ToOADate();
            }
            if (channel == 0) 
            {
                _Graph.GraphAreaChannel1.AddLivePoint(value);
                // _RealTime is copied back from the area after the point is added, so it follows
                // whatever time the area holds.
                _RealTime = _Graph.GraphAreaChannel1.RealTime;
            } 
            else if (channel == 1) 
            {
                _Graph.GraphAreaChannel2.AddLivePoint(value);
                _RealTime = _Graph.GraphAreaChannel2.RealTime;
            }
        }

        /// <summary>
        /// Removes the span between the two guides from both channels.
        /// </summary>
        public void Delete()
        {
            Cut(false);
        }

        /// <summary>
        /// Keeps only the span between the two guides on both channels.
        /// </summary>
        public void Clip()
        {
            Cut(true);
        }

        /// <summary>
        /// With keepSpan true, points whose X lies in [start, end], ends included, survive; with
        /// false, only points outside it do. Example: points before, inside and after the span give
        /// Clip the inside point and Delete the other two.
        /// </summary>
        private void Cut(bool keepSpan)
        {
            if (!SelectionActive)
                return;
            double start = AxisGuideLeft.Value.ToOADate();
            double end = AxisGuideRight.Value.ToOADate();
            foreach (FDPGraphArea area in new FDPGraphArea[] { _Graph.GraphAreaChannel1, _Graph.GraphAreaChannel2 })
            {
                // ToArray is needed because Where is lazy and would otherwise read the collection
                // after ClearPoints empties it.
                DataPoint[] points = area.Series[0].Points.Where(p => (p.XValue >= start && p.XValue <= end) == keepSpan).ToArray();
                area.ClearPoints();
                foreach (DataPoint p in points)
                    area.AddPoint(DateTime.FromOADate(p.XValue), area.AxisY.ValueDefinition.ToSI(p.YValues[0]));
                // If no point survives, the axis limits keep their old values.
                if (points.Length > 0)
                {
                    area.AxisX.Minimum = points[0].XValue;
                    area.AxisX.Maximum = points[points.Length - 1].XValue;
                }
            }
            // The new start time is taken from channel 1's first remaining point only.
            if (_Graph.GraphAreaChannel1.Series[0].Points.Count > 0)
                PlotStartTime = DateTime.FromOADate(_Graph.GraphAreaChannel1.Series[0].Points.First().XValue);
            _Graph.Invalidate();
        }

        /// <summary>
        /// Exports the span between the two guides as CSV. A clip exists only when both guides are
        /// visible.
        /// </summary>
        public void ExportClip()
        {
            DateTime sd;
            DateTime ed;
            // Created before the selection check, so both the cancel path and the normal path
            // dispose it.
            SaveFileDialog dialog = new SaveFileDialog();
            if (SelectionActive)
            {
                sd = DateTime.FromOADate(_Graph.GraphAreaChannel1.AxisX.AxisGuides.LeftGuide.Value);
                ed = DateTime.FromOADate(_Graph.GraphAreaChannel1.AxisX.AxisGuides.RightGuide.Value);
            }
            else
            {
                MessageBox.Show("Clip not available.\n Creating clip canceled", "Error creating clip", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                dialog.Dispose();
                return;
            }
            FileSupport.FDPFileHeader header = _Header;
            // A null Count means neither the file nor the catalog branch of DataSource filled
            // _Header; the reading count comes from channel 1 and is used for both channels.
            if (header.Count == null)
            {
                // A live plot has no header of its own: it is made from the plot and its logger.
                uint readings = (uint)_Graph.GraphAreaChannel1.Series[0].Points.Count;
                header = new FileSupport.FDPFileHeader { Count = new uint[] { readings, readings }, StartTime = PlotStartTime,
                    SampleRate = SampleRate, Ch1InputRange = Channel1InputRange, SerialNumber = SerialNumber, FWVersion = FWVersion };
            }
            // Name is the serial number, the start stamp with a dash on each side, "to", the end
            // stamp and ".csv", with hundredths of a second in both stamps.
            dialog.FileName = String.Format("{0}{1}to{2}.csv", header.SerialNumber, sd.ToString("-yyyyMMdd-HHmmss.ff-"), ed.ToString("-yyyyMMdd-HHmmss.ff"));
            dialog.Title = "Select filename for clip export";
            dialog.Filter = "CSV files (*.CSV)|*.csv";
            // Starts in the folder remembered in UserSettings; after a save the chosen folder is
            // stored, and UserSettings writes it only when it changed.
            dialog.InitialDirectory = UserSettings.Instance.FileFolder;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // One array per channel holding the points between the two guide times.
                double[][] v = new double[2][] 
                {
                    _Graph.GraphAreaChannel1.GetPoints(sd,ed),
                    _Graph.GraphAreaChannel2.GetPoints(sd,ed)
                };
                Data.ClipExport.Write(dialog.FileName, header, sd, v);
                MessageBox.Show(this, string.Format("Clip exported to file '{0}'", new FileInfo(dialog.FileName).Name), "Clip Export", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // remember where we just saved the file for next time ...
                UserSettings.Instance.FileFolder = new FileInfo(dialog.FileName).DirectoryName;
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Setting _RealTime to null makes the next LiveData call start a new timeline; _Header and
        /// FileName are left as they were.
        /// </summary>
        public void ResetPlot()
        {
            _Graph.GraphAreaChannel1.ClearPoints();
            _Graph.GraphAreaChannel2.ClearPoints();
            _RealTime = null;
        }
        #endregion

        #region override methods
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's container only when called from Dispose rather than a
            // finalizer, then lets the Form base release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
