/*
 * Chart area that plots one time series live. Each added value arrives in SI, is converted to Y
 * axis units, and is stored in Series[0] at the current sample time; that time then advances by
 * one sample interval. While points arrive, the X window follows the newest time. Running Y
 * extents widen with every point, so AutoScale can fit the Y axis to all data or, when zoomed, to
 * the points in view. YValue, YValues and GetPoints convert back to SI. Until SampleRate is set
 * the interval is zero, so every point gets the same time.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using MeldeVex.Core;
using MeldeVex.Core.Data;
using MeldeVex.Core.Forms.DataVisualization;

namespace MeldeVex.FDP.Forms.DataVisualization
{
    public class FDPGraphArea : GraphArea
    {
        private bool _AutoScale;
        /// <summary>
        /// Time given to the next point by AddPoint(double); each such call advances it by
        /// _Interval.
        /// </summary>
        private DateTime _RealTime;
        private TimeSpan _Interval;
        /// <summary>
        /// Width of the visible window. Null means 10 seconds wherever the window is placed.
        /// </summary>
        private TimeSpan? _VisibleTimeSpan;
        /// <summary>
        /// Running extents of every point added, in axis units. They are NaN until the first point.
        /// </summary>
        private double _YAutoScaleMaximum = double.NaN;
        private double _YAutoScaleMinimum = double.NaN;
        private double _YScale;
        /// <summary>
        /// Extents of the zoomed view, computed lazily by their getters. Null means not yet
        /// computed.
        /// </summary>
        private Double? _YAutoScaleZoomedMinimum;
        private Double? _YAutoScaleZoomedMaximum;
        private double[] _YValues;
        /// <summary>
        /// Only element 0 is read or written in this class, and it must exist before any point is
        /// added.
        /// </summary>
        public Series[] Series;
        private FDPGraph Graph
        {
            get { return (FDPGraph) base.Graph; }
        }

        public FDPGraphArea(Graph graph, string name)
            : base(graph, name)
        {
            AlignmentOrientation = AreaAlignmentOrientations.Vertical;
            AlignmentStyle = AreaAlignmentStyles.PlotPosition | AreaAlignmentStyles.AxesView | AreaAlignmentStyles.Cursor ;
            BorderWidth = 1;
            BorderColor = Color.Black;
            BorderDashStyle = ChartDashStyle.Solid;
            // Four FDPGraphAxis objects replace the defaults so that the AxisX and AxisY
            // properties below can cast to FDPGraphAxis.
            Axes = new FDPGraphAxis[] {new FDPGraphAxis(), new FDPGraphAxis(), new FDPGraphAxis(), new FDPGraphAxis()};
            AxisX.Enabled = AxisEnabled.Auto;
            AxisX.ScaleView.Zoomable = true;
            AxisX.ScaleView.MinSizeType = DateTimeIntervalType.Milliseconds;
            AxisX.ScaleView.MinSize = 40;
            AxisX.ScaleView.SizeType = DateTimeIntervalType.Milliseconds;
            AxisX.ScaleView.Size = 10;
            AxisX.ScrollBar.IsPositionedInside = true;
            AxisX.ScrollBar.ButtonStyle = ScrollBarButtonStyles.SmallScroll;
            AxisX.ScrollBar.Size = 5;
            AxisX.ScrollBar.Enabled = false;
            AxisX.MajorTickMark.Size = .1f;
            AxisX.MajorTickMark.LineColor = Color.Red;
            AxisX.MajorTickMark.Enabled = true;
            AxisX.MinorTickMark.LineColor = Color.Blue;
            AxisX.MinorTickMark.Enabled = true;
            AxisX.IsMarginVisible = false;
            AxisX.LabelStyle.Enabled = true;
            AxisX.LabelAutoFitStyle = LabelAutoFitStyles.DecreaseFont;
            AxisX.LabelStyle.Format = "{HH:mm:ss}";
            AxisX.LabelAutoFitMaxFontSize = 10;
            AxisX.LabelAutoFitMinFontSize = 6;
            AxisX.IsLabelAutoFit = true;
            AxisX.LabelAutoFitStyle = LabelAutoFitStyles.LabelsAngleStep90;
            AxisX.IntervalType = DateTimeIntervalType.Milliseconds;
            AxisX.Interval = 0;
            AxisX.IntervalOffsetType = DateTimeIntervalType.Milliseconds;
            AxisX.IntervalOffset = 0;
            AxisX.AllowEdit = false;
            // NaN leaves the X range automatic until RealTime or AddPoint(double[]) sets it.
            AxisX.Minimum = double.NaN;
            AxisX.Maximum = double.NaN;
            AxisY.Enabled = AxisEnabled.True;
            AxisY.IntervalAutoMode = IntervalAutoMode.FixedCount;
            AxisY.IsMarginVisible = true;
            AxisY.LabelStyle.Enabled = true;
            AxisY.ScrollBar.Enabled = false;
            AxisY.LabelAutoFitMaxFontSize = 10;
            AxisY.LabelAutoFitMinFontSize = 6;
            AxisY.AllowEdit = false;
            CursorX.AutoScroll = false;
            CursorX.IntervalType = DateTimeIntervalType.Milliseconds;
            CursorX.IntervalOffsetType = DateTimeIntervalType.Milliseconds;
            CursorX.IntervalOffset = 0;
            CursorX.Interval = 1;
            CursorX.SelectionColor = Color.Transparent;
            CursorX.LineColor = Color.Transparent;
            CursorY.AutoScroll = true;
        }

        /// <summary>
        /// Hides the base property. Setting it moves only the right edge, to RealTime plus the span
        /// (or plus 10 seconds when null), and leaves the left edge where it was.
        /// </summary>
        public new TimeSpan? VisibleTimeSpan
        {
            get { return _VisibleTimeSpan; }
            set
            {
                _VisibleTimeSpan = value;
                AxisX.Maximum = _VisibleTimeSpan.HasValue ? (_RealTime + _VisibleTimeSpan.Value).ToOADate() : (_RealTime + new TimeSpan(0, 0, 10)).ToOADate();
            }
        }

        public DateTime RealTime
        {
            get
            {
            	return _RealTime;
            }
            set
            {
                // Restarts the window at this time: the left edge goes to the new time and the
                // right edge one span later, with the scroll bar off.
                _RealTime = value;
                AxisX.ScrollBar.Enabled = false;
                AxisX.ScaleView.SizeType = DateTimeIntervalType.Auto;
                AxisX.Maximum = _VisibleTimeSpan.HasValue ? (value + _VisibleTimeSpan.Value).ToOADate() : (value + new TimeSpan(0, 0, 10)).ToOADate();

                AxisX.Minimum = _RealTime.ToOADate();
            }
        }

        public float SampleRate
        {
            // Sets the time step between consecutive points, to the tick, so 3 Hz gives 333.3333
            // ms. A rate of zero divides to infinity, and the long cast of that is undefined.
            set { _Interval = TimeSpan.FromTicks((long)(TimeSpan.TicksPerSecond / value)); }
        }

        public double YScale
        {
            get { return _YScale; }
            // Manual range, so AxisY runs from -YScale to YScale. While AutoScale is on, the value
            // is only stored; it is applied when AutoScale is turned off.
            set
            {
                _YScale = value;
                if (!AutoScale)
                {
                    AxisY.Maximum = value;
                    AxisY.Minimum = -value;
                }
            }
        }

        public double YAutoScaleMaximum
        {
            get
            {
                // While zoomed, the extent of the zoomed view wins. With no points near the view
                // it falls back to the whole-data extent.
                if (AxisX.ScaleView.IsZoomed)
                    return YAutoScaleZoomedMaximum ?? _YAutoScaleMaximum;
                return _YAutoScaleMaximum;
            }
            set
            {
                double val = value.RoundUp(3);
                // The extents only ever widen. Example: a first point whose rounded value is 1.2
                // is taken here. The minimum setter, run next by AddPoint, then finds the maximum
                // not above 1.2 and stores 1.199, so the range is never empty. A later 0.5 leaves
                // the maximum alone and lowers the minimum to 0.5.
                if (double.IsNaN(_YAutoScaleMaximum))
                {
                    if (double.IsNaN(_YAutoScaleMinimum))
                        _YAutoScaleMaximum = val;
                    else if (_YAutoScaleMinimum >= val)
                        _YAutoScaleMaximum = _YAutoScaleMinimum + .001;
                    else
                        _YAutoScaleMaximum = val;
                }
                else if (val > _YAutoScaleMaximum)
                {
                    _YAutoScaleMaximum = val; 
                }
                // Even while zoomed, the axis gets the whole-data extent here, not the zoomed one.
                // The comparison skips writing an unchanged value.
                if (AutoScale)
                {
                    if(AxisY.Maximum != _YAutoScaleMaximum)
                        AxisY.Maximum = _YAutoScaleMaximum;
                }
                else
                    AxisY.Maximum = YScale;
            }
        }

        public double YAutoScaleMinimum
        {
            get
            {
                if (AxisX.ScaleView.IsZoomed)
                    return YAutoScaleZoomedMinimum ?? _YAutoScaleMinimum;
                return _YAutoScaleMinimum;
            }
            set
            {
                // Mirror of the maximum setter: the minimum only falls. A first minimum at or
                // above a stored maximum becomes that maximum minus .001.
                double val = value.RoundDown(3);
                if (double.IsNaN(_YAutoScaleMinimum))
                {
                    if (double.IsNaN(_YAutoScaleMaximum))
                        _YAutoScaleMinimum = val;
                    else if (_YAutoScaleMaximum <= val)
                        _YAutoScaleMinimum = _YAutoScaleMaximum - .001;
                    else
                        _YAutoScaleMinimum = val;
                }
                else if (val < _YAutoScaleMinimum)
                {
                    _YAutoScaleMinimum = val;
                }
                if (AutoScale)
                {
                    if (AxisY.Minimum != _YAutoScaleMinimum)
                        AxisY.Minimum = _YAutoScaleMinimum;
                }
                else
                    AxisY.Minimum = -YScale;
            }
        }

        public double? YAutoScaleZoomedMinimum
        {
            get
            {
                if (AxisX.ScaleView.IsZoomed)
                {
                    DataPoint _min = null;
                    // The scan runs once per zoom and caches its result. AddPoint does not clear
                    // the cache; only ZoomIn, ZoomOut or a direct set of null do.
                    if (!_YAutoScaleZoomedMinimum.HasValue)
                    {
                        // The scan relies on ascending X order. Besides the points inside the
                        // view, it counts the last point before the view and the first point after
                        // it, so lines crossing the view edges are included. Example: Y values 5
                        // before, 3 and 4 inside and 1 after give 1. The scan stops at the first
                        // point past the view.
                        foreach (DataPoint p in Series[0].Points)
                        {
                            // Each earlier point replaces the candidate unconditionally, so only
                            // the last point before the view is kept.
                            if (p.XValue < AxisX.ScaleView.ViewMinimum)
                                _min = p;
                            else if (p.XValue >= AxisX.ScaleView.ViewMinimum && p.XValue <= AxisX.ScaleView.ViewMaximum)
                            {
                                if (_min == null || p.YValues[0] < _min.YValues[0])
                                    _min = p;
                            }
                            else
                            {
                                if (_min == null || p.YValues[0] < _min.YValues[0])
                                {
                                    _min = p;
                                    break;
                                }
                                break;
                            }
                        }
                        // With no points at all the result stays null, so callers fall back to the
                        // whole-data extent.
                        _YAutoScaleZoomedMinimum = _min == null ? (double?) null : _min.YValues[0].RoundDown(3);
                    }
                    return _YAutoScaleZoomedMinimum;
                }
                // Outside a zoom the result is always null and the cache is not read.
                return null;
            }
            set
            {
                _YAutoScaleZoomedMinimum = value;
            }
        }

        public double? YAutoScaleZoomedMaximum
        {
            get
            {
                if (AxisX.ScaleView.IsZoomed)
                {
                    DataPoint _max = null;
                    if (!_YAutoScaleZoomedMaximum.HasValue)
                    {
                        // Same scan as YAutoScaleZoomedMinimum, with the comparisons reversed and
                        // the result rounded up.
                        foreach (DataPoint p in Series[0].Points)
                        {
                            if (p.XValue < AxisX.ScaleView.ViewMinimum)
                                _max = p;
                            else if(p.XValue >= AxisX.ScaleView.ViewMinimum && p.XValue <= AxisX.ScaleView.ViewMaximum)
                            {
                                if (_max == null || p.YValues[0] > _max.YValues[0])
                                    _max = p;
                            }
                            else
                            {
                                if (_max == null || p.YValues[0] > _max.YValues[0])
                                {
                                    _max = p;
                                    break;
                                }
                                break;
                            }
                        }
                        _YAutoScaleZoomedMaximum = _max == null ? (double?) null : _max.YValues[0].RoundUp(3);
                    }
                    return _YAutoScaleZoomedMaximum;
                }
                return null;
            }
            set
            {
                _YAutoScaleZoomedMaximum = value;
            }
        }

        public bool AutoScale
        {
            get
            {
                return _AutoScale;
            }
            set
            {
                _AutoScale = value;
                // Applies the matching range at once. When zoomed it uses the zoomed extents,
                // falling back to whole data; otherwise it uses the whole-data extents. When
                // turned off it uses -YScale to YScale. Before any point the extents are NaN,
                // which the chart treats as an automatic axis bound.
                if (value)
                {
                    if (AxisX.ScaleView.IsZoomed)
                    {
                        AxisY.Maximum = YAutoScaleZoomedMaximum.HasValue ? YAutoScaleZoomedMaximum.Value : YAutoScaleMaximum;
                        AxisY.Minimum = YAutoScaleZoomedMinimum.HasValue ? YAutoScaleZoomedMinimum.Value : YAutoScaleMinimum;
                    }
                    else
                    {
                        AxisY.Maximum = YAutoScaleMaximum;
                        AxisY.Minimum = YAutoScaleMinimum;
                    }
                }
                else
                {
                    AxisY.Maximum = YScale;
                    AxisY.Minimum = -YScale;
                }
            }
        }

        public new FDPGraphAxis AxisX
        {
            get { return (FDPGraphAxis) base.AxisX; }
        }

        public new FDPGraphAxis AxisY
        {
            get { return (FDPGraphAxis) base.AxisY; }
        }

        public bool ViewPoints
        {
            set
            {
                // True draws a Line series with a diamond marker on each point; false goes back to
                // FastLine without markers.
                if (value)
                {
                    Series[0].ChartType = SeriesChartType.Line;
                    Series[0].MarkerStyle = MarkerStyle.Diamond;
                }
                else
                {
                    Series[0].ChartType = SeriesChartType.FastLine;
                    Series[0].MarkerStyle = MarkerStyle.None;
                }
            }    
        }

	    /// <summary>
	    /// Linearly interpolates the stored curve at the given time and returns the result in SI.
	    /// The loop leaves _before on the last point at or before xval and _after on the first
	    /// point past it. Example: points (10, 2) and (20, 6) queried at 15 give slope 0.4,
	    /// intercept -2 and result 4. A time before the first point leaves _before null. A time at
	    /// or after the last point makes _before and _after the same point, and its 0/0 slope gives
	    /// NaN. Both cases return NaN.
	    /// </summary>
	    public double YValue(DateTime xvalue)
	    {
            
            double xval = xvalue.ToOADate();
            double yval;
            DataPoint _before = null,
                      _after = null;
            double slope = 0;

            double a;
            yval = double.NaN;
            if(double.IsNaN(xval))
                return double.NaN;

                foreach (DataPoint p in Series[0].Points)
                {
                    if (p.XValue > xval)
                    {
                        _after = p;
                        break;
                    }
                    _after = p;
                    _before = p;
                }
                if (_after != null && _before != null)
                {
                    slope = (_after.YValues[0] - _before.YValues[0]) / (_after.XValue - _before.XValue);
                    a = _before.YValues[0] - slope * _before.XValue;
                    yval = (slope * xval) + a;
                }
            if (double.IsNaN(yval))
                return double.NaN;
	        return AxisY.ValueDefinition.ToSI(yval);
	    }

	    public double[] YValues
	    {
            get
            {
                // The SI copy is built on first read after the points change.
                if (_YValues == null)
                {
                    // Sized to the current point count and filled in point order.
                    _YValues = new double[Series[0].Points.Count];
                    int i = 0;
                    foreach (DataPoint p in Series[0].Points)
                        YValues[i++] = AxisY.ValueDefinition.ToSI(p.YValues[0]);
                }
                return _YValues;
            }
	    }

	    public void ZoomIn()
        {
            // Zooms X to the span between the left and right axis guides. The final true saves the
            // previous view so it can be restored.
            AxisX.ScaleView.Zoom(AxisX.AxisGuides.LeftGuide.Value, AxisX.AxisGuides.RightGuide.Value - AxisX.AxisGuides.LeftGuide.Value, DateTimeIntervalType.Auto, true);

            // Clearing the caches makes both zoomed getters scan again.
            YAutoScaleZoomedMaximum = null;
            YAutoScaleZoomedMinimum = null;
            // The caches must be cleared after Zoom moves the view and before these reads;
            // otherwise the old view's extents would be used.
            if (AutoScale)
            {
                AxisY.Maximum = YAutoScaleMaximum;
                AxisY.Minimum = YAutoScaleMinimum;
            }
        }

        public void ZoomOut()
        {
            // If the view is no longer zoomed afterwards, the getters below return the whole-data
            // extents.
            AxisX.ScaleView.ZoomReset();

            YAutoScaleZoomedMaximum = null;
            YAutoScaleZoomedMinimum = null;
            if(AutoScale)
            {
                AxisY.Maximum = YAutoScaleMaximum;
                AxisY.Minimum = YAutoScaleMinimum;
            }
        }

        public void AddLivePoint(double value)
        {
            // AddPoint has already advanced _RealTime, so the check and guide below use the time
            // of the next point. Example: with a 5 second span and the right edge at 12:00:10, a
            // next time of 12:00:10.5 moves the window to 12:00:05.5 through 12:00:10.5.
            AddPoint(value);
            // Once live data passes the right edge, the window scrolls so that its right edge is
            // the newest time. With no span set, the window is 10 seconds wide.
            if (_RealTime.ToOADate() > AxisX.Maximum)
            {
                AxisX.Maximum = _RealTime.ToOADate();
                AxisX.Minimum = (_RealTime - (VisibleTimeSpan ?? new TimeSpan(0, 0, 10))).ToOADate();
            }
            // The left guide and the cursor mark where the next point will land.
            AxisX.AxisGuides.LeftGuide.Visible = true;
            AxisX.AxisGuides.LeftGuide.Value = _RealTime.ToOADate();
            CursorX.SelectionStart = _RealTime.ToOADate();
        }

        public void AddPoint(double[] values)
        {
            // The left edge is set before the loop advances _RealTime. Example: starting at t with
            // a 1 ms interval, three values land at t, t+1 and t+2 ms, and the window becomes t to
            // t+3 ms, one interval past the last point. VisibleTimeSpan is not used here.
            AxisX.Minimum = _RealTime.ToOADate();
            foreach(double v in values)
                AddPoint(v);
            AxisX.Maximum = _RealTime.ToOADate();
        }

        public void AddPoint(double value)
        {
            // Any failure, including one from the auto-scale setters, is swallowed. _RealTime still
            // advances, so the next point keeps its own time.
            try
            {
                AddPoint(_RealTime, value);
            }
            catch(Exception) {}
            _RealTime += _Interval;
        }

        public void AddPoint(DateTime time, double value)
        {
            // Stored points, extents and the axis are all in axis units; readers convert back with
            // ToSI. Clearing _YValues makes the SI copy rebuild. The extent setters run maximum
            // first, then minimum, which is what gives a first point its .001 spread.
            double val = AxisY.ValueDefinition.FromSI(value);
            Series[0].Points.AddXY(time.ToOADate(), val);
            _YValues = null;
            YAutoScaleMaximum = val;
            YAutoScaleMinimum = val;
        }

        public void ClearPoints()
        {
            // Only the points and the SI cache are cleared. The Y extents, the zoomed caches and
            // _RealTime keep their values.
            Series[0].Points.Clear();
            _YValues = null;
        }

        public double[] GetPoints(DateTime startTime, DateTime endTime)
        {
            // Both ends are inclusive. Values come back in SI in stored order, and no match gives
            // an empty array.
            double start = startTime.ToOADate();
            double end = endTime.ToOADate();
            var values = Series[0].Points.Where(p => p.XValue >= start && p.XValue <= end).Select(p => AxisY.ValueDefinition.ToSI(p.YValues[0]));
            return values.ToArray();
        }
    }

    public class Channel2ChartArea : FDPGraphArea
    {
        public Channel2ChartArea(Graph graph) : base(graph, "Channel2")
        {
            // The exponent -3 shows the values in mV; they arrive in SI.
            AxisY.ValueDefinition = new ValueDefinition("", "CHx", "mV", "F8.3", -3, "", "");
            // AutoScale is still off here, so the axis is set to -2.5 through 2.5 at once.
            YScale = 2.5;
        }
    }
}
