namespace MeldeVex.FDP.Driver.Command
{
	/// <summary>
	/// Reads location name and description; "name -s" answers them as two quoted strings, in the
	/// form SetName writes them, e.g. "Hall 2" "North wall".
	/// </summary>
	public sealed class GetName : BaseCommand
	{
		private string _LocationName;
		private string _LocationDescription;

		public GetName() : base("name -s")
		{
		}

		public string LocationName
		{
			get { return _LocationName; }
		}

		public string LocationDescription
		{
			get { return _LocationDescription; }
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
				// Splitting at the quotes puts the name at 1 and the description at 3; a reply
				// without both quoted strings sets Error.
				string[] parts = ResponseText.Split('"');
				if (parts.Length < 4)
				{
					Error = true;
					return;
				}
				_LocationName = parts[1];
				_LocationDescription = parts[3];
			}
		}
	}
}
