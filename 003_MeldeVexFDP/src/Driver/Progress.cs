using MeldeVex.Core.Threading;




namespace MeldeVex.FDP.Driver
{
    /// <summary>
    /// Provides information on the progress of the driver communication. When a request
    /// message is send to the queue, a message can be attached to this message with the
    /// request. This is used by win forms to indicate progress
    /// </summary>
    public class Progress:Message 
    {
        public Progress(string message) { _Message = message; }

        private string _Message;
        private int _Pct;

        public virtual string Message
        {
            get { return _Message; }
            protected set { _Message = value; }
        }

        public virtual int Pct
        {
            get { return _Pct; }
            protected set { _Pct = value; }
        }
    }

    /// <summary>
    /// Reports a port scan as a step out of a maximum number of steps.
    /// </summary>
    public class ProgressPortScan : Progress
    {
        private int _MaxSteps;
        private int _Step;

        public override int Pct
        {

            get 
            {
                // Integer percentage, e.g. step 3 of 8 gives 300 / 8 = 37. A step at or beyond the
                // maximum reports 100, so a maximum of zero with a non-negative step never
                // divides.
                if (_Step < _MaxSteps) return _Step * 100 / _MaxSteps;
                else return 100;
            }
        }

        public ProgressPortScan(int step, int max, string msg) : base(msg)
        {
            _Step = step;
            _MaxSteps = max;
        }
    }
}
