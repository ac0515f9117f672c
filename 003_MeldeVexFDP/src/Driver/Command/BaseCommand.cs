/*
 * Base for device commands. The text given to the constructor is sent as UTF-8 bytes through
 * Command. Reply bytes stored in Response are decoded on demand into ResponseText, and that text
 * is cached until the next Response is set. Subclasses can change the sent text by overriding
 * CommandString or Command, and can parse replies by overriding Response.
 */
using System;
using System.Text;

namespace MeldeVex.FDP.Driver.Command
{
	public abstract class BaseCommand
	{
        private byte[] _Response;
        private string _ResponseText;
        private string _CommandString;

		public BaseCommand(string command)
		{
            _CommandString = command;
			Completed = false;
			Error = false;
		}

		public bool Completed { get; set; }

		public bool Error { get; set; }

        protected virtual string CommandString { get { return _CommandString; } }

		public virtual byte[] Command
		{
			get
			{
				UTF8Encoding enc = new UTF8Encoding();
				return enc.GetBytes(CommandString);
			}
		}

		public virtual byte[] Response
		{
			get { return _Response; }
			set
			{
                // A new response drops the cached text so that ResponseText decodes it again.
                _Response = value;
                _ResponseText = null;
			}
		}

        public string ResponseText
        {
            get
            {
                // An empty decode leaves the cache empty, so that case decodes again on every
                // read.
                if (string.IsNullOrEmpty(_ResponseText))
                {
                    // At most 2000 characters are kept, because Convert stops at what fits this
                    // buffer.
                    char[] chars = new char[2000];
                    int charsUsed, bytesUsed;
                    bool completed;

                    System.Text.Decoder d = new System.Text.UTF8Encoding().GetDecoder();
                    d.Convert(Response, 0, Response.Length, chars, 0, 2000, true, out charsUsed, out bytesUsed, out completed);
                    _ResponseText = new string(chars, 0, charsUsed);
                }
                return _ResponseText;
            }
        }
    }
}
