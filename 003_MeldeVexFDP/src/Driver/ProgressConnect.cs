/*
 * Reports progress for a connect sequence by turning a step number and a total step count into a
 * percentage.
 */
namespace MeldeVex.FDP.Driver
{
    public class ProgressConnect : Progress
    {
        private int _MaxSteps;

        private int _Step;

        public override int Pct	
        {
            get
            {
                // Integer division rounds down, so step 2 of 3 gives 66. Steps at or past the
                // maximum report 100, and so step 0 with a maximum of 0 does not divide.
                if (_Step < _MaxSteps)
                {
                    return (_Step * 100) / _MaxSteps;
                }
                else
                {
                    return 100;
                }
            }
        }

        public ProgressConnect(int step, int max, string msg)
            : base(msg)
        {
            _Step = step;
            _MaxSteps = max;
        }
    }
}
