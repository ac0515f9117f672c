/*
 * Holds one guide line's axis position and whether it is shown; new guides start hidden.
 */
namespace MeldeVex.FDP.Forms.DataVisualization
{
    public class AxisGuide
    {
        public AxisGuide()
        {
            Visible = false;
        }

        public bool Visible
        {
            get;
            set;
        }
        public double Value
        {
            get;
            set;
        }
    }
}
