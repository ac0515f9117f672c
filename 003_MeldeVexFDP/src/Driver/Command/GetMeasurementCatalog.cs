/*
 * Sends "getmeascat -s". When the response is assigned, it splits the reply text on spaces and
 * builds a new Catalog from the fields.
 */
using System;
using System.Linq;
using System.Globalization;

using MeldeVex.FDP.Data;

namespace MeldeVex.FDP.Driver.Command
{
	public sealed class GetMeasurementCatalog : BaseCommand
	{
		private Catalog _Catalog;

		public GetMeasurementCatalog() : base("getmeascat -s")
		{
		}

		public Catalog Catalog
		{
			get { return _Catalog; }
		}

		public override byte[] Response
		{
			get
			{
				return base.Response;
			}
			set
			{
				// The invariant culture makes the decimals parse the same way whatever the machine
				// culture is. The date, time and count parses do not use it.
				CultureInfo ci = new CultureInfo("");

				base.Response = value;
				string[] parts = ResponseText.Split(' ');

				_Catalog = new Catalog();

				// Empty tokens from repeated spaces are dropped, so field positions count only the
				// non-empty words. Field 0 is never read.
				string[] fields = (from part in parts
							   where part.Length != 0
							   select part).ToArray<string>();

				// Date and time arrive as separate fields and are added together. A reply with
				// fewer than six fields throws when it is indexed.
				_Catalog.Time = (DateTime.Parse(fields[1]) + TimeSpan.Parse(fields[2]));

				_Catalog.Voltage = double.Parse(fields[3], ci);
				_Catalog.Count = Int32.Parse(fields[4]);
				_Catalog.SampleRate = double.Parse(fields[5], ci);

				// An optional seventh field that contains an asterisk marks the entry as new.
				// Without that field, New is false.
				if (fields.Length > 6)
				{
					_Catalog.New = fields[6].Contains("*");
				}
				else
				{
					_Catalog.New = false;
				}
			}
		}
	}
}
