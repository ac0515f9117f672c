/*
 * Holds a point in time as a single Int64 of UTC ticks so it can be stored and restored as a plain
 * number. DateTime inputs are converted to UTC before their ticks are kept, and the DateTime
 * getter reads them back as UTC and converts them to local time.
 */
using System;

namespace MeldeVex.Core
{
    /// <summary>
    /// Customized structure for date and time including lossless serialization
    /// </summary>
    public class MeldeVexDateTime
    {
        private Int64 _valueBin;

        public MeldeVexDateTime()
        {
        }

        public MeldeVexDateTime(Int64 val)
        {
            _valueBin = val;
        }
        public MeldeVexDateTime(decimal val)
        {
            // The decimal cast drops any fractional part, so 12.9 is stored as 12.
            _valueBin = (Int64)val;
        }
        public MeldeVexDateTime(DateTime val)
        {
            FromDateTime(val);
        }

        public void FromBinary(Int64 val)
        {
            _valueBin = val;
        }

        public void FromDateTime(DateTime val)
        {
            _valueBin = val.ToUniversalTime().Ticks;
        }

        public void FromBinary(decimal val)
        {
            FromBinary((Int64)val);
        }

        public Int64 Binary
        {
            get { return _valueBin; }
            set { _valueBin = value; }
        }

        public DateTime DateTime
        {
            get { return DateTime.SpecifyKind(DateTime.FromBinary(_valueBin), DateTimeKind.Utc).ToLocalTime(); }
            set { _valueBin = value.ToUniversalTime().Ticks; }
        }
    }
}
