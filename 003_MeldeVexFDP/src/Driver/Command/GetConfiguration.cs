/*
 * Sends "configmeas -s" and parses the reply, which holds two space-separated numbers. The first
 * number is stored as the sample rate and the second as the channel 1 input range, both set when
 * Response is assigned.
 */
using System;
using System.Globalization;

namespace MeldeVex.FDP.Driver.Command
{
	/// <summary>
	/// Obtain device configuration
	/// </summary>
    public sealed class GetConfiguration : BaseCommand
    {
        float _SampleRate;
        float _Channel1InputRange;

        public float SampleRate { get { return _SampleRate; } }
        public float Channel1InputRange { get { return _Channel1InputRange; } }

		/// <summary>
		/// Constructor
		/// </summary>
        public GetConfiguration() : base("configmeas -s") { }

        public override byte[] Response
        {
            get
            {
                return base.Response;
            }
            set
            {
                base.Response = value;
                // parse response
                string[] parsed = ResponseText.Split(' ');
                // new CultureInfo("") is the invariant culture, so '.' is always the decimal
                // separator. For example, "1000 2.5" gives 1000 and 2.5.
                CultureInfo provider = new CultureInfo("");
                // A reply with fewer than two words throws IndexOutOfRangeException. A double
                // space, as in "1000  2.5", makes parsed[1] empty, so the parse throws
                // FormatException.
                _SampleRate = float.Parse(parsed[0], provider);
                _Channel1InputRange = float.Parse(parsed[1], provider);
            }
        }
    }
}
