/*
 * A command that sends the fixed text G00 through BaseCommand and adds nothing else.
 */
namespace MeldeVex.FDP.Driver.Command
{
	public sealed class DeviceDetect : BaseCommand
	{
		public DeviceDetect() : base("G00")
		{
		}
	}
}
