/*
 * Sends a name command in which the name and the description are each wrapped in double quotes.
 * The bytes are built when Command is read.
 */
using System.Text;

namespace MeldeVex.FDP.Driver.Command
{
	public sealed class SetName : BaseCommand
	{
		private string _Name;
		private string _Description;

		public SetName(string name, string description) 
			: base("name \"{0}\" \"{1}\"")
		{
			_Name = name;
			_Description = description;
		}

		public override byte[] Command
		{
			get
			{
				string cmd = string.Format(CommandString, _Name, _Description);
				UTF8Encoding encoding = new UTF8Encoding();
				return encoding.GetBytes(cmd);
			}
		}
	}
}
