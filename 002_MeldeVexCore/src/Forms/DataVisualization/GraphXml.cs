/*
 * Saves and restores the axis scaling of a Graph's chart areas as XML. WriteXml emits a TGraph
 * root holding an Areas element, with one Area per chart area carrying its Name and one Axis
 * element whose attributes hold the scaling, and then closes the writer. ReadXml walks every
 * element: an Area element makes the matching chart area current in _Area, and the Axis elements
 * after it update that area. Numbers are written and parsed with one fixed culture, so a file
 * reads back the same whatever the user's regional settings.
 */
using System;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml;

namespace MeldeVex.Core.Forms.DataVisualization
{
    public class GraphXml
    {
        private Graph _Graph;
        protected Graph Graph { get { return _Graph; } }
        protected System.Globalization.CultureInfo CultureInfo { get; set; }

        // GraphArea reader writer
        protected GraphArea _Area { get; set; }

        // reads axis parameters
        protected void ReadAxis(XmlReader reader)
        {
            GraphAxis axis = null;
            if (_Area == null) return;
            // Attributes are applied in document order, so each value relies on the flags read
            // before it: WriteAxis puts AxisName first, then Logarithmic, then each auto-scale
            // flag ahead of its value. An explicit limit is copied into Minimum or Maximum only
            // when the axis is in the matching mode (linear or logarithmic) and that limit is not
            // auto-scaled; NaN hands the limit back to the chart's automatic scaling.
            while (reader.MoveToNextAttribute())
            {
                if (reader.Name == "AxisName")
                {
                    if (reader.Value == AxisName.X.ToString())
                        axis = _Area.AxisX;
                    else if (reader.Value == AxisName.Y.ToString())
                        axis = _Area.AxisY;
                }
                else if (reader.Name == "Logarithmic")
                {
                    axis.Logarithmic = bool.Parse(reader.Value);
                    axis.IsLogarithmic = axis.Logarithmic;
                }
                else if (reader.Name == "AutoScaleLinearMaximum")
                {
                    axis.AutoScaleLinearMaximum = bool.Parse(reader.Value);
                    // Example: with Logarithmic False and AutoScaleLinearMaximum True, Maximum
                    // becomes NaN; the LinearMaximum read next is stored but not applied.
                    if (!axis.Logarithmic && axis.AutoScaleLinearMaximum)
                        axis.Maximum = double.NaN;
                }
                else if (reader.Name == "AutoScaleLinearMinimum")
                {
                    axis.AutoScaleLinearMinimum = bool.Parse(reader.Value);
                    if (!axis.Logarithmic && axis.AutoScaleLinearMinimum)
                        axis.Minimum = double.NaN;
                }
                else if (reader.Name == "LinearMaximum")
                {
                    axis.LinearMaximum = ParseDouble(reader.Value);
                    if (!axis.Logarithmic && !axis.AutoScaleLinearMaximum)
                        axis.Maximum = axis.LinearMaximum;
                }
                else if (reader.Name == "LinearMinimum")
                {
                    axis.LinearMinimum = ParseDouble(reader.Value);
                    if (!axis.Logarithmic && !axis.AutoScaleLinearMinimum)
                        axis.Minimum = axis.LinearMinimum;
                }
                else if (reader.Name == "AutoScaleLogMinimum")
                {
                    axis.AutoScaleLogMinimum = bool.Parse(reader.Value);
                    if (axis.Logarithmic && axis.AutoScaleLogMinimum)
                        axis.Minimum = double.NaN;
                }
                else if (reader.Name == "AutoScaleLogMaximum")
                {
                    axis.AutoScaleLogMaximum = bool.Parse(reader.Value);
                    if (axis.Logarithmic && axis.AutoScaleLogMaximum)
                        axis.Maximum = double.NaN;
                }
                else if (reader.Name == "LogMinimum")
                {
                    axis.LogMinimum = ParseDouble(reader.Value);
                    if (axis.Logarithmic && !axis.AutoScaleLogMinimum)
                        axis.Minimum = axis.LogMinimum;
                }
                else if (reader.Name == "LogMaximum")
                {
                    axis.LogMaximum = ParseDouble(reader.Value);
                    if (axis.Logarithmic && !axis.AutoScaleLogMaximum)
                        axis.Maximum = axis.LogMaximum;
                }
                else if (reader.Name == "AutoScaleMajorGrid")
                {
                    axis.AutoScaleMajorGrid = bool.Parse(reader.Value);
                    // Turning grid auto-scaling on resets the grid interval, the axis interval and
                    // its interval type to unset, so the chart chooses them.
                    if (axis.AutoScaleMajorGrid)
                    {
                        axis.AutoScaleMajorGrid = true;
                        axis.MajorGrid.Interval = double.NaN;
                        axis.IntervalType = DateTimeIntervalType.NotSet;
                        axis.Interval = double.NaN;
                    }
                }
                else if (reader.Name == "MajorGridInterval")
                {
                    // A stored interval goes to both the major grid and the axis only when the
                    // AutoScaleMajorGrid attribute read earlier was False.
                    if (!axis.AutoScaleMajorGrid)
                    {
                        axis.AutoScaleMajorGrid = false;
                        axis.MajorGrid.Interval = ParseDouble(reader.Value);
                        axis.Interval = axis.MajorGrid.Interval;
                    }
                }
                else if (reader.Name == "AutoScaleCrossing")
                {
                    axis.AutoScaleCrossing = bool.Parse(reader.Value);
                    if (axis.AutoScaleCrossing)
                        axis.Crossing = double.NaN;
                }
                else if (reader.Name == "Crossing" && !axis.AutoScaleCrossing)
                    axis.Crossing = ParseDouble(reader.Value);
            }
        }
        /// <summary>
        /// The literal NaN, which WriteAxis emits for unset limits, maps straight to double.NaN;
        /// any other text is parsed with the same culture used for writing.
        /// </summary>
        private double ParseDouble(string value)
        {
            if (value == "NaN") return double.NaN;
            return double.Parse(value, CultureInfo);
        }
        /// <summary>
        /// Writes one Axis element; the attribute order matters to ReadAxis, which needs each flag
        /// before the value it governs.
        /// </summary>
        protected virtual void WriteAxis(XmlWriter writer, GraphAxis axis)
        {
            writer.WriteStartElement("Axis");
            writer.WriteAttributeString("AxisName", axis.AxisName.ToString());
            writer.WriteAttributeString("Logarithmic", axis.Logarithmic.ToString());
            writer.WriteAttributeString("AutoScaleLinearMaximum", axis.AutoScaleLinearMaximum.ToString());
            writer.WriteAttributeString("AutoScaleLinearMinimum", axis.AutoScaleLinearMinimum.ToString());
            writer.WriteAttributeString("LinearMaximum", axis.LinearMaximum.ToString(CultureInfo));
            writer.WriteAttributeString("LinearMinimum", axis.LinearMinimum.ToString(CultureInfo));
            writer.WriteAttributeString("AutoScaleLogMaximum", axis.AutoScaleLogMaximum.ToString());
            writer.WriteAttributeString("AutoScaleLogMinimum", axis.AutoScaleLogMinimum.ToString());
            writer.WriteAttributeString("LogMaximum", axis.LogMaximum.ToString(CultureInfo));
            writer.WriteAttributeString("LogMinimum", axis.LogMinimum.ToString(CultureInfo));
            writer.WriteAttributeString("AutoScaleMajorGrid", axis.AutoScaleMajorGrid.ToString(CultureInfo));
            writer.WriteAttributeString("MajorGridInterval", axis.MajorGrid.Interval.ToString(CultureInfo));
            writer.WriteAttributeString("AutoScaleCrossing", axis.AutoScaleCrossing.ToString(CultureInfo));
            writer.WriteAttributeString("Crossing", axis.Crossing.ToString(CultureInfo));
            writer.WriteEndElement();
        }

