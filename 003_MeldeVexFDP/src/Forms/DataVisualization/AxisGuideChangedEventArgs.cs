/*
 * Event data that names the graph axis whose guides changed. The axis is set once in the
 * constructor and is read-only afterwards.
 */
using System;
namespace MeldeVex.FDP.Forms.DataVisualization
{
    public class AxisGuideChangedEventArgs : EventArgs
    {
        FDPGraphAxis _Axis;
        
        public AxisGuideChangedEventArgs(FDPGraphAxis axis)
        {
            _Axis = axis;
        }

        public FDPGraphAxis Axis
        {
            get
            {
                return _Axis;
            }
        }
    }
}
