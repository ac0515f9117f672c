using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace MeldeVex.Core.Forms.DataVisualization
{
    /// <summary>
    /// Chart area of a Graph; its axes are GraphAxis objects, and AreaLayout places the optional
    /// AreaControl to its right.
    /// </summary>
    public class GraphArea : ChartArea
    {
        private Graph _Graph;

        public GraphArea(Graph graph, string name)
            : base(name)
        {
            _Graph = graph;
            Axes = new GraphAxis[] { new GraphAxis(), new GraphAxis(), new GraphAxis(), new GraphAxis() };
            // The axis editor shows the definition's unit and formats the limits with it.
            AxisX.ValueDefinition = new Data.ValueDefinition();
            AxisY.ValueDefinition = new Data.ValueDefinition();
        }

        public Graph Graph
        {
            get { return _Graph; }
        }

        public new GraphAxis AxisX
        {
            get { return (GraphAxis)base.AxisX; }
        }

        public new GraphAxis AxisY
        {
            get { return (GraphAxis)base.AxisY; }
        }

        /// <summary>
        /// Control shown to the right of the area once it is added to the graph's controls.
        /// </summary>
        public GraphAreaControl AreaControl { get; set; }

        public string AxisXUnit
        {
            get { return AxisX.Unit; }
        }

        public string AxisYUnit
        {
            get { return AxisY.Unit; }
        }

        public Title Title { get; set; }

        /// <summary>
        /// Returns both axes to automatic scaling.
        /// </summary>
        public virtual void Initialize()
        {
            foreach (GraphAxis axis in new GraphAxis[] { AxisX, AxisY })
            {
                axis.Reset();
                axis.IsLogarithmic = false;
                axis.Minimum = double.NaN;
                axis.Maximum = double.NaN;
                axis.Crossing = double.NaN;
                axis.MajorGrid.Interval = double.NaN;
                axis.IntervalType = DateTimeIntervalType.NotSet;
                axis.Interval = double.NaN;
            }
        }
    }

    /// <summary>
    /// Area control; AreaLayout overwrites its Size, so InitialSize keeps the designed width.
    /// </summary>
    public class GraphAreaControl : UserControl
    {
        public Size InitialSize { get; set; }
    }
}
