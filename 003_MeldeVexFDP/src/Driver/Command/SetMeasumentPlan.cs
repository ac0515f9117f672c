using System;
using System.Text;

namespace MeldeVex.FDP.Driver.Command
{
    /// <summary>
    /// Command to specify the measurement plan in an FDP instrument
    /// </summary>
    public sealed class SetMeasumentPlan : BaseCommand
    {
        MeasurementIntervalEnum _Interval;
        int _Duration;
        int _Pause;
        DateTime _StartTime;
        StartModeEnum _StartMode;
        StopModeEnum _StopMode;
        DateTime _StopTime;

        public SetMeasumentPlan(MeasurementIntervalEnum interval,int duration, int pause,
			DateTime startTime, StartModeEnum startMode, StopModeEnum stopMode, DateTime stopTime)
			: base("measplan {0} {1} {2} {3} {4} {5} {6}")
        {
            _Interval = interval;
            _Duration = duration;
            _Pause = pause;
            _StartTime = startTime;
            _StartMode = startMode;
            _StopMode = stopMode;
            _StopTime = stopTime;
        }

        /// <summary>
        /// Builds the measplan text, e.g. start 10:05 and pause 5 are sent as 10:04 and 4.
        /// </summary>
        public override byte[] Command
        {
            get
            {
                // (1) decrement start time with 60 sec; (2) decrement pause with a second
                DateTime sentStartTime = _StartTime - new TimeSpan(0, 0, 60);
                // A pause of zero stays zero instead of going negative.
                int sentPause = (_Pause == 0) ? 0 : _Pause - 1;
                // Any interval other than Interval is sent as CONT, any start mode other than Now
                // or Powerup as TIME, and any stop mode other than Full or Never as TIME.
                string stringCmd = string.Format(CommandString,
					(_Interval == MeasurementIntervalEnum.Interval) ? "INTV" : "CONT",
					_Duration.ToString(),
					sentPause,
					(_StartMode == StartModeEnum.Now) ? "NOW" : (_StartMode == StartModeEnum.Powerup) ? "POWERUP" : "TIME",
					sentStartTime.ToString("dd.MM.yy HH:mm"),
					(_StopMode == StopModeEnum.Full) ? "FULL" : (_StopMode == StopModeEnum.Never) ? "NEVER" : "TIME",
					_StopTime.ToString("dd.MM.yy HH:mm"));

                // The encoder adds no byte order mark, so only the command text goes out.
                System.Text.UTF8Encoding encoding = new UTF8Encoding();
                return encoding.GetBytes(stringCmd);
            }
        }
    }
}
