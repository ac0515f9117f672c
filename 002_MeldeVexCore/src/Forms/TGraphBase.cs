/*
 * Chart control that keeps the X-axis view range in step with the axis scale view, lays out its
 * visible chart areas stacked vertically, and offers zoom in, out, to and reset. The range is held
 * both as OLE Automation dates (ViewMinimum/ViewMaximum) and as DateTimes
 * (ZoomViewStart/ZoomViewEnd). An axis view change copies the range, raises OnAxisViewChanged,
 * then runs ViewChanged, which updates the zoom cursor, optionally rescales Y and tells every
 * GraphChartArea. Paint hooks hand each GraphChartArea its pixel rectangle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using MeldeVex.Core.Data;

#region GRAPH CLASSES
namespace MeldeVex.Core.Forms
{
    public class TGraphBase : Graph
    {
        public delegate void _AxisViewChanged(ViewEventArgs e);

        /// <summary>
        /// Pixel sizes used by ParentSizeChanged: frame slack, outer offsets, vertical gap per
        /// graph, and the left, right, top and bottom margins of each inner plot.
        /// </summary>
        protected const int _FrameMargin = 4;
        protected const int _GraphXOffset = 8;
        protected const int _GraphYOffset = 8;
        protected const int _GraphYSpacing = 8;
        protected const int _GraphXMarginOffs = 65;
        protected const int _GraphXMargin = 25;
        protected const int _GraphYMarginOffs = 30;

        protected bool _PreviewMode;
        protected bool _AutoScale;
        protected bool _FullScreen;
        protected ulong _LocationId;
        protected ulong _ClusterId;

        protected int _GraphKeyAreaWidth = 145;
        protected int _GraphYMargin = 30;

        System.Windows.Forms.Timer _FirstDrawTimer = new System.Windows.Forms.Timer();

        public int GraphsPerPage = 2;

        public double ViewMinimum;
        public double ViewMaximum;

        /// <summary>
        /// Start above end is the "no view yet" state until the first axis view change sets real
        /// values.
        /// </summary>
        public DateTime ZoomViewStart = DateTime.MaxValue;
        public DateTime ZoomViewEnd = DateTime.MinValue;

        public bool FullScreen
        {
            get { return _FullScreen; }
            set
            {
                // The layout is rebuilt only when the value actually changes, because full screen
                // alters the per-page height divisor.
                if (_FullScreen != value)
                {
                    _FullScreen = value;

                    ParentSizeChanged();
                }
            }
        }

        _AxisViewChanged _OnAxisViewChanged;
        public event _AxisViewChanged OnAxisViewChanged
        {
            // The add and remove accessors are synchronized so that concurrent subscribers do not
            // lose each other's handlers.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { _OnAxisViewChanged += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { _OnAxisViewChanged -= value; }
        }

        public ulong ValueLocationId { get { return _LocationId; } }
        public ulong ValueClusterId { get { return _ClusterId; } }

        //-------------------------------------------------------------------

        public TGraphBase() : base()
        {
            this.AxisViewChanged += new EventHandler<ViewEventArgs>(TGraphBase_AxisViewChanged);
            this.Customize += new EventHandler(TGraphBase_Customize);

            _FirstDrawTimer.Tick += new EventHandler(FirstDrawTimer_Tick);
            _FirstDrawTimer.Interval = 10;

            // A 0/0 range marks "never drawn"; TGraphBase_Customize checks for it to defer the
            // first view update.
            this.ViewMinimum = 0;
            this.ViewMaximum = 0;
        }

        void FirstDrawTimer_Tick(object sender, EventArgs e)
        {
            // One-shot: the timer stops itself, syncs the view range once the chart has laid out,
            // and only then shows the control.
            _FirstDrawTimer.Stop();
            TGraphBase_AxisViewChanged(this, null);
            this.Visible = true;
        }

        void TGraphBase_Customize(object sender, EventArgs e)
        {
            // While no view range has been captured, the chart is hidden and a 10 ms timer is
            // started.
            if (ChartAreas.Count > 0 && this.ViewMinimum == 0 && this.ViewMaximum == 0) { this.Visible = false; _FirstDrawTimer.Start(); }
        }

        protected override void OnPrePaint(ChartPaintEventArgs e)
        {
            if (e.ChartElement is GraphChartArea)
            {
                GraphChartArea ga = (GraphChartArea)e.ChartElement;
                // The pre-paint pass gets the area's position converted to pixels, so the area can
                // draw in device coordinates.
                ga.OnPrePaint(e, PositionToPixels(ga.Position));
            }
            base.OnPrePaint(e);
        }

        protected override void OnPostPaint(ChartPaintEventArgs e)
        {
            if (e.ChartElement is GraphChartArea)
            {
                GraphChartArea ga = (GraphChartArea)e.ChartElement;
                ga.OnPostPaint(e, PositionToPixels(ga.Position));
            }
            base.OnPostPaint(e);
        }

        protected virtual void RescaleY() { }


        #region AUTO ZOOM
        public void SetAutoZoom(bool autoZoom) { this.AutoZoom = autoZoom; }
        #endregion


        #region GRAPH KEY AREA
        public int GraphKeyAreaWidth
        {
            get { return _GraphKeyAreaWidth; }
            set { _GraphKeyAreaWidth = value; }
        }
        #endregion


        protected virtual void ViewChanged()
        {
            if (ChartArea == null) return;

            if (IsCursorSelectionValid())
            {
                // A valid cursor selection becomes the zoom cursor. Otherwise the zoom cursor
                // falls back to the current view range.
                ZoomCursorStart = DateTime.FromOADate(ChartArea.CursorX.SelectionStart);
                ZoomCursorEnd = DateTime.FromOADate(ChartArea.CursorX.SelectionEnd);
            }
            else
            {   // error fix
                ZoomCursorStart = ZoomViewStart;
                ZoomCursorEnd = ZoomViewEnd;
            }

            // Y is rescaled before the areas are notified, so each area sees the new scale.
            if (_AutoScale) RescaleY();
            foreach (GraphChartArea ga in ChartAreas) ga.ViewChanged();
            Graph_CursorPositionChanged(ChartArea, null);
        }

        void TGraphBase_AxisViewChanged(object sender, ViewEventArgs e)
        {
            AxisScaleView scale = ChartArea.AxisX.ScaleView;
            // NaN bounds leave the stored range and subscribers untouched, but ViewChanged still
            // runs. Internal callers pass e as null, so subscribers then receive null.
            if (!double.IsNaN(scale.ViewMinimum) && !double.IsNaN(scale.ViewMaximum))
            {
                ViewMinimum = scale.ViewMinimum;
                ViewMaximum = scale.ViewMaximum;
                ZoomViewStart = DateTime.FromOADate(ViewMinimum);
                ZoomViewEnd = DateTime.FromOADate(ViewMaximum);

                if (this._OnAxisViewChanged != null) _OnAxisViewChanged(e);
            }

            ViewChanged();
        }

        public virtual void ParentSizeChanged()
        {
            if (this.Parent == null) return;

            int visibleGraphs = 0;
            foreach (GraphChartArea ga in ChartAreas) { if (ga.Visible) visibleGraphs++; }

            // Example: a parent 604 px high with GraphsPerPage 2 and 3 visible graphs gives 600 /
            // 2 × 3 = 900 px, so the control scrolls. In full screen it gives 600 × 3 = 1800 px.
            // With fewer than 2 visible graphs the height is 600 px.
            if (visibleGraphs < 2) this.Height = this.Parent.Height - _FrameMargin;
            else this.Height = (this.Parent.Height - _FrameMargin) / (_FullScreen ? 1 : GraphsPerPage) * visibleGraphs;

            this.Width = this.Parent.Width - _FrameMargin;

            // Any exception during layout is swallowed, leaving the areas positioned so far as
            // they are.
            try
            {
                int counter = 0;

                // Pixel height left after the top offset and one spacing per graph, converted to
                // chart units and split evenly. Example: 900 − 8 − 3 × 8 = 868 px worth for 3
                // graphs.
                float height = PositionFromPixels(0, this.Height - _GraphYOffset - visibleGraphs * _GraphYSpacing).Y / visibleGraphs;
                float yOffs = PositionFromPixels(0, _GraphYOffset).Y;

                float yMarginOffs = PositionFromPixels(0, _GraphYOffset).Y;
                float xOffs = PositionFromPixels(_GraphXOffset, 0).X;
                // Preview mode drops the key area, so the plots use nearly the full width.
                int xMargin = (_PreviewMode ? _GraphXOffset : _GraphKeyAreaWidth);
                float width = PositionFromPixels(this.Width - xMargin - _GraphXOffset, 0).X;

                foreach (GraphChartArea ga in ChartAreas)
                {
                    if (ga.Visible)
                    {
                        if (!_PreviewMode)
                            ga.AlignWithChartArea = ChartArea.Name;
                        // Each visible area is stacked below the previous one by its height plus
                        // the converted top offset.
                        ga.Position = new ElementPosition(xOffs, yOffs + counter * (height + yMarginOffs), width, height);
                        System.Drawing.Rectangle pos = PositionToPixels(ga.Position);
                        // The inner plot is set in pixels within the area: 65 px left, 25 px
                        // right, 30 px top and _GraphYMargin bottom.
                        ElementPosition innerPos = PositionFromPixels(_GraphXMarginOffs, _GraphYMarginOffs, pos.Width - _GraphXMarginOffs - _GraphXMargin, pos.Height - _GraphYMargin - _GraphYMarginOffs, pos);
                        ga.InnerPlotPosition = innerPos;
                        counter++;
                    }
                }
            }
            catch { }
        }

        public virtual void ZoomReset()
        {
            ZoomOut(true);
        }

        public virtual void ZoomOut()
        {
            ZoomOut(false);
        }

        public virtual void ZoomOut(bool reset)
        {
            // The current range is saved before the reset so that it can be marked as a cursor
            // selection afterwards.
            double minX = ViewMinimum;
            double maxX = ViewMaximum;
            bool zoomed = ChartArea.AxisX.ScaleView.IsZoomed;
            // ZoomReset(0) clears every saved zoom level, while ZoomReset(1) steps back one level.
            ChartArea.AxisX.ScaleView.ZoomReset(reset ? 0 : 1);
            ZoomStateReset();
            TGraphBase_AxisViewChanged(this, null);
            // After zooming out from a zoomed view, every area gets a selection over the range
            // just left, unless ZoomCursorOnly is set.
            if(zoomed && !ZoomCursorOnly) {
                foreach(GraphChartArea ga in ChartAreas) {
                    //applying cursor position
                    ga.CursorX.SelectionStart = minX;
                    ga.CursorX.SelectionEnd = maxX;
                    ga.CursorX.Position = ChartArea.CursorX.SelectionEnd;
                }
                Graph_CursorPositionChanged(ChartArea, null);
            }
            ZoomState = ZoomStateType.Defined;
        }

        public virtual void ZoomIn()
        {
            // The selection start snaps forward to the first point of Series[0] at or after it. If
            // there is no such point, it stays unchanged. Series[0] must exist.
            IEnumerable<DataPoint> list = Series[0].Points.AsEnumerable().Where(p => p.XValue >= ChartArea.CursorX.SelectionStart);
            if (list.Count() > 0)
            {
                DataPoint point = list.First();
                ChartArea.CursorX.SelectionStart = point.XValue;
            }

            this.ViewMinimum = ChartArea.CursorX.SelectionStart;
            this.ViewMaximum = ChartArea.CursorX.SelectionEnd;
            this.ZoomViewStart = DateTime.FromOADate(this.ViewMinimum);
            this.ZoomViewEnd = DateTime.FromOADate(this.ViewMaximum);
            // The zoom is saved as a state (last argument true), so ZoomOut(false) can step back
            // to the view before it.
            this.ChartArea.AxisX.ScaleView.Zoom(this.ViewMinimum, this.ViewMaximum - this.ViewMinimum, DateTimeIntervalType.Auto, true);

            ZoomStateReset();
            TGraphBase_AxisViewChanged(this, null);

            // The selection and cursor are cleared so that the next zoom needs a new selection.
            this.ChartArea.CursorX.SetSelectionPosition(0, 0);
            this.ChartArea.CursorX.Position = 0;
        }

        public virtual void ZoomTo(DateTime start, DateTime end)
        {
            this.ViewMinimum = start.ToOADate();
            this.ViewMaximum = end.ToOADate();
            this.ZoomViewStart = start;
            this.ZoomViewEnd = end;

            this.ChartArea.AxisX.ScaleView.Zoom(this.ViewMinimum, this.ViewMaximum - this.ViewMinimum, DateTimeIntervalType.Auto, true);
            ZoomStateReset();

            // Unlike ZoomIn, this path calls ViewChanged directly, so OnAxisViewChanged is not
            // raised.
            ViewChanged();
        }

        public virtual bool IsZoomAllowed() 
        {
            if (Double.IsNaN(ChartArea.CursorX.SelectionStart) || Double.IsNaN(ChartArea.CursorX.SelectionEnd)) return false;
            DateTime start = DateTime.FromOADate(ChartArea.CursorX.SelectionStart), end = DateTime.FromOADate(ChartArea.CursorX.SelectionEnd);
            // The span is compared in minutes against twice CursorX.Interval. Example: an interval
            // of 5 needs a selection of at least 10 minutes.
            return ((end - start).TotalMinutes >= ChartArea.CursorX.Interval * 2);
        }

        /// <summary>
        /// The count is checked first, so ChartArea is not accessed when there are no areas.
        /// </summary>
        public virtual bool IsZoomed() { return ChartAreas.Count() > 0 && ChartArea.AxisX.ScaleView.IsZoomed; }
    }
}
#endregion
