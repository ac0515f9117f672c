/*
 * A request that ignores every response assigned to it and adds no command of its own.
 */
using MeldeVex.FDP.Driver.Command;

namespace MeldeVex.FDP.Driver
{
	public sealed class RequestDisconnect : RequestMessage
	{
		public override ResponseMessage ResponseMessage
		{
			set { }
		}

		public RequestDisconnect()
		{
		}
	}
}
