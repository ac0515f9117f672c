/*
 * A request that sends a single StopMeasurement. NextCommand uses a create-then-clear cycle: the
 * first read returns the command and the second returns null.
 */
using MeldeVex.FDP.Driver.Command;

namespace MeldeVex.FDP.Driver
{
	public sealed class RequestStopMeasurement : RequestMessage
	{
		private BaseCommand _Command;

		public override BaseCommand NextCommand
		{
			get
			{
				if (_Command == null)
				{
					_Command = new StopMeasurement();
				}
				else if (_Command is StopMeasurement)
				{
					_Command = null;
				}

				return _Command;
			}
		}

		public override ResponseMessage ResponseMessage
		{
			set
			{
				// A timed-out response sets CommunicationError and is not passed on to the
				// command.
				if (value.Timeout)
				{
					CommunicationError = true;
					return;
				}
				_Command.Response = value.Response;
			}
		}

		public RequestStopMeasurement()
		{
		}
	}
}
