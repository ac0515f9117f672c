/*
 * Sends "serialno" and exposes the whole reply text as the serial number.
 */
namespace MeldeVex.FDP.Driver.Command
{
	public sealed class GetSerialNumber : BaseCommand
	{
		public GetSerialNumber() : base("serialno")
		{
		}

		public string SerialNumber
		{
			get
			{
				return ResponseText;
			}
		}
	}
}
