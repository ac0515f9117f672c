/*
 * Sends "time" followed by the given moment, formatted as two-digit day, month and year with dots,
 * then 24-hour hours, minutes and seconds.
 */
using System;
using System.Text;

namespace MeldeVex.FDP.Driver.Command
{
	public sealed class SetTime : BaseCommand
	{
		private DateTime _Time;

		public SetTime(DateTime time) : base("time {0}")
		{
			_Time = time;
		}

		public override byte[] Command
		{
			get
			{
				string cmd = string.Format(CommandString, _Time.ToString("dd.MM.yy HH:mm:ss"));
				UTF8Encoding encoding = new UTF8Encoding();
				return encoding.GetBytes(cmd);
			}
		}
	}
}
