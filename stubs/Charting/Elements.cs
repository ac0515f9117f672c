// Stand-in for the .NET Framework chart control (System.Windows.Forms.DataVisualization.Charting),
// written for running this project under Mono, whose own assembly of that name only throws.
// It holds just the types and members this project uses. This file: the chart elements (areas,
// axes, cursors, series, points) and the enums; Chart.cs holds the control that lays them out,
// paints them and handles the mouse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum AxisName { X = 0, Y = 1, X2 = 2, Y2 = 3 }
    public enum AxisEnabled { Auto, True, False }
    public enum AxisType { Primary, Secondary }
    public enum ChartValueType { Auto, Double, Single, Int32, Int64, UInt32, UInt64, String, DateTime, Date, Time, DateTimeOffset }
    public enum SeriesChartType { Point, FastPoint, Line, FastLine }
    public enum MarkerStyle { None, Square, Circle, Diamond, Triangle, Cross }
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }
    public enum DateTimeIntervalType { Auto, Number, Years, Months, Weeks, Days, Hours, Minutes, Seconds, Milliseconds, NotSet }
    public enum IntervalAutoMode { FixedCount, VariableCount }
    [Flags]
    public enum LabelAutoFitStyles { None = 0, IncreaseFont = 1, DecreaseFont = 2, StaggeredLabels = 4, LabelsAngleStep30 = 8, LabelsAngleStep45 = 16, LabelsAngleStep90 = 32, WordWrap = 64 }
    [Flags]
    public enum ScrollBarButtonStyles { None = 0, SmallScroll = 1, ResetZoom = 2, All = 3 }
    [Flags]
    public enum AreaAlignmentOrientations { None = 0, Vertical = 1, Horizontal = 2, All = 3 }
    [Flags]
    public enum AreaAlignmentStyles { None = 0, Position = 1, PlotPosition = 2, AxesView = 4, Cursor = 8, All = 15 }
    public enum ChartImageFormat { Jpeg, Png, Bmp, Tiff, Gif, Emf, EmfDual, EmfPlus }

    /// <summary>
    /// A rectangle in percent: of the control for an area's Position, of the area for its
    /// InnerPlotPosition. An automatic one (the default) is filled in by the chart's layout.
    /// </summary>
    public class ElementPosition
    {
        internal bool Auto;

        public ElementPosition(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// This parameterless constructor, the setters of X, Y, Width and Height, and the Auto flag
        /// are all internal in this stub, so project code can only build a fixed position through
        /// the four-argument constructor. The .NET class has a public parameterless constructor,
        /// public setters and a public Auto property.
        /// </summary>
        internal ElementPosition()
        {
            Auto = true;
        }

        public float X { get; internal set; }
        public float Y { get; internal set; }
        public float Width { get; internal set; }
        public float Height { get; internal set; }
    }

    public class Title
    {
        private ElementPosition _Position = new ElementPosition();

        public ElementPosition Position
        {
            get { return _Position; }
            set { _Position = value ?? new ElementPosition(); }
        }
    }

    public class ChartGraphics
    {
        internal ChartGraphics(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }
    }

    public class ChartPaintEventArgs : EventArgs
    {
        internal ChartPaintEventArgs(Chart chart, object element, ChartGraphics graphics)
        {
            Chart = chart;
            ChartElement = element;
            ChartGraphics = graphics;
        }

        public Chart Chart { get; private set; }
        public object ChartElement { get; private set; }
        public ChartGraphics ChartGraphics { get; private set; }
    }

    public class CursorEventArgs : EventArgs
    {
        public CursorEventArgs(ChartArea chartArea, Axis axis, double newPosition)
        {
            ChartArea = chartArea;
            Axis = axis;
            NewPosition = newPosition;
            NewSelectionStart = double.NaN;
            NewSelectionEnd = double.NaN;
        }

        public CursorEventArgs(ChartArea chartArea, Axis axis, double newSelectionStart, double newSelectionEnd)
        {
            ChartArea = chartArea;
            Axis = axis;
            NewPosition = double.NaN;
            NewSelectionStart = newSelectionStart;
            NewSelectionEnd = newSelectionEnd;
        }

        public ChartArea ChartArea { get; private set; }
        public Axis Axis { get; private set; }
        public double NewPosition { get; set; }
        public double NewSelectionStart { get; set; }
        public double NewSelectionEnd { get; set; }
    }

    /// <summary>
    /// Raised with AxisViewChanged after the user zoomed an axis with the mouse.
    /// </summary>
    public class ViewEventArgs : EventArgs
    {
        internal ViewEventArgs(Axis axis)
        {
            ViewAxis = axis;
        }

        /// <summary>
        /// This internal field is the only data the stub carries. The .NET class instead exposes
        /// public Axis, ChartArea, NewPosition, NewSize and NewSizeType properties.
        /// </summary>
        internal Axis ViewAxis;
    }

    public class ChartAreaCollection : IEnumerable<ChartArea>
    {
        private readonly List<ChartArea> _Items = new List<ChartArea>();
        private readonly Chart _Chart;

        internal ChartAreaCollection(Chart chart)
        {
            _Chart = chart;
        }

        public int Count
        {
            get { return _Items.Count; }
        }

        /// <summary>
        /// Areas can be looked up only by index through this public indexer. The .NET collection
        /// also has a public indexer by name; here that lookup exists only as the internal Find.
        /// </summary>
        public ChartArea this[int index]
        {
            get { return _Items[index]; }
        }

        public void Add(ChartArea area)
        {
            if (String.IsNullOrEmpty(area.Name))
                area.Name = "ChartArea" + (_Items.Count + 1);
            area.OwnerChart = _Chart;
            _Items.Add(area);
            _Chart.RequestRepaint();
        }

        internal ChartArea Find(string name)
        {
            return _Items.Find(a => a.Name == name);
        }

        public IEnumerator<ChartArea> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }
    }

    public class SeriesCollection : IEnumerable<Series>
    {
        private readonly List<Series> _Items = new List<Series>();
        private readonly Chart _Chart;

        internal SeriesCollection(Chart chart)
        {
            _Chart = chart;
        }

        public Series this[int index]
        {
            get { return _Items[index]; }
        }

        public void Add(Series series)
        {
            series.OwnerChart = _Chart;
            _Items.Add(series);
            _Chart.RequestRepaint();
        }

        public IEnumerator<Series> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }
    }

    public class ChartArea
    {
        internal Chart OwnerChart;
        private bool _Visible = true;
        private ElementPosition _Position = new ElementPosition();
        private ElementPosition _InnerPlotPosition = new ElementPosition();
        private Axis[] _Axes;

        public ChartArea()
            : this("")
        {
        }

        public ChartArea(string name)
        {
            Name = name;
            AlignWithChartArea = "NotSet";
            AlignmentOrientation = AreaAlignmentOrientations.Vertical;
            AlignmentStyle = AreaAlignmentStyles.All;
            BackColor = Color.Empty;
            BorderColor = Color.Black;
            BorderWidth = 1;
            BorderDashStyle = ChartDashStyle.NotSet;
            Axes = new Axis[] { new Axis(), new Axis(), new Axis(), new Axis() };
            CursorX = new Cursor(this, true);
            CursorY = new Cursor(this, false);
        }

        public string Name { get; set; }

        public virtual bool Visible
        {
            get { return _Visible; }
            set
            {
                _Visible = value;
                Repaint();
            }
        }

        public ElementPosition Position
        {
            get { return _Position; }
            set
            {
                _Position = value ?? new ElementPosition();
                Repaint();
            }
        }

        public ElementPosition InnerPlotPosition
        {
            get { return _InnerPlotPosition; }
            set
            {
                _InnerPlotPosition = value ?? new ElementPosition();
                Repaint();
            }
        }

        /// <summary>
        /// The four axes in the order X, Y, X2, Y2. Setting installs the given objects; each one
        /// takes the name of its slot.
        /// </summary>
        public Axis[] Axes
        {
            get { return (Axis[])_Axes.Clone(); }
            set
            {
                Axis[] axes = new Axis[4];
                for (int i = 0; i < 4; i++)
                {
                    axes[i] = value != null && i < value.Length && value[i] != null ? value[i] : (_Axes != null ? _Axes[i] : new Axis());
                    axes[i].AxisName = (AxisName)i;
                    axes[i].OwnerArea = this;
                }
                _Axes = axes;
                Repaint();
            }
        }

        public Axis AxisX
        {
            get { return _Axes[0]; }
        }

        public Axis AxisY
        {
            get { return _Axes[1]; }
        }

        public Cursor CursorX { get; private set; }
        public Cursor CursorY { get; private set; }
        public string AlignWithChartArea { get; set; }
        public AreaAlignmentOrientations AlignmentOrientation { get; set; }
        public AreaAlignmentStyles AlignmentStyle { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }
        public ChartDashStyle BorderDashStyle { get; set; }

        internal void Repaint()
        {
            if (OwnerChart != null)
                OwnerChart.RequestRepaint();
        }

        /// <summary>
        /// The area this one is aligned with for the given style, or null.
        /// </summary>
        internal ChartArea AlignMaster(AreaAlignmentStyles style)
        {
            if (OwnerChart == null || (AlignmentStyle & style) == 0 || String.IsNullOrEmpty(AlignWithChartArea))
                return null;
            ChartArea master = OwnerChart.ChartAreas.Find(AlignWithChartArea);
            return master == this ? null : master;
        }

        /// <summary>
        /// This area and all areas aligned with the same master for the given style.
        /// </summary>
        internal List<ChartArea> AlignGroup(AreaAlignmentStyles style)
        {
            List<ChartArea> group = new List<ChartArea>();
            if (OwnerChart == null)
            {
                group.Add(this);
                return group;
            }
            ChartArea master = AlignMaster(style) ?? this;
            foreach (ChartArea a in OwnerChart.ChartAreas)
                if (a == master || a == this || a.AlignMaster(style) == master)
                    group.Add(a);
            return group;
        }

        /// <summary>
        /// The series drawn in this area: those naming it, and those naming no area when this is
        /// the first area.
        /// </summary>
        internal IEnumerable<Series> BoundSeries()
        {
            if (OwnerChart == null)
                yield break;
            foreach (Series s in OwnerChart.Series)
                if (s.ChartArea == Name || (String.IsNullOrEmpty(s.ChartArea) && OwnerChart.ChartAreas.Count > 0 && OwnerChart.ChartAreas[0] == this))
                    yield return s;
        }
    }

    public class Axis
    {
        internal ChartArea OwnerArea;
        private double _Minimum = double.NaN;
        private double _Maximum = double.NaN;

        public Axis()
        {
            Interval = double.NaN;
            IntervalType = DateTimeIntervalType.Auto;
            IntervalOffsetType = DateTimeIntervalType.Auto;
            IntervalAutoMode = IntervalAutoMode.FixedCount;
            Crossing = double.NaN;
            MajorGrid = new Grid();
            MajorTickMark = new TickMark(true);
            MinorTickMark = new TickMark(false);
            LabelStyle = new LabelStyle();
            CustomLabels = new CustomLabelsCollection();
            ScaleView = new AxisScaleView(this);
            ScrollBar = new AxisScrollBar();
            Enabled = AxisEnabled.Auto;
            IsMarginVisible = true;
            IsLabelAutoFit = true;
            LabelAutoFitStyle = LabelAutoFitStyles.DecreaseFont | LabelAutoFitStyles.StaggeredLabels | LabelAutoFitStyles.LabelsAngleStep30 | LabelAutoFitStyles.WordWrap;
            LabelAutoFitMaxFontSize = 10;
            LabelAutoFitMinFontSize = 6;
        }

        public AxisName AxisName { get; internal set; }

        /// <summary>
        /// The set minimum, or the automatic one from the data when none is set (NaN = auto);
        /// NaN when there is no data either.
        /// </summary>
        public double Minimum
        {
            get
            {
                if (!double.IsNaN(_Minimum))
                    return _Minimum;
                double min, max;
                AutoRange(out min, out max);
                return min;
            }
            set
            {
                _Minimum = value;
                Repaint();
            }
        }

        public double Maximum
        {
            get
            {
                if (!double.IsNaN(_Maximum))
                    return _Maximum;
                double min, max;
                AutoRange(out min, out max);
                return max;
            }
            set
            {
                _Maximum = value;
                Repaint();
            }
        }

        public double Interval { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public double IntervalOffset { get; set; }
        public DateTimeIntervalType IntervalOffsetType { get; set; }
        public IntervalAutoMode IntervalAutoMode { get; set; }
        public bool IsLogarithmic { get; set; }
        public double Crossing { get; set; }
        public Grid MajorGrid { get; private set; }
        public TickMark MajorTickMark { get; private set; }
        public TickMark MinorTickMark { get; private set; }
        public LabelStyle LabelStyle { get; private set; }
        public CustomLabelsCollection CustomLabels { get; private set; }
        public AxisScaleView ScaleView { get; private set; }
        public AxisScrollBar ScrollBar { get; private set; }
        public AxisEnabled Enabled { get; set; }
        public bool IsMarginVisible { get; set; }
        public LabelAutoFitStyles LabelAutoFitStyle { get; set; }
        public int LabelAutoFitMaxFontSize { get; set; }
        public int LabelAutoFitMinFontSize { get; set; }
        public bool IsLabelAutoFit { get; set; }

        internal bool IsX
        {
            get { return AxisName == AxisName.X || AxisName == AxisName.X2; }
        }

        /// <summary>
        /// True for an X axis whose series hold date/time X values (OLE Automation dates).
        /// </summary>
        internal bool IsDate
        {
            get
            {
                if (!IsX || OwnerArea == null)
                    return false;
                foreach (Series s in OwnerArea.BoundSeries())
                    if (s.XValueType == ChartValueType.DateTime || s.XValueType == ChartValueType.Date || s.XValueType == ChartValueType.Time || s.XValueType == ChartValueType.DateTimeOffset)
                        return true;
                return false;
            }
        }

        internal void Repaint()
        {
            if (OwnerArea != null)
                OwnerArea.Repaint();
        }

        /// <summary>
        /// Range of the data of the series in this axis's area; the Y range is widened to whole
        /// multiples of a round step (to powers of ten on a logarithmic axis).
        /// </summary>
        internal void AutoRange(out double min, out double max)
        {
            min = double.NaN;
            max = double.NaN;
            if (OwnerArea == null)
                return;
            foreach (Series s in OwnerArea.BoundSeries())
            {
                if (s.Points.Count == 0)
                    continue;
                double lo = IsX ? s.Points.MinX : s.Points.MinY;
                double hi = IsX ? s.Points.MaxX : s.Points.MaxY;
                if (double.IsNaN(lo))
                    continue;
                min = double.IsNaN(min) ? lo : Math.Min(min, lo);
                max = double.IsNaN(max) ? hi : Math.Max(max, hi);
            }
            if (double.IsNaN(min))
                return;
            if (IsLogarithmic)
            {
                if (min <= 0)
                    min = 1;
                min = Math.Pow(10, Math.Floor(Math.Log10(min)));
                max = Math.Pow(10, Math.Ceiling(Math.Log10(Math.Max(max, min * 10))));
                return;
            }
            if (min == max)
            {
                min -= IsX ? 1 : (min == 0 ? 1 : Math.Abs(min) / 2);
                max += IsX ? 1 : (max == 0 ? 1 : Math.Abs(max) / 3);
            }
            if (!IsX)
            {
                double step = NiceStep((max - min) / 5);
                min = Math.Floor(min / step) * step;
                max = Math.Ceiling(max / step) * step;
            }
        }

        /// <summary>
        /// The shown range: the zoomed view, the view of the area this one is aligned with (X
        /// axes, AxesView alignment), or else the full range; 0..1 when nothing is known.
        /// </summary>
        internal void ViewRange(out double min, out double max)
        {
            AxisScaleView view = ScaleView;
            if (!view.IsZoomed && IsX && OwnerArea != null)
            {
                ChartArea master = OwnerArea.AlignMaster(AreaAlignmentStyles.AxesView);
                if (master != null && master.AxisX.ScaleView.IsZoomed)
                    view = master.AxisX.ScaleView;
            }
            if (view.IsZoomed)
            {
                min = view.ZoomPosition;
                max = view.ZoomPosition + view.ZoomSize;
            }
            else
            {
                min = Minimum;
                max = Maximum;
            }
            if (double.IsNaN(min) || double.IsInfinity(min))
                min = double.IsNaN(max) || double.IsInfinity(max) ? (IsLogarithmic ? 1 : 0) : max - 1;
            if (double.IsNaN(max) || double.IsInfinity(max) || max <= min)
                max = IsLogarithmic ? min * 10 : min + 1;
        }

        /// <summary>
        /// Maps a value to its position on the axis scale (log10 on a logarithmic axis).
        /// </summary>
        internal double Scale(double value)
        {
            if (!IsLogarithmic)
                return value;
            return value > 0 ? Math.Log10(value) : double.NaN;
        }

        internal double Unscale(double value)
        {
            return IsLogarithmic ? Math.Pow(10, value) : value;
        }

        private RectangleF PlotRectangle()
        {
            if (OwnerArea == null || OwnerArea.OwnerChart == null)
                return RectangleF.Empty;
            Chart chart = OwnerArea.OwnerChart;
            return chart.PlotRectangle(OwnerArea, chart.Width, chart.Height);
        }

        /// <summary>
        /// Value to pixel (relative to the control) over the current view.
        /// </summary>
        public double ValueToPixelPosition(double axisValue)
        {
            return ValueToPixel(axisValue, PlotRectangle());
        }

        public double PixelPositionToValue(double position)
        {
            RectangleF r = PlotRectangle();
            double min, max;
            ViewRange(out min, out max);
            double lo = Scale(min), hi = Scale(max);
            double f = IsX ? (position - r.Left) / r.Width : (r.Bottom - position) / r.Height;
            return Unscale(lo + f * (hi - lo));
        }

        internal double ValueToPixel(double value, RectangleF r)
        {
            double min, max;
            ViewRange(out min, out max);
            return ValueToPixel(value, r, min, max);
        }

        internal double ValueToPixel(double value, RectangleF r, double min, double max)
        {
            double lo = Scale(min), hi = Scale(max);
            double f = (Scale(value) - lo) / (hi - lo);
            return IsX ? r.Left + f * r.Width : r.Bottom - f * r.Height;
        }

        /// <summary>
        /// Length of one unit of an interval type in axis units: days for date/time types, 1
        /// otherwise.
        /// </summary>
        internal static double UnitLength(DateTimeIntervalType type)
        {
            switch (type)
            {
                case DateTimeIntervalType.Years: return 365;
                case DateTimeIntervalType.Months: return 30;
                case DateTimeIntervalType.Weeks: return 7;
                case DateTimeIntervalType.Days: return 1;
                case DateTimeIntervalType.Hours: return 1.0 / 24;
                case DateTimeIntervalType.Minutes: return 1.0 / 1440;
                case DateTimeIntervalType.Seconds: return 1.0 / 86400;
                case DateTimeIntervalType.Milliseconds: return 1.0 / 86400000;
                default: return 1;
            }
        }

        /// <summary>
        /// The smallest of 1, 2, 5 times a power of ten that is at least raw.
        /// </summary>
        internal static double NiceStep(double raw)
        {
            if (!(raw > 0) || double.IsInfinity(raw))
                return 1;
            double p = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / p;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * p;
        }
    }

    public class AxisScaleView
    {
        private readonly Axis _Axis;
        private readonly Stack<double[]> _History = new Stack<double[]>();

        internal AxisScaleView(Axis axis)
        {
            _Axis = axis;
            Zoomable = true;
            MinSize = double.NaN;
            MinSizeType = DateTimeIntervalType.Auto;
            Size = double.NaN;
            SizeType = DateTimeIntervalType.Auto;
            ZoomPosition = double.NaN;
            ZoomSize = double.NaN;
        }

        // The zoomed view; NaN when not zoomed.
        internal double ZoomPosition;
        internal double ZoomSize;

        public bool IsZoomed
        {
            get { return !double.IsNaN(ZoomPosition) && !double.IsNaN(ZoomSize); }
        }

        public double ViewMinimum
        {
            get
            {
                if (IsZoomed)
                    return ZoomPosition;
                return _Axis.Minimum;
            }
        }

        public double ViewMaximum
        {
            get
            {
                if (IsZoomed)
                    return ZoomPosition + ZoomSize;
                return _Axis.Maximum;
            }
        }

        // User-zoom limits and the scroll size; stored only.
        public bool Zoomable { get; set; }
        public DateTimeIntervalType MinSizeType { get; set; }
        public double MinSize { get; set; }
        public DateTimeIntervalType SizeType { get; set; }
        public double Size { get; set; }

        public void Zoom(double viewStart, double viewEnd)
        {
            SetView(viewStart, viewEnd - viewStart);
        }

        /// <summary>
        /// Shows viewSize (in units of viewSizeType; axis units for Auto) from viewPosition on;
        /// with saveState the previous view is kept for ZoomReset.
        /// </summary>
        public void Zoom(double viewPosition, double viewSize, DateTimeIntervalType viewSizeType, bool saveState)
        {
            if (saveState)
                _History.Push(new double[] { ZoomPosition, ZoomSize });
            SetView(viewPosition, viewSize * Axis.UnitLength(viewSizeType));
        }

        /// <summary>
        /// Goes back one saved view; without saved views the axis shows its full range.
        /// </summary>
        public void ZoomReset()
        {
            ZoomReset(1);
        }

        /// <summary>
        /// Goes back numberOfViews saved views; 0 (or more than are saved) shows the full range.
        /// </summary>
        public void ZoomReset(int numberOfViews)
        {
            double[] view = new double[] { double.NaN, double.NaN };
            if (numberOfViews <= 0 || numberOfViews >= _History.Count)
                _History.Clear();
            else
                for (int i = 0; i < numberOfViews; i++)
                    view = _History.Pop();
            SetView(view[0], view[1]);
        }

        private void SetView(double position, double size)
        {
            ZoomPosition = position;
            ZoomSize = size;
            _Axis.Repaint();
        }
    }

    /// <summary>
    /// All four settings start at false, zero or None, and they are only stored. The .NET scroll
    /// bar starts out enabled, positioned inside the area and showing all of its buttons.
    /// </summary>
    public class AxisScrollBar
    {
        public bool IsPositionedInside { get; set; }
        public ScrollBarButtonStyles ButtonStyle { get; set; }
        public double Size { get; set; }
        public bool Enabled { get; set; }
    }

    public class Grid
    {
        internal Grid()
        {
            Interval = double.NaN;
            Enabled = true;
            LineColor = Color.LightGray;
        }

        /// <summary>
        /// NaN: the lines follow the axis interval.
        /// </summary>
        public double Interval { get; set; }
        /// <summary>
        /// Enabled and LineColor are internal fields here, set only by the constructor, whereas
        /// they are public read-write properties in the .NET class.
        /// </summary>
        internal bool Enabled;
        internal Color LineColor;
    }

    public class TickMark
    {
        internal TickMark(bool enabled)
        {
            Enabled = enabled;
            Size = 1;
            LineColor = Color.Black;
        }

        public float Size { get; set; }
        public Color LineColor { get; set; }
        public bool Enabled { get; set; }
    }

    public class LabelStyle
    {
        private Font _Font = new Font(FontFamily.GenericSansSerif, 8f);

        internal LabelStyle()
        {
            Format = "";
            Enabled = true;
        }

        public string Format { get; set; }

        public Font Font
        {
            get { return _Font; }
            set { _Font = value ?? _Font; }
        }

        public bool Enabled { get; set; }
    }

    /// <summary>
    /// Custom axis labels; the project only clears them, so none are kept.
    /// </summary>
    public class CustomLabelsCollection
    {
        public void Clear()
        {
        }
    }

    public class Cursor
    {
        private readonly ChartArea _Area;
        private readonly bool _IsX;
        private double _Position = double.NaN;
        private double _SelectionStart = double.NaN;
        private double _SelectionEnd = double.NaN;

        internal Cursor(ChartArea area, bool isX)
        {
            _Area = area;
            _IsX = isX;
            Interval = 1;
            IntervalType = DateTimeIntervalType.Auto;
            IntervalOffsetType = DateTimeIntervalType.Auto;
            SelectionColor = Color.LightGray;
            LineColor = Color.Red;
            AutoScroll = true;
        }

        public double Position
        {
            get { return _Position; }
            set
            {
                _Position = value;
                _Area.Repaint();
            }
        }

        public double SelectionStart
        {
            get { return _SelectionStart; }
            set
            {
                _SelectionStart = value;
                _Area.Repaint();
            }
        }

        public double SelectionEnd
        {
            get { return _SelectionEnd; }
            set
            {
                _SelectionEnd = value;
                _Area.Repaint();
            }
        }

        public double Interval { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public DateTimeIntervalType IntervalOffsetType { get; set; }
        public double IntervalOffset { get; set; }
        public Color SelectionColor { get; set; }
        public Color LineColor { get; set; }
        public bool AutoScroll { get; set; }
        // Enable moving the cursor and selecting a range with the mouse (both off by default).
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }

        internal Axis Axis
        {
            get { return _IsX ? _Area.AxisX : _Area.AxisY; }
        }

        public void SetSelectionPosition(double newStart, double newEnd)
        {
            _SelectionStart = newStart;
            SelectionEnd = newEnd;
        }

        /// <summary>
        /// Puts the cursor at the axis value under the pixel (X of the point for the X cursor, Y
        /// for the Y cursor), rounded to the cursor interval when roundToBoundary is set.
        /// </summary>
        public void SetCursorPixelPosition(PointF point, bool roundToBoundary)
        {
            double value = Axis.PixelPositionToValue(_IsX ? point.X : point.Y);
            Position = roundToBoundary ? Round(value) : value;
        }

        /// <summary>
        /// Rounds a value to the nearest multiple of Interval (in IntervalType units) from
        /// IntervalOffset.
        /// </summary>
        internal double Round(double value)
        {
            double step = Interval * Axis.UnitLength(IntervalType);
            if (!(step > 0) || Axis.IsLogarithmic)
                return value;
            double offset = IntervalOffset * Axis.UnitLength(IntervalOffsetType);
            return offset + Math.Round((value - offset) / step) * step;
        }
    }

    public class Series
    {
        internal Chart OwnerChart;

        public Series(string name)
        {
            SeriesName = name;
            Points = new DataPointCollection(this);
            // A new series draws as a Line in this stub. The .NET class defaults to Column, which
            // this stub's SeriesChartType does not even define.
            ChartType = SeriesChartType.Line;
            ChartArea = "";
            Color = Color.Empty;
        }

        /// <summary>
        /// The name is kept in an internal field with no public accessor. The .NET Series exposes
        /// it as the public Name property.
        /// </summary>
        internal string SeriesName;
        public DataPointCollection Points { get; private set; }
        public SeriesChartType ChartType { get; set; }
        public AxisType XAxisType { get; set; }
        public AxisType YAxisType { get; set; }
        public ChartValueType XValueType { get; set; }
        public Color Color { get; set; }
        // Name of the area the series is drawn in.
        public string ChartArea { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
    }

    public class DataPoint
    {
        /// <summary>
        /// Points can only be created by the collection's Add methods, because this constructor is
        /// internal. The .NET DataPoint has public constructors.
        /// </summary>
        internal DataPoint(double x, double[] y)
        {
            XValue = x;
            YValues = y;
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    /// <summary>
    /// The points of a series in insertion order, with the data range kept up to date.
    /// </summary>
    public class DataPointCollection : IEnumerable<DataPoint>
    {
        private readonly List<DataPoint> _Items = new List<DataPoint>();
        private readonly Series _Series;
        internal double MinX, MaxX, MinY, MaxY;

        internal DataPointCollection(Series series)
        {
            _Series = series;
            ResetRange();
        }

        public int Count
        {
            get { return _Items.Count; }
        }

        /// <summary>
        /// This indexer is internal, so project code can only enumerate the points. The .NET
        /// collection has a public indexer.
        /// </summary>
        internal DataPoint this[int index]
        {
            get { return _Items[index]; }
        }

        public int AddXY(double xValue, double yValue)
        {
            return Add(xValue, new double[] { yValue });
        }

        /// <summary>
        /// X and Y values may be numbers or DateTimes (stored as OLE Automation dates).
        /// </summary>
        public int AddXY(object xValue, params object[] yValue)
        {
            double[] y = new double[yValue.Length];
            for (int i = 0; i < y.Length; i++)
                y[i] = ToDouble(yValue[i]);
            return Add(ToDouble(xValue), y);
        }

        public void Clear()
        {
            _Items.Clear();
            ResetRange();
            Repaint();
        }

        private static double ToDouble(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToOADate();
            return Convert.ToDouble(value);
        }

        private int Add(double x, double[] y)
        {
            _Items.Add(new DataPoint(x, y));
            if (!double.IsNaN(x))
            {
                MinX = double.IsNaN(MinX) ? x : Math.Min(MinX, x);
                MaxX = double.IsNaN(MaxX) ? x : Math.Max(MaxX, x);
            }
            if (y.Length > 0 && !double.IsNaN(y[0]) && !double.IsInfinity(y[0]))
            {
                MinY = double.IsNaN(MinY) ? y[0] : Math.Min(MinY, y[0]);
                MaxY = double.IsNaN(MaxY) ? y[0] : Math.Max(MaxY, y[0]);
            }
            Repaint();
            return _Items.Count - 1;
        }

        private void ResetRange()
        {
            MinX = MaxX = MinY = MaxY = double.NaN;
        }

        private void Repaint()
        {
            if (_Series.OwnerChart != null)
                _Series.OwnerChart.RequestRepaint();
        }

        public IEnumerator<DataPoint> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }
    }
}
