namespace MeldeVex.FDP.Driver.Command
{
	/// <summary>
	/// Starts logging with "startmeas", or continues it with "startmeas -c". The start mode and
	/// time reach the logger with the measurement plan (SetMeasumentPlan), so they are not sent
	/// here.
	/// </summary>
	public sealed class StartMeasurement : BaseCommand
	{
		public StartMeasurement(bool continueMeasurement, StartModeEnum startMode)
			: base(continueMeasurement ? "startmeas -c" : "startmeas")
		{
		}
	}
}
