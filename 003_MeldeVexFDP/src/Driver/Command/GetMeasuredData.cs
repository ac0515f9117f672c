/*
 * Requests one block of measured data by index and decodes the binary reply into floats plus a
 * checksum verdict. The index is formatted into the command text each time Command is read.
 * Assigning Response stores the reply, then walks every byte but the last, adding it to a one-byte
 * checksum and grouping it into four-byte single-precision values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MeldeVex.FDP.Driver.Command
{
    public sealed class GetMeasuredData : BaseCommand
    {
        private int _Index;

        public GetMeasuredData(int index) : base("getmeasdata -b {0}")
        {
            _Index = index;
        }
        public override byte[] Command
        {
            get
            {
                string cmd = string.Format(CommandString,_Index.ToString());
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
                return encoder.GetBytes(cmd);
            }
        }
        public float[] Data;
        public bool ChecksumOk
        {
            get;
            set;
        }
        public override byte[] Response
        {
            get
            {
                return base.Response;
            }
            set
            {
                // Replies under four bytes set Error and a failed checksum and return before
                // storing anything, so Data keeps its earlier value.
                if (value.Length < 4)
                {
                    Error = true;
                    ChecksumOk = false;
                    return;
                }
                byte checksum = 0;
                int index = 0;
                byte[] b = new byte[4];
                List<float> newArray = new List<float>();
                base.Response = value;
                 // The checksum starts at the payload length truncated to a byte and wraps on each
                 // add; e.g. reply 01 02 05 gives 2+1+2=5, which matches the last byte.
                 checksum = (byte)(Response.Length-1);
                for (int i = 0; i < Response.Length - 1; i++)
                {
                    checksum += Response[i];
                    b[index++] = Response[i];
                    // Payload bytes left over after the last full group of four still count in the
                    // checksum but never become a float; BitConverter reads each group in the
                    // machine's byte order.
                    if (index == 4)
                    {
                        newArray.Add(BitConverter.ToSingle(b, 0));
                        index = 0;
                    }
                }
                ChecksumOk = checksum == Response[Response.Length - 1];
                Data = newArray.ToArray();
            }
        }
    }
}
