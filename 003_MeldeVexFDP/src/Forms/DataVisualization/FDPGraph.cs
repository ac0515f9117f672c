/*
 * Builds a chart with two time areas, one blue line series per channel, with the second area
 * aligned to the first, and keeps both in step: sample rate, visible span, start time, zoom and
 * guide positions go to each. Data arrives through DataSource as a pair of point arrays, each
 * point an object array holding a DateTime and a value, and DataBind replaces each area's points
 * from them. Left and right clicks inside the first area's plot rectangle place the left or right
 * vertical guide on both areas, and clicks outside it hide that guide. After each area paints, its
 * visible guides are drawn over it as blue lines.
 */
using System;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;
using System.Drawing;

namespace MeldeVex.FDP.Forms.DataVisualization
{
    public class FDPGraph:MeldeVex.Core.Forms.DataVisualization.Graph
    {
        /// <summary>
        /// Created by InitializeComponent and disposed in Dispose.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set through StartTime; ShowAll uses it as every area's X minimum.
        /// </summary>
        DateTime _StartTime;

        private int _Channels;

        private FDPGraphArea _GraphAreaChannel1;
        private FDPGraphArea _GraphAreaChannel2;


        /// <summary>
        /// Each element must be an object[] of {DateTime, value}; DataBind casts element 0 to
        /// DateTime, so any other type throws InvalidCastException.
        /// </summary>
        object[] _Channel1Data;
        object[] _Channel2Data;

   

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
            this.components = new System.ComponentModel.Container();          
        }

        /// <summary>
        /// Adds a blue line series with time X values, named after the area, to the chart and makes
        /// it the area's only series. The same area is returned so the constructor can store it
        /// directly.
        /// </summary>
        private FDPGraphArea CreateChartArea(FDPGraphArea area)
        {
            System.Windows.Forms.DataVisualization.Charting.Series s=new Series(area.Name);
            s.ChartType = SeriesChartType.Line;
            s.XAxisType = AxisType.Primary;
            
            s.XValueType = ChartValueType.Time;
            s.YAxisType = AxisType.Primary;
            s.Color=System.Drawing.Color.Blue;
            s.ChartArea = area.Name;
            this.Series.Add(s);
            area.Series = new Series[] { s };
            return area;
        }
        private System.Nullable<TimeSpan> _VisibleTimeSpan=null;

        public event EventHandler<AxisGuideChangedEventArgs> AxisGuideChanged;
        /// <summary>
        /// Refresh runs only when a handler is attached, and it runs before the handler is called.
        /// </summary>
        protected virtual void OnAxisGuideChanged(object sender, AxisGuideChangedEventArgs e)
        {
            if (AxisGuideChanged != null)
            {
                this.Refresh();
                AxisGuideChanged(sender, e);
            }
        }
  
