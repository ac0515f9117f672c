namespace MeldeVex.FDP.Driver.Command
{
	/// <summary>
	/// Simple test command sent to the device
	/// </summary>
	public sealed class Ok : BaseCommand
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public Ok() : base("ok") { }
	}
}
