/*
 * Sends "VERSION_DATE" and returns the raw reply text as the version string.
 */
using System;

namespace MeldeVex.FDP.Driver.Command
{
	public sealed class GetVersionDate : BaseCommand
	{

		public GetVersionDate() : base("VERSION_DATE")
		{
		}

		public string Version
		{
			get
			{
				return ResponseText;
			}
		}
	}
}
