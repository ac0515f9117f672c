/*
 * Sends the getmeasinfo -s command and, when a response is assigned, splits the response text on
 * spaces into a set count, an unread count and a memory figure with " kB" appended, setting Error
 * if parsing fails.
 */
using System;

namespace MeldeVex.FDP.Driver.Command
{
    public sealed class GetMeasuemenrInfo : BaseCommand
    {
        public GetMeasuemenrInfo() : base("getmeasinfo -s")
        {
        }
        public int MeasurementSets;
        public int UnreadSets;
        public string AvailableMemory;
        public override byte[] Response
        {
            get
            {
                return base.Response;
            }
            set
            {
                base.Response = value;
                 try
                 {
                    // Example: "12 3 512" gives 12, 3 and "512 kB"; fewer than three tokens, or a
                    // non-numeric count, throws and ends in the catch.
                    string[]Info = ResponseText.Split(' ');
                    MeasurementSets = int.Parse(Info[0]);
                    UnreadSets = int.Parse(Info[1]);
                    AvailableMemory = Info[2] + " kB";
                 }
                 catch
                 {
                     Error = true;
                 }
            }
        }
    }
}
