/*
 * A command that sends the fixed text "ok" and has no response parsing of its own.
 */
namespace MeldeVex.FDP.Driver.Command
{
	public sealed class Retransmit : BaseCommand
	{
		public Retransmit() : base("ok")
		{
		}
	}
}
