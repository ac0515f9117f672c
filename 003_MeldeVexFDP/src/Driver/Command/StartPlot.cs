/*
 * Start command that carries the sample rate, the channel 1 input range and the fixed list "1|2".
 * Each reply is parsed as two 6-byte frames, and the frames fill Value1 and Value2.
 */
using System;

namespace MeldeVex.FDP.Driver.Command
{
	public sealed class StartPlot : BaseCommand
	{
		public float Value1;
		public float Value2;

		public StartPlot(string samplerate, string channel1InputRange) :
            base(String.Format("startplot -b {0} {1} 1|2", samplerate, channel1InputRange))
		{}

        public override byte[] Command
        {
            get
            {
            	return base.Command;
            }
        }

		public override byte[] Response
		{
			get
			{
				return base.Response;
			}
            set
            {
                byte check = 0;
                base.Response = value;
                // An error flag or a reply shorter than 12 bytes sets both values to NaN. Bytes
                // past the twelfth are ignored.
                if (Error || Response.Length < 12)
                {
                    Value1 = float.NaN;
                    Value2 = float.NaN;
                    return;
                }
                // Frame layout: byte 0 is a selector (0 fills Value1, anything else fills Value2),
                // bytes 1 to 4 hold the float, and byte 5 holds the byte sum of bytes 0 to 4,
                // wrapping at 256. The second frame at bytes 6 to 11 follows the same rules. A
                // frame that fails its check leaves its value as it was.
                for (int i=0; i < 5; i++)
                {
                    check += Response[i];
                }
                if (check == Response[5])
                {
                    if(Response[0] == 0)
                        Value1 = BitConverter.ToSingle(Response, 1);
                    else
                        Value2 = BitConverter.ToSingle(Response, 1);
                }
                check = 0;
                for (int i = 6; i < 11; i++)
                {
                    check += Response[i];
                }
                if (check == Response[11])
                {
                    if (Response[6] == 0)
                        Value1 = BitConverter.ToSingle(Response, 7);
                    else
                        Value2 = BitConverter.ToSingle(Response, 7);
                }
            }
		}
	}
}
