/*
 * Command whose text is the fixed word "stopplot"; replies use the base handling.
 */
namespace MeldeVex.FDP.Driver.Command
{
	public sealed class StopPlot : BaseCommand
	{
		public StopPlot() : base("stopplot") {}
	}
}
