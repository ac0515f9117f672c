/*
 * Sends "getstate -s". When the response is assigned, it maps the one-letter reply text onto
 * StateEnum.
 */
using MeldeVex.FDP.Data;

namespace MeldeVex.FDP.Driver.Command
{
	public sealed class GetState : BaseCommand
	{
		private StateEnum _FDPState;

		public GetState() : base("getstate -s")
		{
		}

		public StateEnum FDPState
		{
			get
			{
				return _FDPState;
			}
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
					
				// The whole text must equal one of these letters. Any other text leaves the
				// previous state unchanged. No letter maps to Plotting.
				switch(ResponseText) 
                {
					case "s":
							_FDPState = StateEnum.Stopped;
							break;
					case "u":
							_FDPState = StateEnum.WarmingUp;
							break;
                    case "c":
							_FDPState = StateEnum.Calibrating;
							break;
                    case "w":
							_FDPState = StateEnum.Waiting;
							break;
                    case "p":
							_FDPState = StateEnum.Paused;
							break;
                    case "m":
							_FDPState = StateEnum.Measuring;
							break;
				}
			}
		}
	}
}
