/*
 * A chart area that draws its own title and axis unit texts, lays out a column of option controls
 * beside the plot and provides value and unit formatting for labels. The owning Graph drives it:
 * OnPrePaint places the visible option controls in the strip to the right of the plot rectangle,
 * and OnPostPaint then draws the title and the unit texts, plus the text of RichTextBox controls
 * while the graph is being saved. The hooks for value labels, axis clicks and data binding are
 * empty here. The static helpers turn values and format codes into composite format strings for
 * string.Format.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace MeldeVex.Core.Forms
{
    public class GraphChartArea : ChartArea
    {
        static protected Font ChartBoldFont = new Font(BaseForm.FormFont.FontFamily, 10, FontStyle.Bold);
        static public Font ChartFont = new Font(BaseForm.FormFont.FontFamily, 10);
        static protected Font ChartPrintFont = BaseForm.FormFont;

        // info
        public string AxisXUnitText;
        public string AxisYUnitText;
        public Graph Graph;
        public string ChartTitle;

        // GUI Controls
        protected List<Control> Controls = new List<Control>();
        protected enum ChartControl { ShowNull, KeyValues, ShowLines, ShowDots, ShowLinRegression, ShowXSDev, ShowYSDev, ShowMinMax, ShowLogY, ShowYRefLine, ShowBubbleSize, ShowSecondary, AxisYTopSize, AxisYOptions, AxisYBottomSize, AxisXLeftSize, AxisXOptions, AxisXRightSize };
        /// <summary>
        /// Throws InvalidCastException if the control found for type is not a CheckBox; gives null
        /// when none is found.
        /// </summary>
        protected CheckBox FindCheckBox(ChartControl type)
        {
            return (CheckBox)FindControl(type);
        }
        /// <summary>
        /// Returns the first control tagged with type, or null.
        /// </summary>
        protected Control FindControl(ChartControl type)
        {
            return Controls.Find(c => (ChartControl)c.Tag == type);
        }
        /// <summary>
        /// Pixels left free at the graph's right edge when OnPrePaint sizes the option strip.
        /// </summary>
        protected int RightPixelMargin = 8;

        // painting
        public GraphChartArea()
        {
            this.BackColor = Color.LightYellow;
        }
        public GraphChartArea(string name) : base(name)
        {
            this.BackColor = Color.LightYellow;
        }

        /// <summary>
        /// Converts the area's percentage positions into pixels: Position is in percent of the
        /// graph and InnerPlotPosition in percent of the area. Example: a graph of 1000 by 500 with
        /// Position (10, 0, 50, 100) and InnerPlotPosition (10, 5, 80, 90) gives an area of 500 by
        /// 500 and a clip rectangle at (150, 25) sized 400 by 450.
        /// </summary>
        protected void BeginClipRegion(Graphics g)
        {
            double gw = Position.Width * Graph.Width / 100;
            double gh = Position.Height * Graph.Height / 100;

            int clipX = (int)((Position.X * Graph.Width + InnerPlotPosition.X * gw) / 100);
            int clipY = (int)((Position.Y * Graph.Height + InnerPlotPosition.Y * gh) / 100);
            int clipWt = (int)(InnerPlotPosition.Width * gw / 100);
            int clipHt = (int)(InnerPlotPosition.Height * gh / 100);
            Rectangle clipRect = new Rectangle(clipX, clipY, clipWt, clipHt);
            g.SetClip(clipRect);
        }
        protected void EndClipRegion(Graphics g)
        {
            // Resets the clip to that of a fresh Graphics covering the whole graph control.
            using (Graphics full = Graph.CreateGraphics())
                g.SetClip(full);
        }


        // events
        public virtual void UpdateValueLabel()
        {
            // A NaN position means no point is selected.
            UpdateValueLabel(GraphSeries.Axis.X, double.NaN, double.NaN);
        }
        public virtual void UpdateValueLabel(double position)
        {
            UpdateValueLabel(GraphSeries.Axis.X, position, double.NaN);

        }
        public virtual void UpdateValueLabel(GraphSeries.Axis axis, double position, double selectStart)
        {
        }

        public virtual void OnAxisClickedEvent(Axis axis, MouseEventArgs e){}
        public virtual void DataBound()
        {
        }
        protected virtual void UpdateKeyValues()
        {
        }


        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // Shows or hides the option controls together with the area.
                foreach (Control c in Controls)
                    c.Visible = value;
                base.Visible = value;
            }
        }



        #region Static Access
        /// <summary>
        /// Walks the points in order and returns the last one whose XValue does not exceed
        /// position, so the points must be sorted by X. Example: X values 1, 2 and 3 with position
        /// 2.5 give the point at 2; a position below the first X, an empty series or NaN give null.
        /// </summary>
        protected DataPoint PointFromPosition(Series series, double position)
        {
            if (double.IsNaN(position)) return null;
            DataPoint pPoint = null;
            foreach (DataPoint p in series.Points)
            {
                if (p.XValue > position)
                    return pPoint;
                pPoint = p;
            }
            return pPoint;
        }

        public static string FormatFromValue(double value)
        {
            return FormatFromValue(value, 0);
        }

        /// <summary>
        /// Builds a format string with one zero for each fractional digit of value, up to digits
        /// places, or up to 8 when digits is 0. Example: 3.25 with digits 0 has fraction 0.25;
        /// multiplying by 10 leaves 0.5 and then 0, so dec is 2 and the result is {0:0.00}.
        /// </summary>
        public static string FormatFromValue(double value, int digits)
        { // decimal places
            string fmt = "{0:0.";
            int dec = 0;
            int maxDec = digits == 0 ? 8 : digits; double x = Math.Abs(value - Math.Floor(value));
            x = Math.Round(x, maxDec);
            double xx = x;
            for (; (x > 0) && (float)x != 0 && (dec < maxDec); dec++)
            {
                xx *= 10;
                x = Math.Abs(xx - Math.Floor(xx));
                x = Math.Round(x, maxDec);
            }
            for (int i = 0; i < dec; i++)
                fmt += "0";
            fmt += "}";

            // When the integer part is larger than 10 to the power of the unused places, one
            // fractional zero is dropped for each integer digit, never going below {0:0.}.
            // Example: 12345.5 with digits 4 gives dec 1 and {0:0.0}; 12345 exceeds 1000, so that
            // zero is removed.
            int val = (int)Math.Abs(value);
            if (val > Math.Pow(10, (maxDec - dec)))
                for (; (val > 0) && (fmt.Length > 6); 
                        fmt = fmt.Remove(5, 1), val /= 10)
                    ;
            return fmt;
        }
        protected string FormatKeyValue(double value, string unit, string fmt)
        {
            // NaN shows a dashed placeholder in place of the number. Otherwise fmt is a code for
            // ConvertFormat: 2.5 with unit um and code F.2 becomes the pattern {0:0.00} {1} and
            // prints 2.50 µm where the current culture uses a dot.
            if (double.IsNaN(value)) return "-,---- " + ConvertUnit(unit);
            string format = ConvertFormat(fmt) + " {1}";
            string text = string.Format(format, value, ConvertUnit(unit));
            return text;
        }
        #endregion



        public virtual void ViewChanged()
        {
            Axis axis = this.AxisX;
            for (int i = 0; i < 2; i++, axis = this.AxisY)
            {
                // For the Y axis, and for the X axis only when it has a unit text, this steps
                // through tick values from Minimum (multiplying by powers of ten on a log axis,
                // otherwise adding multiples of the major grid interval). It formats each value
                // with up to 4 decimals and keeps the longest format string as the label format.
                // Custom labels are cleared only while no format is set. Example: Minimum 0,
                // interval 0.25 and Maximum 1 make {0:0.00} the longest.
                if (!ReferenceEquals(axis, this.AxisX) || AxisXUnitText != null)
                {
                    if (axis.LabelStyle.Format == "") 
                        axis.CustomLabels.Clear();
                    string longest = "";
                    double t = axis.Minimum; int k = 0;
                    while (t <= axis.Maximum)
                    {
                        if (axis.IsLogarithmic)
                            t = Math.Round(axis.Minimum * Math.Pow(10, k++), 4);
                        else
                            t = Math.Round(axis.Minimum + k++ * axis.MajorGrid.Interval, 4);

                        string s1 = FormatFromValue(t, 4);
                        if (s1.Length > longest.Length)
                            longest = s1;
                    }
                    axis.LabelStyle.Format = longest;
                }
            }
            
        }

        public virtual void SetScale(Axis axis, double min, double max)
        {
            axis.ScaleView.Zoom(min, max);
        }
        public virtual void SetDefaultScale(Axis axis)
        {
            axis.ScaleView.ZoomReset();
        }

        #region Print/Image Paint
        public virtual void OnPrePaint(ChartPaintEventArgs e, Rectangle r)
        {
            Graphics g = e.ChartGraphics.Graphics;
            bool right = true;
            g.DrawRectangle(Pens.LightGray, Graph.PositionToPixels(this.Position));

            // r1 is the strip from the right edge of r to the graph width less RightPixelMargin;
            // when it has no width, the controls get an extra 8-pixel indent and no frame.
            Rectangle r1 = new Rectangle(r.X + r.Width, r.Y, Graph.Width - (r.X + r.Width) - RightPixelMargin, r.Height);
            if (r1.Width > 0)
                g.DrawRectangle(Pens.LightGray, r1);
            else right = false;

            int h = 0;
            // Visible CheckBoxes and RichTextBoxes are stacked downward, 5 pixels inside the
            // strip. A CheckBox keeps AutoSize only while the running height, including itself,
            // stays below the strip height minus 5; later ones get width 0. Example: a strip 100
            // high with 20-pixel boxes gives running heights of 20 to 100, so the fifth box is
            // collapsed.
            foreach (Control c in Controls)
                if (c.Visible)
                {
                    if (c is CheckBox || c is RichTextBox)
                    {
                        c.Left = r1.X + 5 + (right ? 0 : 8);
                        c.Top = r1.Y + 5 + h;
                        h += c.Height;
                        if (c is CheckBox)
                        {
                            c.AutoSize = h < r1.Height - 5;
                            // Under Mono, sizing an AutoSize box invalidates the graph: endless repaints.
                            if (!c.AutoSize) c.Width = 0;
                        }
                    }
                }

        }
        public virtual void OnPostPaint(ChartPaintEventArgs e, Rectangle r)
        {
            // Uses defaults: clips hidden, no selected clip and no brush.
            OnPostPaint(e, new PostPaintParams(false, 0, null, r));
        }
        /// <summary>
        /// Settings for a post-paint pass; the constructor also sets SelectedClipValueTimeBin to 0.
        /// </summary>
        public struct PostPaintParams
        {
            public PostPaintParams(bool show, decimal selectedClip, Brush brush, Rectangle r)
            {
                ShowClips = show;
                SelectedClipId = selectedClip;
                AClipBrush = brush;
                DrawRect = r;
                SelectedClipValueTimeBin = 0;
            }
            public bool ShowClips; public decimal SelectedClipId;
            public long SelectedClipValueTimeBin;
            public Brush AClipBrush; public Rectangle DrawRect;
        }
        public virtual void OnPostPaint(ChartPaintEventArgs e, PostPaintParams p)
        {
            Graphics g = e.ChartGraphics.Graphics;

            // chart id in upper right
            Rectangle rect = Graph.PositionToPixels(Position);
            // The title is right-aligned in the area's pixel rectangle by measuring its width
            // first.
            float w = g.MeasureString(ChartTitle, ChartBoldFont).Width;
            g.DrawString(ChartTitle, ChartBoldFont, System.Drawing.Brushes.Black, 
                new PointF((float)rect.X + rect.Width - w, rect.Y + 2));

            // y axis unit in upper left
            g.DrawString(AxisYUnitText, AxisY.LabelStyle.Font, System.Drawing.Brushes.Black, new PointF(p.DrawRect.X + 5, p.DrawRect.Y + 2));
            // x axis unit in lower middle
            if (AxisXUnitText != null)
            {
                SizeF sz = g.MeasureString(AxisXUnitText, ChartFont);
                // The text is centred under DrawRect: X 100 with width 600 and text 40 wide gives
                // x = 380.
                float x = p.DrawRect.X + p.DrawRect.Width / 2 - sz.Width / 2;
                g.DrawString(AxisXUnitText, AxisX.LabelStyle.Font, System.Drawing.Brushes.Black, new PointF(x, p.DrawRect.Y + p.DrawRect.Height - sz.Height));
            }

            // During a save, the RichTextBox text is painted into the chart beside DrawRect, so it
            // appears in the drawn output.
            if (Graph.SaveOngoing)
            {
                foreach (Control c in Controls)
                    if (c.Visible)
                        if (c is RichTextBox)
                            g.DrawString(c.Text, ChartPrintFont, System.Drawing.Brushes.Black, new PointF(p.DrawRect.X + p.DrawRect.Width + 3, p.DrawRect.Y + 3));
            }
        }

        #endregion

        #region Units and Test Report
        /// <summary>
        /// Maps plain-text unit spellings to their symbol forms; unknown units and null are
        /// returned unchanged.
        /// </summary>
        public static string ConvertUnit(string unit)
        {
            switch (unit)
            {
                case "um":
                case "¿m": unit = "µm"; break;
                case "Ohm/m2": unit = "Ω/m²"; break;
                case "Ohm m2": unit = "Ω·m²"; break;
                case "Ohm m2 /d": unit = "Ω·m²/d"; break;
                case "A/m2": unit = "A/m²"; break;
                case "mOhm": unit = "mΩ"; break;
                case "¿m/y": unit = "µm/y"; break;
                case "cm2": unit = "cm²"; break;
            }
            return unit;
        }
        public static string ConvertFormat(string fmt)
        { return ConvertFormat(0, fmt); }
        public static string ConvertFormat(int index, string fmt)
        {
            if (fmt.ToUpper()[0] == 'I') return "{" + index + ":d}";
            int digits = int.Parse(fmt.Split('.')[1]);
            string format = "{" + index + ":0.}";
            for (int i = 0; i < digits; i++) 
                format = format.Insert(5, "0");
            return format;
        }
        #endregion


    }

}
