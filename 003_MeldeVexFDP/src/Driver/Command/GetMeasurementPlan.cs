/*
 * Sends "measplan -s" and decodes the reply into read-only plan properties when the response is
 * assigned. The fields come in this order: interval mode, duration, pause, start mode, start date,
 * start time, stop mode, stop date and stop time.
 */
using System;


namespace MeldeVex.FDP.Driver.Command
{
	public sealed class GetMeasurementPlan : BaseCommand
	{
		private MeasurementIntervalEnum _MeasurementInterval;

		public MeasurementIntervalEnum MeasurementInterval
		{
			get { return _MeasurementInterval; }
		}

		private int _Duration;

		public int Duration
		{
			get { return _Duration; }
		}

		private int _Pause;

		public int Pause
		{
			get { return _Pause; }
		}

		private DateTime _StartTime;

		public DateTime StartTime
		{
			get { return _StartTime; }
		}

		private StartModeEnum _StartMode;

		public StartModeEnum StartMode
		{
			get { return _StartMode; }
		}

		private StopModeEnum _StopMode;

		public StopModeEnum StopMode
		{
			get { return _StopMode; }
		}

		private DateTime _StopTime;

		public DateTime StopTime
		{
			get { return _StopTime; }
		}

		public GetMeasurementPlan() : base("measplan -s")
		{
		}

		public override byte[] Response
		{
			get
			{
				return base.Response;
			}
			set
			{
				base.Response = value;
				// Empty tokens are kept here, so a doubled space would shift every later field
				// index.
				string[] fields = ResponseText.Split(' ');

				// An unrecognised interval code leaves _MeasurementInterval as it was, because
				// there is no default branch.
				switch (fields[0])
				{
					case "INTV":
						_MeasurementInterval = MeasurementIntervalEnum.Interval;
						break;
                    case "CONT":
						_MeasurementInterval = MeasurementIntervalEnum.Continuos;
						break;
				}

				_Duration = int.Parse(fields[1]);
				_Pause = int.Parse(fields[2]);
				// The stored pause is one more than the reported value. For example, a reply of 4
				// gives a Pause of 5.
				_Pause++;

				switch (fields[3])
				{
					case "NOW":
						_StartMode = StartModeEnum.Now;
						break;
					case "POWERUP":
						_StartMode = StartModeEnum.Powerup;
						break;
					case "TIME":
						_StartMode = StartModeEnum.Time;
						break;
					// Any start code other than NOW, POWERUP or TIME falls back to Now.
					default:
						_StartMode = StartModeEnum.Now;
						break;
				}

				switch (fields[6])
				{
					case "FULL":
						_StopMode = StopModeEnum.Full;
						break;
					case "TIME":
						_StopMode = StopModeEnum.Time;
						break;
					// Any stop code other than FULL or TIME maps to Never.
					default:
						_StopMode = StopModeEnum.Never;
						break;
				}

				_StartTime = DateTime.Parse(fields[4] + " " + fields[5]);
				// The exposed start time is one minute later than the time in the reply.
				_StartTime += new TimeSpan(0, 0, 60);
				_StopTime = DateTime.Parse(fields[7] + " " + fields[8]);
			}
		}
	}
}
