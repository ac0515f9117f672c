/*
 * A graph axis that gets a fresh AxisGuideCollection when it is constructed. The public setter
 * allows the collection to be replaced.
 */
namespace MeldeVex.FDP.Forms.DataVisualization
{
    public class FDPGraphAxis : MeldeVex.Core.Forms.DataVisualization.GraphAxis
    {
        public FDPGraphAxis()
        {
            AxisGuides = new AxisGuideCollection(); 
        }

        public AxisGuideCollection AxisGuides { get;  set; }
    }
}
