/*
 * Provides a Windows Forms chart that turns left-button drags into an X-axis zoom selection, lets
 * the user drag either edge of a finished selection, and reports clicks on axes. Mouse down, up
 * and move events all run one handler that sets the pointer shape and steps a zoom state machine.
 * Cursor changes from the base chart and from that state machine both pass through
 * Graph_CursorPositionChanged, which normalizes the selection values, raises
 * CursorPositionChangedEvent and updates value labels on every chart area. Chart areas are cast to
 * GraphChartArea throughout, and selection edits are copied to every area so they stay in step.
 * Export helpers render the chart as a bitmap for saving, copying or printing, optionally below a
 * header control.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;
using MeldeVex.Core.GUI;
using System.Drawing;
using System.Drawing.Imaging;

#endregion

namespace MeldeVex.Core.Forms
{
    public class Graph : Chart
    {
        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose when disposing is true.
        /// </summary>
        private IContainer components;

        public delegate void CursorPositionChangedEventHandler(object sender, CursorEventArgs e);
        private CursorPositionChangedEventHandler _CursorPositionChangedEventHandler;
        /// <summary>
        /// Raised from Graph_CursorPositionChanged with the normalized selection, after NaN edges
        /// are filled or cleared.
        /// </summary>
        public event CursorPositionChangedEventHandler CursorPositionChangedEvent
        {
            add { _CursorPositionChangedEventHandler += value; }
            remove { _CursorPositionChangedEventHandler -= value; }
        }

        private EventHandler _AutoZoomEventHandler;
        /// <summary>
        /// Raised when a drag-defined selection is completed and AutoZoom is true.
        /// </summary>
        public event EventHandler AutoZoomEvent
        {
            add { _AutoZoomEventHandler += value; }
            remove { _AutoZoomEventHandler -= value; }
        }

        private EventHandler _GraphDrawStartEvent;
        /// <summary>
        /// Raised from OnPrePaint with the paint args, and from DrawStartEvent with null args
        /// before data binding, so handlers must accept a null EventArgs.
        /// </summary>
        public event EventHandler GraphDrawStartEvent
        {
            add { _GraphDrawStartEvent += value; }
            remove { _GraphDrawStartEvent -= value; }
        }

        private EventHandler _GraphDrawEndEvent;
        /// <summary>
        /// Raised from OnPostPaint after the base painting has finished, only for the pass whose
        /// element is the Graph itself.
        /// </summary>
        public event EventHandler GraphDrawEndEvent
        {
            add { _GraphDrawEndEvent += value; }
            remove { _GraphDrawEndEvent -= value; }
        }

        private GraphChartArea _CachedChartArea = null;

        /// <summary>
        /// Returns the cached area while it is still visible. Otherwise it picks the first visible
        /// area, falling back to the first area, or null when there are none. For areas A (hidden)
        /// and B (visible), B is returned. When every area is hidden, A is returned and looked up
        /// again on each read, because the cache check requires Visible. The cast throws if the
        /// chosen area is not a GraphChartArea.
        /// </summary>
        public GraphChartArea ChartArea
        {
            get
            {
                if (_CachedChartArea != null && _CachedChartArea.Visible)
                    return _CachedChartArea;

                _CachedChartArea = (GraphChartArea)ChartAreas.FirstOrDefault(a => a.Visible);
                _CachedChartArea = _CachedChartArea ?? (ChartAreas.Count > 0 ? (GraphChartArea)ChartAreas[0] : null);
                return _CachedChartArea;
            }
        }

        // Mode to use graph without zoom capability and showing cursor values.
        protected bool ZoomCursorOnly;

        protected bool AutoZoom;

        /// <summary>
        /// Drag flow: Idle -&gt; Defining on press, Defining -&gt; Defined on release with a
        /// non-empty selection, Defined -&gt; ModifyStart/ModifyEnd on a press at an edge, and back
        /// to Defined on release. Cursor is used instead of Defining in cursor-only mode and
        /// returns to Idle on release.
        /// </summary>
        protected enum ZoomStateType
        {
            Idle,
            Defining,
            Defined,
            ModifyStart,
            ModifyEnd,
            Cursor
        }

        protected ZoomStateType ZoomState;
        /// <summary>
        /// True only while base.OnMouseDown runs. Graph_CursorPositionChanged uses it to fill NaN
        /// selection edges with the clicked position instead of the existing selection.
        /// </summary>
        protected bool _MouseClicked;

        /// <summary>
        /// Selection start as a date, read through DateTime.FromOADate, so the X axis values are
        /// taken as OLE Automation dates. Updated when a drag ends and while an edge is dragged.
        /// </summary>
        public DateTime ZoomCursorStart;

        public DateTime ZoomCursorEnd;

        /// <summary>
        /// The last args object handled for each axis, compared by reference so the same object is
        /// not processed twice.
        /// </summary>
        private CursorEventArgs _LastXCursorEvent = null;
        private CursorEventArgs _LastYCursorEvent = null;

        /// <summary>
        /// The axis under the pointer, recorded while no button is pressed. The next move with the
        /// left button reports it as a click.
        /// </summary>
        private Axis _CursorAxis = null;
        private GraphChartArea _CursorChartArea = null;

        private bool _SaveOngoing = false;

        public bool SaveOngoing
        {
            get { return _SaveOngoing; }
        }

        public delegate void AxisClickedEventHandler(object sender, Axis axis, MouseEventArgs e);
        private AxisClickedEventHandler _AxisClickedEventHandler;
        public event AxisClickedEventHandler AxisClickedEvent
        {
            add { _AxisClickedEventHandler += value; }
            remove { _AxisClickedEventHandler -= value; }
        }

        /// <summary>
        /// Write-only switch, true by default, that lets a right-to-left drag be reordered so the
        /// start edge is the smaller value.
        /// </summary>
        public bool SwapReversed { set { _SwapReversed = value; } }
        private bool _SwapReversed = true;

        // -------------------------------------
        public Graph()
        {
            // ZoomCursorOnly starts false, so drags define zoom selections until SetCursorOnlyMode
            // changes it.
            InitializeComponent();
            ZoomCursorOnly = false;
            // Both the Changing and Changed events run the same logic, so listeners and labels
            // follow the cursor while it is being dragged as well as when it settles.
            this.CursorPositionChanged += new EventHandler<CursorEventArgs>(Graph_CursorPositionChanged);
            this.CursorPositionChanging += new EventHandler<CursorEventArgs>(Graph_CursorPositionChanging);

            // Press and release are routed through the move handler so the state machine sees
            // button transitions at the moment they happen.
            this.MouseMove += new MouseEventHandler(Graph_MouseMove);
            this.MouseUp += new MouseEventHandler(Graph_MouseUp);
            this.MouseDown += new MouseEventHandler(Graph_MouseDown);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        /// <summary>
        /// This runs only when base.OnMouseDown raises MouseDown. OnMouseDown skips the base call
        /// for a press on a selection edge, so that press does not reach here.
        /// </summary>
        private void Graph_MouseDown(object sender, MouseEventArgs e)
        {
            this.Graph_MouseMove(sender, e);
        }

        /// <summary>
        /// Lets the release step (Defining -&gt; Defined, Modify -&gt; Defined, Cursor -&gt; Idle)
        /// run without waiting for another mouse move.
        /// </summary>
        private void Graph_MouseUp(object sender, MouseEventArgs e)
        {
            this.Graph_MouseMove(sender, e);
        }
        
        /// <summary>
        /// With a defined selection, a press within 2 px of either edge bypasses the chart's own
        /// press handling, so no new selection starts and the edge can be dragged. Any other press
        /// goes to the base with _MouseClicked raised for the duration of that call, so cursor
        /// events raised inside it see the flag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if( ZoomState != ZoomStateType.Defined || ( !CursorAtStart(e) && !CursorAtEnd(e) ))
            {
                _MouseClicked = true;
                base.OnMouseDown(e);
                _MouseClicked = false;
            }
        }
        /// <summary>
        /// Check validity of zoom selection.
        /// </summary>
        /// <returns>Returns true if it is a valid selection.</returns>
        public bool IsCursorSelectionValid()
        {
            // Start value 0 is treated as "no selection". Double.Equals reports NaN as equal to
            // NaN, unlike ==, so the NaN test works. Example: start 3, end 3 -> false; start 3,
            // end 7 -> true.
            double start = ChartArea.CursorX.SelectionStart;

            // Zoom selection valid?
            if (!start.Equals(0.0))
                if (!ChartArea.CursorX.SelectionStart.Equals(Double.NaN))
                    return (ChartArea.CursorX.SelectionStart != ChartArea.CursorX.SelectionEnd);

            return false;
        }


        protected void ZoomStateReset()
        {
            ZoomState = ZoomStateType.Idle;
        }


        /// <summary>
        /// Check if the cursor is over the start cursor line of a selection.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected bool CursorAtStart(MouseEventArgs e)
        {
            // The selection start is converted to a pixel column, and the test is true within 2 px
            // either side of the pointer. For an edge at pixel 100, pointer X 98..102 matches. Any
            // exception from the conversion makes the result false.
            try
            {
                int edgeX = (int)ChartArea.AxisX.ValueToPixelPosition(ChartArea.CursorX.SelectionStart);

                if ( edgeX >= (e.X - 2) && edgeX <= (e.X + 2))
                    return true;
            }
            catch
            {
                ;
            }

            return false;
        }

        /// <summary>
        /// Check if the cursor is over the end cursor line of a selection.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected bool CursorAtEnd(MouseEventArgs e)
        {
            try
            {
                // Uses CursorX.Position rather than SelectionEnd, because after a drag, after the
                // reversed-drag swap and while the end edge is dragged, the position is kept on
                // the end edge.
                int edgeX = (int)ChartArea.AxisX.ValueToPixelPosition(ChartArea.CursorX.Position);

                if ( edgeX >= (e.X - 2) && edgeX <= (e.X + 2) )
                    return true;
            }
            catch
            {
                ;
            }

            return false;
        }

        /// <summary>
        /// Areas are checked in collection order, and the first hit wins. For a plot at x=50, y=20,
        /// w=300, h=200: the Y axis matches 40&lt;X&lt;50 and 15&lt;Y&lt;225; the X axis matches
        /// 45&lt;X&lt;355 and 220&lt;Y&lt;230. The Y strip is tested before the X strip within each
        /// area.
        /// </summary>
        protected virtual bool IsMouseOverAxis(Point p, out GraphChartArea chartArea, out Axis axis)
        {
            foreach (GraphChartArea chart in ChartAreas)
            {
                Rectangle r = this.PositionToPixels(chart.InnerPlotPosition, chart.Position);

                // The out parameter is set before the tests; a miss is reset to null after the
                // loop.
                chartArea = chart;
                if (p.X > r.X - 10 && p.X < r.X && p.Y > r.Y - 5 && p.Y < r.Y + r.Height + 5)
                {
                    axis = chart.AxisY;
                    return true;
                }
                if (p.X > r.X - 5 && p.X < r.X + r.Width + 5 && p.Y > r.Y + r.Height && p.Y < r.Y + r.Height + 10)
                {
                    axis = chart.AxisX;
                    return true;
                }
            }

            chartArea = null;
            axis = null;
            return false;
        }

        /// <summary>
        /// The area is notified before external subscribers, which receive the area as sender.
        /// </summary>
        protected virtual void OnAxisClickedEvent(GraphChartArea chart, Axis axis, MouseEventArgs e)
        {
            chart.OnAxisClickedEvent(axis, e);
            if (_AxisClickedEventHandler != null)
                _AxisClickedEventHandler(chart, axis, e);
        }

        private void Graph_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover phase with no button pressed: a hand pointer shows over an axis strip, and
            // that axis is remembered for the next press.
            if (Control.MouseButtons == MouseButtons.None)
            {              
                GraphChartArea chart;
                Axis axis;
                if (IsMouseOverAxis(new Point(e.X, e.Y), out chart, out axis))
                {
                    this.Cursor = Cursors.Hand;
                    _CursorAxis = axis;
                    _CursorChartArea = chart;                    
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                    _CursorChartArea = null;
                    _CursorAxis = null;
                }
            }
            else
            {
                // Only the first left-button event after hovering reports the click; clearing the
                // fields keeps a held drag from repeating it. This also runs for the press itself
                // through Graph_MouseDown.
                if (Control.MouseButtons == MouseButtons.Left)
                {
                    if (_CursorAxis != null && _CursorChartArea != null )
                    {
                        OnAxisClickedEvent(_CursorChartArea, _CursorAxis, e);
                        _CursorAxis = null;
                        _CursorChartArea = null;
                    }
                }
            }


            // Zoom handling stops when there are no areas or the X cursor is unset, with 0 treated
            // as unset as elsewhere.
            if (ChartAreas.Count == 0 || Double.IsNaN(ChartArea.CursorX.Position) || ChartArea.CursorX.Position == 0.0)
                return;
            
            if (Control.MouseButtons == MouseButtons.Left)
            {
                // A press outside every plot rectangle while Idle or Defined clears both cursors
                // of the main area.
                if (ZoomState == ZoomStateType.Idle || ZoomState == ZoomStateType.Defined)
                {
                    bool valid = false;
                    foreach (GraphChartArea chart in ChartAreas)
                    {
                        Rectangle r = PositionToPixels(chart.InnerPlotPosition, chart.Position);
                        if (e.X >= r.X && e.X < (r.X + r.Width) && e.Y >= r.Y && e.Y < (r.Y + r.Height))
                        {
                            valid = true;
                            break;
                        }
                    }

                    if (!valid)
                    {
                        ChartArea.CursorX.Position = Double.NaN;
                        ChartArea.CursorY.Position = Double.NaN;
                    }
                }
            }

            // None whenever no button is physically down, otherwise the button named by the event.
            MouseButtons newState = (Control.MouseButtons == MouseButtons.None)? MouseButtons.None : e.Button;

            bool sizeStart = false;
            bool sizeEnd = false;
            // Pointer shape: always an arrow in cursor-only mode. With a valid selection, a resize
            // pointer shows near an edge or while an edge is dragged. sizeStart/sizeEnd record
            // which edge is under the pointer for the Defined case below.
            if (ZoomCursorOnly)
                this.Cursor = Cursors.Arrow;
            else
            if (IsCursorSelectionValid())
            {
                // If over graph start or end cursor line pointer is set and possible to zoom cursor.
                if (CursorAtStart(e))
                {
                    this.Cursor = Cursors.SizeWE;
                    sizeStart = true;
                }
                else
                    if (CursorAtEnd(e))
                    {
                        this.Cursor = Cursors.SizeWE;
                        sizeEnd = true;
                    }
                    else
                        if (ZoomState == ZoomStateType.ModifyStart || ZoomState == ZoomStateType.ModifyEnd)
                            this.Cursor = Cursors.SizeWE;
                        else
                        {
                            // Only the resize pointer is reset here, so a hand pointer set for an
                            // axis is kept.
                            if (this.Cursor == Cursors.SizeWE)
                                this.Cursor = Cursors.Arrow;
                        }
            }

            switch (ZoomState)
            {
                case ZoomStateType.Idle:
                    // A press starts defining a zoom, or only moves the cursor in cursor-only
                    // mode.
                    if (newState == MouseButtons.Left)
                    {
                        if (ZoomCursorOnly)
                            ZoomState = ZoomStateType.Cursor;
                        else
                            ZoomState = ZoomStateType.Defining;
                    }
                    break;
                case ZoomStateType.Defining:
                    // The release ends the drag; a zero-width selection, such as a plain click,
                    // goes back to Idle.
                    if (newState == MouseButtons.None)
                    {
                        // Cursor not selected?
                        if (ChartArea.CursorX.SelectionStart == ChartArea.CursorX.SelectionEnd)
                        {
                            ZoomState = ZoomStateType.Idle;
                            break;
                        }

                        ZoomState = ZoomStateType.Defined;

                        // Reorders a right-to-left drag so the start is the earlier value and the
                        // cursor position sits on the later edge. Every chart area is updated from
                        // the values read before the first one is swapped, and the labels are then
                        // refreshed through the null-args path.
                        if (_SwapReversed && ChartArea.CursorX.SelectionEnd < ChartArea.CursorX.SelectionStart)
                        {
                            // For a drag from 8 back to 3, start 8 and position 3 become the
                            // selection 3..8, with the position moved to 8.
                            double start = ChartArea.CursorX.SelectionStart, position = ChartArea.CursorX.Position;
                            foreach (GraphChartArea chart in ChartAreas)
                            {
                                chart.CursorX.SelectionEnd = start;
                                chart.CursorX.SelectionStart = position;
                                chart.CursorX.Position = start;
                            }
                            this.Graph_CursorPositionChanged(ChartArea, null);
                        }


                        // The date fields keep their previous values when either edge is NaN.
                        if (!double.IsNaN(ChartArea.CursorX.SelectionStart) && !double.IsNaN(ChartArea.CursorX.SelectionEnd))
                        {
                            ZoomCursorStart = DateTime.FromOADate(ChartArea.CursorX.SelectionStart);
                            ZoomCursorEnd = DateTime.FromOADate(ChartArea.CursorX.SelectionEnd);
                        }

                        // Use automatic zoom?
                        if (AutoZoom)
                        {
                            if (_AutoZoomEventHandler != null)
                                _AutoZoomEventHandler(this, new EventArgs());
                        }

                    }
                    break;
                // A press at an edge starts dragging that edge. A press elsewhere resets to Idle,
                // and the next move with the button still down begins a new selection.
                case ZoomStateType.Defined:
                    if (newState == MouseButtons.Left)
                    {
                        if (sizeStart)
                        {
                            ZoomState = ZoomStateType.ModifyStart;
                            break;
                        }

                        if (sizeEnd)
                        {
                            ZoomState = ZoomStateType.ModifyEnd;
                            break;
                        }

                        ZoomStateReset();
                    }
                    else if (newState == MouseButtons.None)
                    {
                        break;
                    }
                    break;
                case ZoomStateType.ModifyStart:
                case ZoomStateType.ModifyEnd:
                    if (newState == MouseButtons.Left)
                    {
                        // The pointer pixel is converted to an axis value and written to every
                        // area. Moving the end edge also moves the position, which keeps
                        // CursorAtEnd tracking the end.
                        double value = ChartArea.AxisX.PixelPositionToValue(e.X);

                        if (ZoomState == ZoomStateType.ModifyStart)
                            foreach (GraphChartArea chart in ChartAreas)
                            {
                                chart.CursorX.SelectionStart = value;
                            }
                        else if (ZoomState == ZoomStateType.ModifyEnd)
                            foreach (GraphChartArea chart in ChartAreas)
                            {
                                chart.CursorX.SelectionEnd = value;
                                chart.CursorX.Position = value;
                            }

                        ZoomCursorStart = DateTime.FromOADate(ChartArea.CursorX.SelectionStart);
                        ZoomCursorEnd = DateTime.FromOADate(ChartArea.CursorX.SelectionEnd);

                        // Passing null args makes the handler rebuild the event from the main
                        // area's X cursor, so labels and listeners follow the dragged edge.
                        this.Graph_CursorPositionChanged(ChartArea, null);
                    }
                    else if (newState == MouseButtons.None)
                    {
                        ZoomState = ZoomStateType.Defined;
                    }
                    break;
                case ZoomStateType.Cursor:
                    // Cursor-only drags end on release.
                    if (newState == MouseButtons.None)
                        ZoomState = ZoomStateType.Idle;
                    break;
            }
        }

        /// <summary>
        /// Converts a pixel rectangle to percentages of the whole control.
        /// </summary>
        public ElementPosition PositionFromPixels(Rectangle r)
        {
            return PositionFromPixels(r.X, r.Y, r.Width, r.Height);
        }

        /// <summary>
        /// Zero-sized position at a point, as percentages of the whole control.
        /// </summary>
        public ElementPosition PositionFromPixels(int x, int y)
        {
            return PositionFromPixels(x, y, 0, 0);
        }
        public ElementPosition PositionFromPixels(int x, int y, RectangleF relativeTo)
        {
            return PositionFromPixels(x, y, 0, 0, relativeTo);
        }
        /// <summary>
        /// Uses the control's full Width and Height as the reference size.
        /// </summary>
        public ElementPosition PositionFromPixels(int x, int y, int w, int h)
        {
            return PositionFromPixels(x, y, w, h, new RectangleF(0, 0, this.Width, this.Height));
        }
        public ElementPosition PositionFromPixels(int x, int y, int w, int h, RectangleF relativeTo)
        {
            // Percent of the reference size; x=50 on a 200 px width gives 25. Float division by a
            // zero width or height gives infinity or NaN instead of throwing.
            float px = 100.0f * x / relativeTo.Width;
            float py = 100.0f * y / relativeTo.Height;
            float pw = 100.0f * w / relativeTo.Width;
            float ph = 100.0f * h / relativeTo.Height;

            return new ElementPosition(px, py, pw, ph);
        }


        /// <summary>
        /// Conver ElementPosition to Pixel values
        /// </summary>
        /// <param name="p"></param>
        /// <param name="rp"></param>
        /// <returns></returns>
        public Rectangle PositionToPixels(ElementPosition p, ElementPosition rp)
        {
            // p is given relative to rp, for example InnerPlotPosition inside an area's Position.
            // rp is turned into control pixels first, then p is scaled within it and offset.
            // Example: on a 400x300 control, an area at X 10% starts at pixel 40; if that area is
            // 200 px wide, an inner plot at X 10% adds 20, giving 60.
            Rectangle relativeTo = PositionToPixels(rp);
            Rectangle r = PositionToPixels(p, relativeTo.Width, relativeTo.Height);
            r.X += relativeTo.X;
            r.Y += relativeTo.Y;

            return r;
        }

        /// <summary>
        /// Converts a position relative to the whole control.
        /// </summary>
        public Rectangle PositionToPixels(ElementPosition p)
        {
            return PositionToPixels(p, Width, Height);
        }
        /// <summary>
        /// Convert ElementPosition to pixel values for the given size.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public Rectangle PositionToPixels(ElementPosition p, int width, int height)
        {
            // Adding 0.5 before truncation rounds to the nearest pixel: 12.5% of 300 is 37.5,
            // which becomes 38.
            int x = (int)(p.X * width / 100.0f + 0.5);
            int y = (int)(p.Y * height / 100.0f + 0.5);
            int w = (int)(p.Width * width / 100.0f + 0.5);
            int h = (int)(p.Height * height / 100.0f + 0.5);

            return new Rectangle(x, y, w, h);
        }

        protected override void OnPrePaint(ChartPaintEventArgs e)
        {
            // Chart paint events fire for several elements; the Graph check keeps this to the one
            // pass for the whole chart.
            if (_GraphDrawStartEvent != null && e.ChartElement is Graph)
                _GraphDrawStartEvent(this, e);

            base.OnPrePaint(e);
        }

        protected override void OnPostPaint(ChartPaintEventArgs e)
        {
            // Base painting runs first so the end event follows the drawn output.
            base.OnPostPaint(e);

            if (_GraphDrawEndEvent != null && e.ChartElement is Graph)
                _GraphDrawEndEvent(this, e);
        }
 
        public GraphSeries FindSeries<T>()
        {
            // Searches for a series on the Y value axis by default.
            return FindSeries<T>(Series, GraphSeries.Axis.Y);
        }

        public GraphSeries FindSeries<T>(GraphSeries.Axis axis)
        {
            return FindSeries<T>(Series, axis);
        }

        public GraphSeries FindSeries<T>(SeriesCollection series, GraphSeries.Axis axis)
        {
            // Returns the first series of type T on the given value axis, or null. The foreach
            // cast requires every series in the collection to be a GraphSeries.
            foreach (GraphSeries s in series)
                if (s is T && s.ValueAxis == axis)
                    return s;

            return null;
        }


        protected override void OnCustomize()
        {           
            // Dropping the cache makes the next ChartArea read choose again among the areas after
            // customizing.
            _CachedChartArea = null;
            base.OnCustomize();
        }

        private void Graph_CursorPositionChanging(object sender, CursorEventArgs e)
        {
            // Forwarded so intermediate positions get the same treatment as final ones.
            Graph_CursorPositionChanged(sender, e);
        }

        ///----------------------------------------------------------------------------------
        /// <summary>
        /// This method is called, when the cursor position has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>    
        ///----------------------------------------------------------------------------------
        protected virtual void Graph_CursorPositionChanged(object sender, CursorEventArgs e)
        {
            double val1;
            double val2;
            double pos;
            GraphSeries.Axis axis;

            // Null args come from internal calls after a selection has been changed in code; the
            // event is rebuilt from the main area's X cursor.
            if (e == null)
            {
                axis = GraphSeries.Axis.X;
                val1 = ChartArea.CursorX.SelectionStart;
                val2 = ChartArea.CursorX.SelectionEnd;
                pos = ChartArea.CursorX.Position;
                e = new CursorEventArgs(ChartArea, ChartArea.AxisX, val1, val2);
                e.NewPosition = pos;
            }
            else
            {
                // The axis is identified by reference against the area's X axis; anything else
                // counts as Y.
                axis = (e.Axis == e.ChartArea.AxisX) ? GraphSeries.Axis.X : GraphSeries.Axis.Y;
                val1 = e.NewSelectionStart;
                val2 = e.NewSelectionEnd;
                pos = e.NewPosition;

                System.Windows.Forms.DataVisualization.Charting.Cursor curs = (axis == GraphSeries.Axis.X) ? e.ChartArea.CursorX : e.ChartArea.CursorY;

                // NaN edges are filled with the pointer position during a press, otherwise with
                // the cursor's current selection, and the values are written back into the args.
                if (Double.IsNaN(val1))
                {
                    val1 = _MouseClicked ? pos : curs.SelectionStart;
                    e.NewSelectionStart = val1;
                }
                if (Double.IsNaN(val2))
                {
                    val2 = _MouseClicked ? pos : curs.SelectionEnd;
                    e.NewSelectionEnd = val2;
                }
            }

            // Mouse move has occurred which has already been processed?
            if (axis == GraphSeries.Axis.X && e == _LastXCursorEvent || axis == GraphSeries.Axis.Y && e == _LastYCursorEvent)
                return;

            // Start is cleared in cursor-only mode, when it equals the position or when it is 0.
            // End is cleared in cursor-only mode, when it is 0 or when start was cleared, so an
            // end never survives without a start. Example: a click at 5 gives start 5 == position
            // 5, so both edges become NaN and only position 5 is reported.
            if (ZoomCursorOnly || val1 == pos || val1 == 0.0)
            {
                val1 = Double.NaN;
                e.NewSelectionStart = val1;
            }
            if (ZoomCursorOnly || val2 == 0.0 || double.IsNaN(e.NewSelectionStart))
            {
                val2 = Double.NaN;
                e.NewSelectionEnd = val2;
            }
            // Position 0 is treated as unset as well.
            if (pos == 0.0)
            {
                pos = Double.NaN;
                e.NewPosition = pos;
            }
            if (_CursorPositionChangedEventHandler != null)
                _CursorPositionChangedEventHandler(this, e);

            // Every area gets the label update, not only the area that raised the event.
            foreach (GraphChartArea ch in this.ChartAreas)
            {
                ch.UpdateValueLabel(axis, pos, val1);
            }


            // Recorded after processing, so a repeated delivery of the same args object is skipped
            // by the check above.
            if (axis == GraphSeries.Axis.X)                
                _LastXCursorEvent = e;
            else
                _LastYCursorEvent = e;
   
        }

        /// <summary>
        /// Switching modes clears the main area's selection and sets every area's selection colour:
        /// fully transparent in cursor-only mode, blue at alpha 30 otherwise. ZoomState is left
        /// unchanged.
        /// </summary>
        public virtual void SetCursorOnlyMode(bool cursorOnly)
        {
            ZoomCursorOnly = cursorOnly;
 
            Color newColor;

            if (cursorOnly)
                newColor = Color.FromArgb(0, Color.White);
            else
                newColor = Color.FromArgb(30, Color.Blue);

            if (ChartAreas.Count > 0)
            {
                ChartArea.CursorX.SetSelectionPosition(Double.NaN, Double.NaN);
                ChartArea.CursorY.SetSelectionPosition(Double.NaN, Double.NaN);
            }
            foreach (GraphChartArea chart in ChartAreas)
            {
                chart.CursorX.SelectionColor = newColor;
                chart.CursorY.SelectionColor = newColor;
            }
        }

        public bool GetCursorOnlyMode()
        {
            return ZoomCursorOnly;
        }

        /// <summary>
        /// When a datasource changes, redo the databind.
        /// 
        /// This needed for the ListChanged (DataBind) functionality.
        /// </summary>
        /// <param name="sender">Binding source.</param>
        /// <param name="e">Event parameters.</param>
        private void Graph_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Any change to the bound list triggers a full rebind.
            DataBind();
        }

        /// <summary>
        /// Using virtual member, as no base for the DataSource property
        /// </summary>
        [DefaultValue(null)]
        public virtual object DataSource
        {
            get 
            { 
                return base.DataSource; 
            }
            set
            {
                // When DataSource has changed then attach the Graph to listen to the ListChangedEvent
                if (base.DataSource is BindingSource)
                    ((BindingSource)base.DataSource).ListChanged -= Graph_ListChanged;
                base.DataSource = value;
                // Setting null detaches the old source and skips binding.
                if (value != null)
                {
                    DataBind();

                    if (value is BindingSource)
                        ((BindingSource)value).ListChanged += new ListChangedEventHandler(Graph_ListChanged);
                }
            }
        }

        public virtual void CreateGraphs(ulong locationId, ulong clusterId, string[] graphs, bool autoScale, bool fullScreen, int graphsPerPage)
        {
            // Only the cached area is cleared here; the parameters are not used.
            _CachedChartArea = null;
        }

        /// <summary>
        /// When there is no header, the graph bitmap itself is returned, not a copy. With a header,
        /// the graph is drawn 2 pixels below it on white. The width is the wider of header and
        /// graph plus 2.
        /// </summary>
        public static Bitmap CreatePrintBitmap(Bitmap graphBitmap, UserControl header)
        {
            Bitmap printBitmap = graphBitmap;
            if (header != null)
            {
                // Create header bitmap, capturing the control on the bitmap
                printBitmap = new Bitmap(Math.Max(header.Width, graphBitmap.Width)+2, header.Height + graphBitmap.Height + 2);

                // The header is captured with a single border, and its own style is restored
                // afterwards. Example: a 300x40 header with a 400x300 graph gives a 402x342
                // bitmap, with the graph drawn at y 42.
                BorderStyle original = header.BorderStyle;
                header.BorderStyle = BorderStyle.FixedSingle;
                header.DrawToBitmap(printBitmap, new Rectangle(new Point(0, 0), header.Size));
                header.BorderStyle = original;

                // Combine the two bitmaps into a printable component.
                using (Graphics newGraphics = Graphics.FromImage(printBitmap))
                {
                    // White fill starts at the header's bottom edge, covering the 2 px gap and the
                    // area around the graph.
                    newGraphics.FillRectangle(Brushes.White, new Rectangle(0, header.Height, printBitmap.Width, printBitmap.Height - header.Height));
                    newGraphics.DrawImage(graphBitmap, 0, header.Height + 2);
                }
            }

            return printBitmap;
        }

        public DialogResult SaveAsDialog()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Bitmap (*.bmp)|*.bmp" + 
                             "|JPEG (*.jpg)|*.jpg" +
                             "|EMF (*.emf)|*.emf" +
                             "|PNG (*.png)|*.png" +
                             "|GIF (*.gif)|*.gif" +
                             "|TIFF (*.tif)|*.tif";
            // Filter indices start at 1, so index 2 preselects JPEG.
            dlg.FilterIndex = 2;
            dlg.RestoreDirectory = true;

            DialogResult res = dlg.ShowDialog();
            if (res == DialogResult.OK)
            {

                ChartImageFormat format = ChartImageFormat.Bmp;
                // The format comes from the end of the file name. The comparison is
                // case-sensitive, so names such as "x.PNG", or any unlisted ending, are saved as
                // Bmp.
                if (dlg.FileName.EndsWith("bmp"))
                    format = ChartImageFormat.Bmp;
                else if (dlg.FileName.EndsWith("jpg"))
                    format = ChartImageFormat.Jpeg;
                else if (dlg.FileName.EndsWith("emf"))
                    format = ChartImageFormat.Emf;
                else if (dlg.FileName.EndsWith("gif"))
                    format = ChartImageFormat.Gif;
                else if (dlg.FileName.EndsWith("png"))
                    format = ChartImageFormat.Png;
                else if (dlg.FileName.EndsWith("tif"))
                    format = ChartImageFormat.Tiff;

                SaveImage(dlg.FileName, format);
            }

            // The dialog result is returned whether or not an image was saved.
            return res;
        }

        /// <summary>
        /// Does nothing in this class.
        /// </summary>
        public virtual void CopyToClipboard(GraphChartArea chartArea) { }

        public virtual void CopyToClipboard()
        {
            CopyToClipboard((UserControl)null);
        }
        public virtual void CopyToClipboard(UserControl header)
        {
            // SaveOngoing stays true while the chart renders into the stream.
            _SaveOngoing = true;
            MemoryStream memStream = new MemoryStream();
            SaveImage(memStream, ImageFormat.Bmp);
            // A GDI+ Bitmap built from a stream needs that stream to stay open while the bitmap
            // lives.
            Bitmap bitmap = new Bitmap(memStream);

            Bitmap printBitmap = CreatePrintBitmap(bitmap, header);
            // The clipboard holds printBitmap; the graph bitmap is released when it is not that one.
            if (printBitmap != bitmap)
            {
                bitmap.Dispose();
                // The stream is kept open when the graph bitmap itself goes to the clipboard,
                // because that bitmap still reads from it.
                memStream.Dispose();
            }

            Clipboard.SetDataObject(printBitmap);
            _SaveOngoing = false;
        }

        public virtual Bitmap GetAsBitmap()
        {
            _SaveOngoing = true;
            MemoryStream memStream = new MemoryStream();
            SaveImage(memStream, ImageFormat.Bmp);
            // The stream backing the returned bitmap is left open; the caller owns the bitmap.
            Bitmap bitmap = new Bitmap(memStream);

            _SaveOngoing = false;
            return bitmap;
        }

        /// <summary>
        /// Does nothing in this class.
        /// </summary>
        public virtual void Print(GraphChartArea chartArea) { }

        public virtual void Print()
        {           
            Print((UserControl)null);
        }
        public virtual void Print(UserControl header)
        {
            MemoryStream memStream = new MemoryStream();
            _SaveOngoing = true;
            // Render and header combination happen before the dialog, so the bitmap is built even
            // if printing is cancelled.
            SaveImage(memStream, ImageFormat.Bmp);
            Bitmap bitmap = new Bitmap(memStream);


            Bitmap printBitmap = CreatePrintBitmap(bitmap, header);

            PrintDocument docToPrint = new PrintDocument();
            docToPrint.PrintPage += new PrintPageEventHandler(CommonUI.printDocument_PrintPage);
            PrintDialog dlg = new PrintDialog();
            dlg.Document = docToPrint;
            DialogResult res = dlg.ShowDialog();
            if (res == DialogResult.OK)
            {
                // The bitmap is queued on the shared CommonUI.PrintImagePages only when the user
                // confirms, just before Print starts the PrintPage callbacks that run
                // CommonUI.printDocument_PrintPage.
                CommonUI.PrintImagePages.Enqueue(printBitmap);
                docToPrint.Print();
            }

            // Reset after printing or cancellation alike.
            _SaveOngoing = false;
        }

        

        protected void DrawStartEvent()
        {
            // Unlike the paint path, this raises the start event with null args.
            if (_GraphDrawStartEvent != null)
                _GraphDrawStartEvent(this, null);
        }

        public virtual void DataBind()
        {            
            // The start event goes out before the base binding; each area's DataBound then runs
            // after the new data is in place, in collection order.
            DrawStartEvent();
            base.DataBind();

            foreach (GraphChartArea chart in ChartAreas)
                chart.DataBound();
        }
 
    }
}