        protected virtual void WriteStartDocument(XmlWriter writer)
        {
            writer.WriteStartElement("TGraph");
            writer.WriteStartElement("Areas");
        }
        /// <summary>
        /// Closes Areas explicitly; XmlWriter.WriteEndDocument then closes the TGraph root that is
        /// still open.
        /// </summary>
        protected virtual void WriteEndDocument(XmlWriter writer)
        {
            writer.WriteEndElement(); // Areas
            writer.WriteEndDocument();
        }
        /// <summary>
        /// Scans the Area element's attributes for Name and makes the chart area with that name
        /// current; FirstOrDefault gives null when none matches.
        /// </summary>
        protected virtual void ReadArea(XmlReader reader)
        {
            while (reader.MoveToNextAttribute())
                if (reader.Name == "Name")
                    _Area = (GraphArea)Graph.ChartAreas.Where(x => x.Name == reader.Value).FirstOrDefault();
        }
        protected virtual void WriteArea(XmlWriter writer, GraphArea area)
        {
            _Area = area;
            writer.WriteStartElement("Area");
            writer.WriteAttributeString("Name", area.Name);
            // Only the Y axis is stored for each area.
            WriteAxis(writer, area.AxisY);
            writer.WriteEndElement();
        }
        public GraphXml(Graph graph)
        {
            _Graph = graph;
            // A fixed culture is used for every number written and parsed, independent of the
            // user's regional settings.
            CultureInfo = new System.Globalization.CultureInfo("");
        }
        public virtual void WriteXml(XmlWriter writer)
        {
            WriteStartDocument(writer);
            WriteAreas(writer, _Graph.ChartAreas.Cast<GraphArea>().ToArray());
            WriteEndDocument(writer);
            // The writer is closed here, so callers cannot append to it after WriteXml returns.
            writer.Close();
        }
        public virtual void ReadXml(XmlReader reader)
        {
            // Only element starts are acted on; an Area must precede its Axis elements because
            // ReadArea sets the _Area that ReadAxis uses.
            while (reader.Read())
            {
                string name = reader.Name;
                XmlNodeType type = reader.NodeType;
                if (type == XmlNodeType.Element)
                {
                    if (name == "Area")
                        ReadArea(reader);
                    else
                        if (name == "Axis")
                            ReadAxis(reader);
                }
            }
        }
        public virtual void WriteAreas(XmlWriter writer, GraphArea[] areas)
        {
            foreach (GraphArea area in areas)
                WriteArea(writer, area);
        }
    }
    /// <summary>
    /// Carries the chart area and the axis involved in an axis click.
    /// </summary>
    public class AxisClickedEventArgs : EventArgs
    {
        GraphArea _ChartArea;
        GraphAxis _Axis;
        public AxisClickedEventArgs(GraphArea chartArea, GraphAxis axis)
        {
            _ChartArea = chartArea;
            _Axis = axis;
        }
        public GraphArea GrapgArea { get { return _ChartArea; } }
        public GraphAxis Axis { get { return _Axis; } }
    }
}
