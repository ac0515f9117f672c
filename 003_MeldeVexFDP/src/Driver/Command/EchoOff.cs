/*
 * A command that sends the fixed text "echo off" and adds no parsing of its own.
 */
namespace MeldeVex.FDP.Driver.Command
{
	public sealed class EchoOff : BaseCommand
	{
		public EchoOff() : base("echo off")
		{
		}
	}
}
