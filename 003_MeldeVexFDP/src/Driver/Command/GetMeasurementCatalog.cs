using System;
using System.Linq;
using System.Globalization;

using MeldeVex.FDP.Data;

namespace MeldeVex.FDP.Driver.Command
{
	/// <summary>
	/// Parses one catalog line from "getmeascat -s"; empty fields from repeated spaces are dropped.
	/// </summary>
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
				// Invariant culture so voltage and sample rate always parse with a dot decimal
				// separator.
				CultureInfo ci = new CultureInfo("");

				base.Response = value;
				string[] xx = ResponseText.Split(' ');

				_Catalog = new Catalog();

				string[] zz = (from ss in xx
							   where ss.Length != 0
							   select ss).ToArray<string>();

				// Field 0 is skipped; date and time come from fields 1 and 2.
				_Catalog.Time = (DateTime.Parse(zz[1]) + TimeSpan.Parse(zz[2]));

				_Catalog.Voltage = double.Parse(zz[3], ci);
				_Catalog.Count = Int32.Parse(zz[4]);
				_Catalog.SampleRate = double.Parse(zz[5], ci);

				// The optional seventh field marks the entry as new when it contains "*".
				if (zz.Length > 6)
				{
					_Catalog.New = zz[6].Contains("*");
				}
				else
				{
					_Catalog.New = false;
				}
			}
		}
	}
}
