/*
 * Chart series that records whether X or Y carries its values; the one-argument constructor leaves
 * ValueAxis at its default, X.
 */
using System.Windows.Forms.DataVisualization.Charting;

namespace MeldeVex.Core.Forms
{
    public class GraphSeries : Series
    {
        public enum Axis
        {
            X = 0,
            Y = 1,
        }

        public Axis ValueAxis;

        public GraphSeries(string name, Axis valueAxis) :
            base(name)
        {
            ValueAxis = valueAxis;
        }

        public GraphSeries(string name) :
            base(name)
        {
        }
    } // class GraphSeries
} // namespace MeldeVex.Core.Forms
