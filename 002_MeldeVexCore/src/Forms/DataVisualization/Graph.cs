/*
 * Chart control that stacks its GraphArea chart areas vertically, sizes itself from its parent so
 * a set number of areas fill one page, and places each area's side control to the right of its
 * plot. AreaLayout does the sizing. The page-count, full-screen, visible-area and side-control
 * setters all rerun it, and it converts pixel rectangles to the chart's percentage positions
 * through PositionFromPixels and back through PositionToPixels. Mouse handlers hit-test thin
 * strips beside each plot's axes, open the shared axis edit dialog on click, and raise
 * GraphCursorChanged, AxisClicked and AxisChanged. Paint overrides draw area frames and unit
 * labels, and bitmap helpers render the chart, optionally with a header or cropped to one area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms.DataVisualization.Charting;
using System.Text;
using System.Xml;
using System.IO;
namespace MeldeVex.Core.Forms.DataVisualization
{
    public class Graph : Chart
	{
		/// <summary>
		/// When true, AreaLayout uses one graph per page, so with two or more visible areas each
		/// area gets a full parent height.
		/// </summary>
		bool _FullScreen = false;
		/// <summary>
		/// Count of visible areas from the last AreaLayout run; each area gets this share of the
		/// padded control height.
		/// </summary>
		private int _VisibleGraphs;
		private Size _AreaSize;
		private Point _AreaLocation;
		/// <summary>
		/// Names of the areas to show; null means every area is shown.
		/// </summary>
		string[] _VisibleGraphAreas = null;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// How many stacked areas share one parent height once two or more are visible; AreaLayout
		/// divides the parent height by it.
		/// </summary>
		private int _GraphsPerPage = 1;


		/// <summary>
		/// Raised when the cursor or selection changes, on left clicks, and on mouse moves while
		/// the left button is held.
		/// </summary>
		public event EventHandler GraphCursorChanged;

		public event EventHandler<AxisClickedEventArgs> AxisClicked;

		/// <summary>
		/// Forwarded from the axis edit dialog after the chart has been invalidated.
		/// </summary>
		public event EventHandler AxisChanged;

		#region Properties

		[DefaultValue(null)]
		public new virtual object DataSource
		{
			get {return base.DataSource;}
			set {base.DataSource = value;}
		}

		/// <summary>
		/// Padding between outside edge and inner edge of area. Affects only inner edge
		/// </summary>
		public Padding AreaInnerPadding { get; set; }

		/// <summary>
		/// Padding between outside edge and inner edge of area. Affects only outer edge, except if value is less than AreaInnerPadding
		/// </summary>
		public Padding AreaOuterPadding { get; set; }

		/// <summary>
		/// Padding of graph in control
		/// </summary>
		public Padding InnerPadding { get; set; }

		public virtual int GraphsPerPage
		{
			get { return _GraphsPerPage; }
			set 
			{
				_GraphsPerPage = value;
				AreaLayout();
			}
		}

		public virtual bool FullScreen
		{
			get {return _FullScreen;}
			set 
			{	
				_FullScreen = value;
				AreaLayout();
			}
		}

		/// <summary>
		/// The getter serializes the area settings to XML through GraphXml, and a non-empty value
		/// is read back through it.
		/// </summary>
		public virtual string GraphPropertiesXml
		{
			get
			{
				StringBuilder res = new StringBuilder();
				XmlWriter x = XmlWriter.Create(res);

				GraphXml xml = new GraphXml(this);
				xml.WriteXml(x);

				return res.ToString();
			}
			set
			{
				if (value != "")
				{
					GraphXml xml = new GraphXml(this);
					XmlReader x = XmlReader.Create(new StringReader(value));

					xml.ReadXml(x);
				}
				else
				{
					// An empty string resets each area instead; the foreach casts every chart area
					// to GraphArea and throws InvalidCastException for any other type.
					foreach (GraphArea ga in this.ChartAreas)
						ga.Initialize();
				}
			}
		}

		/// <summary>
		/// Setting hides every area whose name is not in the array (null shows all), then reruns
		/// the layout so only shown areas get slots, and rebinds the data.
		/// </summary>
		public virtual string[] VisibleGraphAreas 
		{
			get { return _VisibleGraphAreas; }
			set 
			{
				_VisibleGraphAreas = value;
				foreach (GraphArea chA in this.ChartAreas)
					chA.Visible = value == null || Array.IndexOf(value, chA.Name) >= 0;
				AreaLayout();

				DataBind();
			}
		}

		/// <summary>
		/// When false, AreaLayout gives each side control zero width so the plot takes the full
		/// width.
		/// </summary>
		private bool _AreaControlVisible = true;
		public bool AreaControlVisible
		{
			get { return _AreaControlVisible; }
			set
			{
				_AreaControlVisible = value;
				AreaLayout();
			}
		}
		#endregion

		#region Coordinates functions

		public void OnAxisChanged(object sender, EventArgs e)
		{
			if (AxisChanged != null)
				AxisChanged(sender, e);
		}



		public ElementPosition PositionFromPixels(Rectangle r)
		{
			return PositionFromPixels(r.X, r.Y, r.Width, r.Height);
		}
		
		public ElementPosition PositionFromPixels(int x, int y)
		{
			return PositionFromPixels(x, y, 0, 0);
		}

		public ElementPosition PositionFromPixels(int x, int y, RectangleF relativeTo)
		{
			return PositionFromPixels(x, y, 0, 0, relativeTo);
		}

		public ElementPosition PositionFromPixels(int x, int y, int w, int h)
		{
			return PositionFromPixels(x, y, w, h, new RectangleF(0, 0, Width, Height));
		}

		/// <summary>
		/// Converts pixels to percentages of relativeTo, which is the whole control in the shorter
		/// overloads; e.g. x = 200 in a width of 800 gives 25. A zero width or height makes the
		/// float division return infinity or NaN.
		/// </summary>
		public ElementPosition PositionFromPixels(int x, int y, int w, int h, RectangleF relativeTo)
		{
			float relX = 100f * x / relativeTo.Width;
			float relY = 100f * y / relativeTo.Height;
			float relW = 100f * w / relativeTo.Width;
			float relH = 100f * h / relativeTo.Height;

			return new ElementPosition(relX, relY, relW, relH);
		}

		/// <summary>
		/// p is read as percentages of rp, the way InnerPlotPosition is relative to Position: rp is
		/// converted to control pixels first, p is scaled to that size, then offset by rp's origin.
		/// </summary>
		public Rectangle PositionToPixels(ElementPosition p, ElementPosition rp)
		{
			Rectangle rr = PositionToPixels(rp);

			Rectangle r = PositionToPixels(p, rr.Width, rr.Height);

			r.X += rr.X;
			r.Y += rr.Y;

			return r;
		}

		public Rectangle PositionToPixels(ElementPosition p)
		{
			return PositionToPixels(p, Width, Height);
		}

		/// <summary>
		/// Rounds to the nearest pixel by adding 0.5 before truncation; e.g. 33.4% of 800 is 267.2,
		/// giving 267, and 0.1% of 800 is 0.8, giving 1.
		/// </summary>
		public Rectangle PositionToPixels(ElementPosition p, int width, int height)
		{
			int x = (int)(p.X * width / 100f +.5);
			int y = (int)(p.Y * height / 100f +.5);
			int w = (int)(p.Width * width / 100f +.5);
			int h = (int)(p.Height * height / 100f +.5);

			return new Rectangle(x, y, w, h);
		}
		#endregion

		#region Protected functions
		/// <summary>
		/// Uses the caller's sender; the private parameterless overload below sends the chart
		/// itself.
		/// </summary>
		protected virtual void OnGraphCursorChanged(object sender, EventArgs e)
		{
			if (GraphCursorChanged != null)
				GraphCursorChanged(sender, e);
		}

		/// <summary>
		/// Repaints so the axis changes made in the dialog show, then forwards the dialog's event.
		/// </summary>
		private void _GraphAxisDialog_AxisChanged(object sender, EventArgs e)
		{
			Invalidate();
			OnAxisChanged (sender, e);
		}


		#endregion

		#region Private functions

		private void Graph_SelectionRangeChanged(object sender, CursorEventArgs e)
		{
			OnGraphCursorChanged();
		}

		private void Graph_CursorPositionChanged(object sender, CursorEventArgs e)
		{
			OnGraphCursorChanged();
		}

		private void OnGraphCursorChanged()
		{
			if (GraphCursorChanged != null)
				GraphCursorChanged(this, new EventArgs());
		}

		private void OnAxisClicked(GraphArea chartArea, GraphAxis axis)
		{
			if (AxisClicked != null)
				AxisClicked(this, new AxisClickedEventArgs(chartArea, axis));
		}


		#endregion

		/// <summary>
		/// Without a header the input bitmap itself is returned. With one, a new bitmap gets the
		/// header drawn with a single border at the top, a white band below it, and the graph 2
		/// pixels under the header; the extra 2 pixels per dimension hold that gap and the border.
		/// The header's border style is restored, and graphBitmap is not disposed here.
		/// </summary>
		public static Bitmap CreatePrintBitmap(Bitmap graphBitmap, UserControl header)
		{
			Bitmap b = graphBitmap;

			if (header != null)
			{
				b = new Bitmap(Math.Max(header.Width, graphBitmap.Width) + 2, header.Height + graphBitmap.Height + 2);

				System.Windows.Forms.BorderStyle oldStyle = header.BorderStyle;
				header.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				header.DrawToBitmap(b, new Rectangle(new Point(0, 0), header.Size));
				header.BorderStyle = oldStyle;

				using (Graphics g = Graphics.FromImage(b))
				{
					g.FillRectangle(Brushes.White, new Rectangle(0, header.Height, b.Width, b.Height - header.Height));
					g.DrawImage(graphBitmap, 0, header.Height + 2);
				}
			}

			return b;
		}

		/// <summary>
		/// Renders the chart through SaveImage into an in-memory BMP and loads it back as a Bitmap.
		/// </summary>
		public virtual Bitmap GetAsBitmap()
		{
			MemoryStream m = new MemoryStream();
			SaveImage(m, System.Drawing.Imaging.ImageFormat.Bmp);

			Bitmap b = new Bitmap(m);

			return b;
		}

		/// <summary>
		/// Same rendering as GetAsBitmap, then each area's side control is drawn over the image at
		/// its location, 2 pixels wider, so it appears beside its plot.
		/// </summary>
		public Bitmap CreateBitmap()
		{
			MemoryStream m = new MemoryStream();
			SaveImage(m, System.Drawing.Imaging.ImageFormat.Bmp);

			Bitmap b = new Bitmap(m);

			foreach (GraphArea a in ChartAreas)
			{
				if (a.AreaControl != null)
				{
					a.AreaControl.DrawToBitmap(b, new Rectangle (a.AreaControl.Location, new Size(a.AreaControl.Size.Width + 2, a.AreaControl.Size.Height)));
				}
			}

			return b;
		}


		/// <summary>
		/// Crops the bitmap from CreateBitmap to the area's pixel rectangle, 2 pixels wider and 4
		/// taller, or wider still by the side control's width plus 6 when the area has one. It
		/// copies the crop to the clipboard, returns it and disposes the full bitmap.
		/// </summary>
		public Bitmap CreateBitmap (GraphArea area)
		{
			Rectangle r = PositionToPixels(area.Position);
			Rectangle r2 = new Rectangle(r.X, r.Y, r.Width + 2, r.Height + 4);
			Bitmap bFull = this.CreateBitmap();
			if (area.AreaControl != null)
				r2 = new Rectangle(r.X, r.Y, r.Width + area.AreaControl.Width + 6, r.Height + 4);
			// Clone throws outside the full bitmap, so the crop is kept inside it.
			r2.Intersect(new Rectangle(Point.Empty, bFull.Size));
			Bitmap b = bFull.Clone (r2, bFull.PixelFormat);
			bFull.Dispose();

			Clipboard.SetImage(b);

			return b;
		}

		/// <summary>
		/// Position is a percentage of the control and InnerPlotPosition a percentage of the area,
		/// so the area's pixel size is found first; this truncates rather than rounds. E.g. an 800
		/// px control with Position X 10 and Width 50 gives a 400 px area, and InnerPlotPosition X
		/// 5 adds 20, so x = (8000 + 2000) / 100 = 100.
		/// </summary>
		public Rectangle PlotArea (ChartArea area)
		{
			double graphWidth = area.Position.Width * this.Width / 100f;
			double graphHeight = area.Position.Height * this.Height / 100f;

			int x = (int) ((area.Position.X * this.Width + area.InnerPlotPosition.X * graphWidth) / 100);
			int y = (int) ((area.Position.Y * this.Height + area.InnerPlotPosition.Y * graphHeight) / 100);
			int w = (int) ((area.InnerPlotPosition.Width * graphWidth) / 100);
			int h = (int) ((area.InnerPlotPosition.Height * graphHeight) /100);

			return new Rectangle (x, y, w , h);
		}

		#region Draw event handlers
		/// <summary>
		/// Before each GraphArea paints, frames it in light gray and also frames the strip from its
		/// right edge to the control's right edge, where AreaLayout puts the side control. The
		/// strip is skipped when the area reaches the edge.
		/// </summary>
		protected override void OnPrePaint(ChartPaintEventArgs e)
		{
			Graphics g = e.ChartGraphics.Graphics;

			if (e.ChartElement is GraphArea)
			{
				GraphArea area = e.ChartElement as GraphArea;

				Rectangle areaRect = PositionToPixels(area.Position);
				g.DrawRectangle(Pens.LightGray, PositionToPixels(area.Position));

				Rectangle extraRect = new Rectangle (areaRect.X + areaRect.Width, areaRect.Y, this.Width - (areaRect.X + areaRect.Width), areaRect.Height);
				if (extraRect.Width > 0)
				{
					g.DrawRectangle(Pens.LightGray, extraRect);
				}
			}
			base.OnPrePaint (e);
		}

		/// <summary>
		/// After each GraphArea paints, writes the Y unit at its top left, 5 and 2 pixels in, and
		/// the X unit centred along its bottom edge, each in its axis's label font. Empty units are
		/// skipped.
		/// </summary>
		protected override void OnPostPaint(ChartPaintEventArgs e)
		{
			GraphArea a = e.ChartElement as GraphArea;
			Graphics g = e.ChartGraphics.Graphics;

			if (a != null)
			{
				RectangleF r = this.PositionToPixels (a.Position);

				if (a.AxisYUnit != "")
					g.DrawString (a.AxisYUnit, a.AxisY.LabelStyle.Font, Brushes.Black, new PointF (r.X + 5, r.Y + 2));
				if (a.AxisXUnit != "")
				{
					SizeF s = g.MeasureString (a.AxisXUnit, a.AxisX.LabelStyle.Font);
					float x = r.X + r.Width/2 - s.Width / 2;
					g.DrawString (a.AxisXUnit, a.AxisX.LabelStyle.Font, Brushes.Black, new PointF (x, r.Y + r.Height - s.Height));
				}
			}

			base.OnPostPaint(e);
		}


		// Handles mouse clicks used to set the axis
		// Note that setting cursorposition and selectionstart makes the graphs remember these values.
		protected override void OnMouseClick (MouseEventArgs e)
		{
			// _CursorChartArea and _CursorAxis come from the last OnMouseMove, so a click over an
			// editable axis opens the edit dialog for that axis and then raises AxisClicked.
			if (_CursorChartArea != null && _CursorAxis != null && _CursorAxis.AllowEdit)
			{
				_GraphAxisDialog.ShowDialog(_CursorAxis);
				OnAxisClicked(_CursorChartArea, _CursorAxis);
			}
			if (e.Button == MouseButtons.Left)
			{
				// A left click in the leftmost 60 pixels clears the X cursor and selection of
				// every area by setting them to NaN.
				if (e.X < 60)
				{
					foreach (ChartArea a in this.ChartAreas)
					{
						a.CursorX.Position = double.NaN;
						a.CursorX.SelectionStart= double.NaN;
						a.CursorX.SelectionEnd = double.NaN;
					}
				}
				OnGraphCursorChanged();
			}

			base.OnMouseClick(e);
		}

		/// <summary>
		/// Hit-tests axis strips. The Y strip is the 10 pixels left of the plot, extended 5 above
		/// and below; the X strip is the 10 pixels below it, extended 5 left and right. The loop
		/// has no early exit, so where strips overlap the last matching area wins.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point mouseLoc = e.Location;
			GraphArea chA = null;
			System.Windows.Forms.DataVisualization.Charting.Axis axis = null;

			foreach (GraphArea a in this.ChartAreas)
			{
				Rectangle r = PositionToPixels(a.InnerPlotPosition, a.Position);
				
				if (mouseLoc.X > r.X-10 && mouseLoc.X < r.X && mouseLoc.Y > r.Y-5 && mouseLoc.Y < r.Y+r.Height+5)
				{
					axis = a.AxisY;
					chA = a;
				}
				else if (mouseLoc.X > r.X-5 && mouseLoc.X < r.X+r.Width+5 && mouseLoc.Y > r.Y+r.Height && mouseLoc.Y < r.Y+r.Height+10)
				{
					axis = a.AxisX ;
					chA = a;
				}
			}

			_CursorChartArea = chA;
			_CursorAxis = axis as GraphAxis;

			// Only switches between Default and Hand, so a cursor set to anything else is left
			// alone.
			if (_CursorChartArea != null && _CursorAxis.AllowEdit && Cursor == Cursors.Default)
			{
				Cursor = Cursors.Hand;
			}
			else if (Cursor == Cursors.Hand)
			{
				Cursor = Cursors.Default;
			}

			// While the left button is held, each move is reported as a possible cursor or
			// selection drag.
			if (Control.MouseButtons == MouseButtons.Left)
			{
				OnGraphCursorChanged();
			}
			base.OnMouseMove(e);
		}


		#endregion

		protected override void OnCustomize()
		{
			base.OnCustomize();
		}

		#region Graph axis
		/// <summary>
		/// Shared axis edit dialog, created in the constructor and disposed with the chart.
		/// </summary>
		private GraphAxisEditDialog _GraphAxisDialog;
		/// <summary>
		/// Axis and area under the pointer as of the last mouse move; null when the pointer is off
		/// every axis strip.
		/// </summary>
		private GraphAxis _CursorAxis = null;
		private GraphArea _CursorChartArea = null;

		protected GraphAxisEditDialog AxisEditDialog
		{
			get { return _GraphAxisDialog; }
			set 
			{
				_GraphAxisDialog = value;
				_GraphAxisDialog.AxisChanged += new EventHandler (_GraphAxisDialog_AxisChanged);
			}
		}

		/// <summary>
		/// Wires the built-in cursor and selection events to GraphCursorChanged, and the dialog's
		/// AxisChanged to repaint and forward.
		/// </summary>
		public Graph() : base()
		{
			InitializeComponent();
			_GraphAxisDialog = new GraphAxisEditDialog();
			_GraphAxisDialog.AxisChanged += new EventHandler (_GraphAxisDialog_AxisChanged);
			this.CursorPositionChanged +=new EventHandler<CursorEventArgs>(Graph_CursorPositionChanged);
			this.SelectionRangeChanged += new EventHandler<CursorEventArgs>(Graph_SelectionRangeChanged);
		}
		/// <summary>
		/// Uses the same strips as OnMouseMove but returns on the first match. chartArea is set
		/// before each test so an early return reports the tested area; both outputs are null on a
		/// miss.
		/// </summary>
		protected virtual bool IsMouseOverAxis (Point p, out GraphArea chartArea, out System.Windows.Forms.DataVisualization.Charting.Axis axis)
		{
			foreach (GraphArea chA in this.ChartAreas)
			{
				Rectangle r = PositionToPixels(chA.InnerPlotPosition, chA.Position);

				chartArea = chA;
				if (p.X > r.X-10 && p.X < r.X && p.Y > r.Y-5 && p.Y < r.Y+r.Height+5) 
				{
					axis = chA.AxisY;
					return true;
				}
				if (p.X > r.X-5 && p.X < r.X + r.Width + 5 && p.Y > r.Y + r.Height && p.Y < r.Y + r.Height + 10)
				{
					axis = chA.AxisX;
					return true;
				}
			}
			chartArea = null;
			axis = null;
			return false;
		}
		#endregion

		#region Graph layout methods
		/// <summary>
		/// Initialize all chart area layout dependent properties. Should be done after organising chart area.
		/// </summary>
		public virtual void DataBind()
		{
			base.DataBind();
		}

		/// <summary>
		/// Calculates and sets control's width and height, chartarea width and height and position of arrow controls.
		/// </summary>
		/// 
		/// <remarks>
		/// Preferable only to be called when control's size is changed. Chart areas should be added prior to calling this function.
		/// </remarks>
		public virtual void AreaLayout()
		{
			// The layout depends on the parent's size, so nothing happens until the chart has a
			// parent.
			if (this.Parent == null)
				return;

			_VisibleGraphs = 0;
			foreach (GraphArea chA in this.ChartAreas)
			{
				if (chA.Visible)
					_VisibleGraphs ++;
			}

			// With no more than one visible area the chart fills the parent. Otherwise it grows so
			// GraphsPerPage areas fit one parent height, e.g. a 600 px parent, GraphsPerPage 2 and
			// 4 visible areas give 300 * 4 = 1200 px.
			if (_VisibleGraphs < 2)
				this.Height = this.Parent.Height-this.Parent.Margin.Vertical;
			else
			{
				int gpp = FullScreen ? 1 : GraphsPerPage;
				this.Height =	(this.Parent.Height-this.Parent.Margin.Vertical) / gpp * _VisibleGraphs;
			}
			this.Width = this.Parent.Width-this.Parent.Margin.Horizontal;

			// Control-relative sizes and location.
			_AreaSize = new Size(Width-InnerPadding.Horizontal, Height-InnerPadding.Vertical);
			_AreaLocation = new Point (InnerPadding.Left, InnerPadding.Top);

			// ct counts the visible areas placed so far and picks each one's vertical slot; hidden
			// areas take no slot, so the divisions by _VisibleGraphs run only when at least one
			// area is visible.
			int ct = 0;
			foreach (GraphArea chA in this.ChartAreas)
			{
				if (chA.Visible)
				{
					// The side control reserves its InitialSize width only when it exists, has a
					// parent, and AreaControlVisible is true.
					int areaControlWidth =	chA.AreaControl == null ? 0 : 
											chA.AreaControl.Parent == null ? 0 : 
											_AreaControlVisible ? chA.AreaControl.InitialSize.Width : 0;

					// Each area gets an equal slice of the padded height, shrunk by
					// AreaOuterPadding and narrowed by the side control's width, all in
					// percentages of the control.
					chA.Position = PositionFromPixels(
						_AreaLocation.X + AreaOuterPadding.Left,
						_AreaLocation.Y + AreaOuterPadding.Top + (_AreaSize.Height/_VisibleGraphs) * ct,
						_AreaSize.Width - areaControlWidth - AreaOuterPadding.Horizontal,
						_AreaSize.Height/_VisibleGraphs - AreaOuterPadding.Vertical);
					Rectangle chrect = PositionToPixels(chA.Position);
					// The plot is inset by AreaInnerPadding and expressed in percentages of the
					// area rectangle, as InnerPlotPosition requires.
					ElementPosition inner = PositionFromPixels (
						AreaInnerPadding.Left, 
						AreaInnerPadding.Top, 
						chrect.Width - AreaInnerPadding.Horizontal, 
						chrect.Height - AreaInnerPadding.Vertical, chrect);
					chA.InnerPlotPosition = inner;

					ct ++;

					// The side control sits flush right of the area at the area's height, in the
					// strip that OnPrePaint frames.
					Rectangle innerRect = PositionToPixels(chA.Position);
					if (chA.AreaControl != null && chA.AreaControl.Parent != null)
					{
						chA.AreaControl.Size		= new Size(areaControlWidth, innerRect.Height);
						chA.AreaControl.Location	= new Point(innerRect.X + innerRect.Width, innerRect.Y);
					}

					// The title is pinned to a 30 pixel band at the top of the area.
					if  (chA.Title != null)
					{
						Rectangle titleRect = new Rectangle (innerRect.X, innerRect.Y, innerRect.Width, 30);
						chA.Title.Position = PositionFromPixels (titleRect);
					}
				}
			}
		}


		#endregion

		#region IDisposable Members

		/// <summary>
		/// components is always created by InitializeComponent, so disposing also disposes the axis
		/// edit dialog.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
				_GraphAxisDialog.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