        protected override void OnMouseDown(MouseEventArgs e)
        {
                      
            // Only the first area's plot rectangle decides whether a click is inside or outside
            // the plot.
            Rectangle rect = this.PlotArea(GraphAreaChannel1);
            
            if (e.Button == MouseButtons.Left)
            {
                // Guides react only when the first area's guides are both Enabled and
                // IsUserEnabled; the second area's flags are not checked.
                if ((GraphAreaChannel1.AxisX.AxisGuides.Enabled==true)
                    && (GraphAreaChannel1.AxisX.AxisGuides.IsUserEnabled==true))
                {   
                    // A click left or right of the plot rectangle hides this guide on both areas;
                    // the change event is still raised.
                    if ((e.X < rect.X) || (e.X > (rect.X + rect.Width)))
                    {
                        GraphAreaChannel1.AxisX.AxisGuides.LeftGuide.Visible = false;
                        GraphAreaChannel2.AxisX.AxisGuides.LeftGuide.Visible = false;
                    }
                    else
                    {
                        // The click's pixel X is turned into an axis value by moving the first
                        // area's cursor there and reading Position, then setting the cursor to NaN
                        // so no cursor line stays on screen.
                        GraphAreaChannel1.CursorX.SetCursorPixelPosition(new PointF(e.X,0),true);
                        double pos = GraphAreaChannel1.CursorX.Position;
                        GraphAreaChannel1.CursorX.Position = double.NaN;
                        GraphAreaChannel1.AxisX.AxisGuides.LeftGuide.Value = pos;
                        GraphAreaChannel2.AxisX.AxisGuides.LeftGuide.Value = pos;
                        GraphAreaChannel1.AxisX.AxisGuides.LeftGuide.Visible = true;
                        GraphAreaChannel2.AxisX.AxisGuides.LeftGuide.Visible = true;
                        // Keeps left no greater than right: a visible right guide lying left of
                        // the new left guide is moved onto it, e.g. right at 5 and a click at 7
                        // puts both at 7. A hidden right guide is left where it is.
                        if (pos > GraphAreaChannel1.AxisX.AxisGuides.RightGuide.Value)
                        {
                            if (GraphAreaChannel1.AxisX.AxisGuides.RightGuide.Visible == true)
                            {
                                GraphAreaChannel1.AxisX.AxisGuides.RightGuide.Value = pos;
                                GraphAreaChannel2.AxisX.AxisGuides.RightGuide.Value = pos;
                            }
                        }
                    }
                    // The first area is passed as sender for clicks both inside and outside the
                    // plot.
                    OnAxisGuideChanged(GraphAreaChannel1, new AxisGuideChangedEventArgs(GraphAreaChannel1.AxisX));
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                if ((GraphAreaChannel1.AxisX.AxisGuides.Enabled == true) && (GraphAreaChannel1.AxisX.AxisGuides.IsUserEnabled==true))
                {
                    if ((e.X < rect.X) || (e.X > (rect.X + rect.Width)))
                    {
                        GraphAreaChannel1.AxisX.AxisGuides.RightGuide.Visible = false;
                        GraphAreaChannel2.AxisX.AxisGuides.RightGuide.Visible = false;

                    }   
                    else
                    {
                        GraphAreaChannel1.CursorX.SetCursorPixelPosition(new PointF(e.X, 0),true);
                        double pos = GraphAreaChannel1.CursorX.Position;
                        GraphAreaChannel1.CursorX.Position = double.NaN;

                        GraphAreaChannel1.AxisX.AxisGuides.RightGuide.Value = pos;
                        GraphAreaChannel2.AxisX.AxisGuides.RightGuide.Value = pos;
                        GraphAreaChannel1.AxisX.AxisGuides.RightGuide.Visible = true;
                        GraphAreaChannel2.AxisX.AxisGuides.RightGuide.Visible = true;
                        // Mirror of the left-click rule: a visible left guide lying beyond the new
                        // right guide is moved onto it.
                        if (pos < GraphAreaChannel1.AxisX.AxisGuides.LeftGuide.Value)
                        {
                            if (GraphAreaChannel1.AxisX.AxisGuides.LeftGuide.Visible == true)
                            {
                                GraphAreaChannel1.AxisX.AxisGuides.LeftGuide.Value = pos;
                                GraphAreaChannel2.AxisX.AxisGuides.LeftGuide.Value = pos;
                            }
                        }
                    }
                    OnAxisGuideChanged(GraphAreaChannel1, new AxisGuideChangedEventArgs(GraphAreaChannel1.AxisX));
                }
            }
            // The base handler runs after the guides are updated, for every mouse button.
            base.OnMouseDown(e);
        }

      

        /// <summary>
        /// Called for each painted chart element; only FDPGraphArea elements get guides. Each area
        /// uses its own guide values, and the lines run from the top to the bottom of its plot
        /// rectangle. Only Enabled is checked here, not IsUserEnabled.
        /// </summary>
        protected override void OnPostPaint(ChartPaintEventArgs e)
        {
            base.OnPostPaint(e);
            
            
            Graphics g = e.ChartGraphics.Graphics;
            FDPGraphArea area = e.ChartElement as FDPGraphArea;
            // The pen is created on every call, including calls for elements that are not areas,
            // and it is disposed at the end.
            Pen guidepen = new Pen(Brushes.Blue,1);
            if (area != null)
            {
                Rectangle rect = PlotArea(area);
                int x = rect.X;
                int y = rect.Y;
                int width = rect.Width;
                int height = rect.Height;
                if (area.AxisX.AxisGuides.Enabled == true)
                {
                    if (area.AxisX.AxisGuides.LeftGuide.Visible == true)
                    {
                        // ValueToPixelPosition maps the guide's axis value to a pixel X, so the
                        // line follows zoom and scrolling.
                        PointF start = new PointF((float)area.AxisX.ValueToPixelPosition(area.AxisX.AxisGuides.LeftGuide.Value), y);
                        PointF end = new PointF((float)area.AxisX.ValueToPixelPosition(area.AxisX.AxisGuides.LeftGuide.Value), y + height);                        
                        g.DrawLine(guidepen,start,end);                       
                    }
                    if (area.AxisX.AxisGuides.RightGuide.Visible == true)
                    {
                        PointF start = new PointF((float)area.AxisX.ValueToPixelPosition(area.AxisX.AxisGuides.RightGuide.Value), y);
                        PointF end = new PointF((float)area.AxisX.ValueToPixelPosition(area.AxisX.AxisGuides.RightGuide.Value), y + height);                        
                        g.DrawLine(guidepen,start,end);                                             
                    }
                }
            }
            guidepen.Dispose();
        }

        /// <summary>
        /// Builds each area together with its series, adds both areas to ChartAreas, and aligns the
        /// second area to the first by its Name.
        /// </summary>
        public FDPGraph()
        {
            
            this.InitializeComponent();
           
            this._GraphAreaChannel1 = CreateChartArea(new Channel1ChartArea(this));
            this._GraphAreaChannel2 = CreateChartArea(new Channel2ChartArea(this));


            this.ChartAreas.Add(this._GraphAreaChannel1);
            this.ChartAreas.Add(this._GraphAreaChannel2);
            
            this._GraphAreaChannel2.AlignWithChartArea = this._GraphAreaChannel1.Name;

            GraphsPerPage = 2;
            _VisibleTimeSpan = null;
        }

        public FDPGraphArea GraphAreaChannel1
        {
            get
            {
                return (_GraphAreaChannel1);
            }
        }

        public FDPGraphArea GraphAreaChannel2
        {
            get
            {
                return (_GraphAreaChannel2);
            }
        }
        
        /// <summary>
        /// Write-only; passes the same rate to both areas.
        /// </summary>
        public float SampleRate
        {
            set
            {
                this._GraphAreaChannel1.SampleRate = value;
                this._GraphAreaChannel2.SampleRate = value;
            }
        }
        
        /// <summary>
        /// Null is passed to both areas unchanged.
        /// </summary>
        public TimeSpan? VisibleTimeSpan
        {
            set
            {
                this._VisibleTimeSpan = value;
                this.GraphAreaChannel1.VisibleTimeSpan = value;
                this.GraphAreaChannel2.VisibleTimeSpan = value;
            }
        }
        
        /// <summary>
        /// Only the value 2 does more than store the number: it aligns the second area to an area
        /// named "Channel1" by that literal name.
        /// </summary>
        public int Channels
        {
            get
            {
                return (_Channels);
            }
            set
            {
                this._Channels = value;
                if (this.Channels == 2)
                {
                    // Index 1 is the second area added in the constructor.
                    this.ChartAreas[1].AlignWithChartArea = "Channel1";
                }
         
            }
        }
        
        /// <summary>
        /// Also sets each area's RealTime to the start time; SetMaximumX and ShowAll later use
        /// RealTime as the X maximum.
        /// </summary>
        public DateTime StartTime
        {
            set
            {
                this._StartTime = value;
                this.GraphAreaChannel1.RealTime = value;
                this.GraphAreaChannel2.RealTime = value;
            }
        }
        /// <summary>
        /// Only an object[] with exactly two elements replaces the channel data and sets Channels
        /// to 2. Any other value leaves the old data in place, but DataBind still runs. An element
        /// that is not an object[] becomes null, so DataBind skips that channel.
        /// </summary>
        public override object DataSource
        {
            set
            {
                if (value is object[])
                {
                    object[] temp = value as object[];
                    if (temp.Length == 2)
                    {
                        _Channel1Data = temp[0] as object[];
                        _Channel2Data = temp[1] as object[];
                        Channels = 2;
                    }
                }

                DataBind();
            }        
        }
        /// <summary>
        /// Sets each area's X maximum to its own RealTime and leaves the minimum unchanged.
        /// </summary>
        public void SetMaximumX()
        {
            this.GraphAreaChannel1.AxisX.Maximum = this.GraphAreaChannel1.RealTime.ToOADate();
            this.GraphAreaChannel2.AxisX.Maximum = this.GraphAreaChannel2.RealTime.ToOADate();
         
        }

        /// <summary>
        /// Zooms both areas so they stay in step.
        /// </summary>
        public void ZoomIn()
        {
            this.GraphAreaChannel1.ZoomIn();
            this.GraphAreaChannel2.ZoomIn();
        }
        public void ZoomOut()
        {
            this.GraphAreaChannel1.ZoomOut();
            this.GraphAreaChannel2.ZoomOut();
        }
        
        /// <summary>
        /// Resets both axes to the range from _StartTime to each area's RealTime and turns user
        /// cursor selection back on.
        /// </summary>
        public void ShowAll()
        {
            // The loop casts every chart area to FDPGraphArea, so an area of any other type would
            // throw InvalidCastException.
            foreach (FDPGraphArea area in this.ChartAreas)
            {
                area.AxisX.Maximum = area.RealTime.ToOADate();
                area.AxisX.Minimum = this._StartTime.ToOADate();
                area.CursorX.IsUserEnabled = true;
                area.CursorX.IsUserSelectionEnabled = true;
            }
            // Runs after the new limits are set, so the chart recalculates its automatic values
            // against them.
            this.ResetAutoValues();
        }
        /// <summary>
        /// Replaces each bound channel's points with its data.
        /// </summary>
        public override void DataBind()
        {
            // A channel with null data keeps its current points; a bound channel is cleared first
            // so rebinding does not append duplicate points.
            if (this._Channel1Data != null)
            {
                _GraphAreaChannel1.ClearPoints();
                foreach (object[] data in this._Channel1Data)
                {
                    // X is the DateTime converted to an OLE Automation day count to match the Time
                    // value type; Y is added as element 1 unchanged.
                    _GraphAreaChannel1.Series[0].Points.AddXY(((DateTime)data[0]).ToOADate(), data[1]);
                }
            }
            if (this._Channel2Data != null)
            {
                _GraphAreaChannel2.ClearPoints();
                foreach (object[] data in this._Channel2Data)
                {
                    _GraphAreaChannel2.Series[0].Points.AddXY(((DateTime)data[0]).ToOADate(), data[1]);
                }
            }
        }

     
    }
}
