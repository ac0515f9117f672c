/*
 * Chart series that adds nothing to Series beyond a constructor taking the series name.
 */
using System.Windows.Forms.DataVisualization.Charting;

namespace MeldeVex.Core.Forms.DataVisualization
{
    public class GraphSeries : Series
    {
        public GraphSeries(string name) :
            base(name)
        {
        }
    } // class GraphSeries
} // namespace MeldeVex.Core.Forms.DataVisualization
