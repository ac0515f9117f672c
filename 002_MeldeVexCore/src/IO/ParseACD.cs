/*
 * Parses an exported file one row per call, treating the call count as the row position. Rows 1 to
 * 19 fill the shared Logger, Sequence and Probe objects, and later rows are readings whose columns
 * the TimeStamp and measurement properties decode on demand from the last split. Rows must
 * therefore arrive in file order. Reset is needed before a new file, because the row counter and
 * timestamp range carry over between calls.
 */
using System;
using System.Linq;
using System.Threading;

namespace MeldeVex.Core.IO
{
    /// <summary>
    /// Parse ACD file
    /// </summary>
    public class ParseACD : CommonParser
    {
        Logger _Logger;
        Sequence _Sequence;
        Probe _Probe= new Probe();


        /// <summary>
        /// Sets the static number format shared by every CommonParser, so creating any ParseACD
        /// changes it for all instances. ParseFloat uses it for text lacking the current culture's
        /// decimal separator.
        /// </summary>
        public ParseACD()
        {
            provider.NumberDecimalSeparator = ".";
            provider.NumberGroupSeparator = ",";
            provider.NumberGroupSizes = new int[] { 3 };
            _Sequence = new Sequence();
            _Logger = new Logger();

            // Inverted sentinels: the first accepted timestamp becomes both minimum and maximum,
            // and if none is accepted Max stays before Min.
            TimeStampMax = DateTime.MinValue;
            TimeStampMin = DateTime.MaxValue;
         }

        /// <summary>
        /// Clears only the row counter and timestamp range; Logger, Sequence and Probe are reset
        /// when the next row 1 is parsed.
        /// </summary>
        public virtual void Reset()
        {
            TimeStampMax = DateTime.MinValue;
            TimeStampMin = DateTime.MaxValue;
            _Lines = 0;
        }

        /// <summary>
        /// Returns the text between the first pair of quotes in column 0, and throws if that column
        /// has no quote.
        /// </summary>
        public string C0
        {
            get { string[] r = this._Parameters[0].Split('"'); return (r[1]); }
        }

        public string C1
        {
            get { return (_Parameters[1]); }
        }

        public string C2
        {
            get { return (_Parameters[2]); }
        }

        public string C3
        {
            get { return (_Parameters[3]); }
        }

        public Logger Logger
        {
            get { return (_Logger); }
        }

        public Sequence Sequence
        {
            set { _Sequence = value; }
            get { return (_Sequence); }
        }

        public virtual Probe Probe
        {
            get { return (_Probe); }
        }

        public DateTime TimeStampMax { get; set; }

        public DateTime TimeStampMin { get; set; }

        private static string[] _ParseErrors =
            { "AD0", "AD1", "AD2", "AD3", "EI2C", "EEPROM", "WI2C", "WATCH" };

        public virtual bool IsDataPresent
        {
            get { return (_Parameters.Length == 17); }
        }

        public virtual bool IsTimeValid
        {
            get { return (TimeStamp < DateTime.Now && TimeStamp.Year > 2000); }
        }

        public virtual DateTime TimeStamp
        {
            get { return (ParseDateTime(_Parameters[4])); }
        }

        /// <summary>
        /// Columns 5 to 15 hold the readings; an empty or '---' cell gives NaN.
        /// </summary>
        public virtual double UAC
        {
            get { return (ParseFloat(_Parameters[5])); }
        }

        public virtual double IAC
        {
            get { return (ParseFloat(_Parameters[6])); }
        }

        public virtual double JAC
        {
            get { return (ParseFloat(_Parameters[7])); }
        }

        public virtual double RS
        {
            get { return (ParseFloat(_Parameters[8])); }
        }

        public virtual double IDC
        {
            get { return (ParseFloat(_Parameters[9])); }
        }

        public virtual double JDC
        {
            get { return (ParseFloat(_Parameters[10])); }
        }

        public virtual double EDC
        {
            get { return (ParseFloat(_Parameters[11])); }
        }

        public virtual double RR
        {
            get { return (ParseFloat(_Parameters[12])); }
        }

        public virtual double RC
        {
            get { return (ParseFloat(_Parameters[13])); }
        }

        public virtual double D
        {
            get { return (ParseFloat(_Parameters[14])); }
        }

        public virtual double Power
        {
            get { return (ParseFloat(_Parameters[15])); }
        }

        public virtual ICLStatus Status
        {
            get { return (new ICLStatus(_Parameters[16])); }
        }

        /// <summary>
        /// Maps one comma-separated upload record onto the 17 column slots. Each probe owns six
        /// consecutive fields, so probe 1 reads fields 6 to 11, while fields 12 to 18 are shared.
        /// Columns 0 to 3 and 14 stay null, so only the other properties can be read afterwards.
        /// </summary>
        public ParseResult ParseUpload(string s, int probe)
        {
            // A record containing EMPTY returns before the columns are replaced, leaving the
            // previous row's values in place.
            if (s.Contains("EMPTY"))
                return (ParseResult.DataError);

            string[] p = s.Split(',');
            this._Parameters = new string[17];

            // probe * 6
            int i = probe * 6;
            _Parameters[5] = p[0 + i];
            _Parameters[6] = p[1 + i];
            _Parameters[7] = "";
            _Parameters[8] = "";
            _Parameters[10] = "";
            _Parameters[12] = p[2 + i];
            _Parameters[13] = p[3 + i];
            _Parameters[9] = p[4 + i];
            _Parameters[11] = p[5 + i];

            // Joins fields 12 to 16 into one date, e.g. 05,03,21,14,30 becomes 05-03-21 14:30.
            // TimeStamp can parse it only if it fits one of ParseDateTime's layouts.
            _Parameters[4] = p[12] + "-" + p[13] + "-" + p[14] + " " + p[15] + ":" + p[16];
            _Parameters[15] = p[17];
            _Parameters[16] = p[18];

            return (ParseResult.Ok);
        }


        /// <summary>
        /// Returns HeaderOk, LoggerDetailsOk, SequenceOk, ProbeOk or ProbeError for the rows that
        /// complete a header section. Other rows stamped in the future give TimeStampError, and all
        /// remaining rows give Ok. Rows 7 and 8 throw when their date is empty or unparsable.
        /// </summary>
        public virtual ParseResult Parse(string s)
        {
            ParseResult result = ParseResult.Ok;
            bool TimeStampError = false;

            _MeasurementDataValid = true;

            // Tab-separated text is tried first; a row without tabs is split on the first
            // character of the culture's list separator instead.
            _Parameters = s.Split('\t');
            if (_Parameters.Count() == 1)
                _Parameters = s.Split(Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator[0]);

            // A short first row is rejected before the counter moves, so the next call is again
            // treated as row 1. Later rows still need at least five columns for TimeStamp to read.
            if (_Parameters.Count() < 17 && _Lines == 0)
                return (ParseResult.FormatError);

            _Lines++;

            if (_Lines != 1)
            {
                // An empty timestamp cell in rows 2 to 19 marks the row invalid and keeps it out
                // of the time range; past row 19, IsTimeValid already rejects it by year.
                if (TimeStamp == DateTime.MinValue && _Lines <= 19)
                    _MeasurementDataValid = false;

                if (TimeStamp > DateTime.Now)
                    TimeStampError = true;

                // Widens the range only for valid past timestamps, e.g. rows stamped 10:00 then
                // 09:00 leave Min at 09:00 and Max at 10:00.
                if (_MeasurementDataValid && IsTimeValid && TimeStamp != DateTime.MinValue && TimeStamp != DateTime.MaxValue)
                {
                    if (TimeStamp < this.TimeStampMin)
                        this.TimeStampMin = TimeStamp;
                    if (TimeStamp > this.TimeStampMax)
                        this.TimeStampMax = TimeStamp;
                }
            }

            // Start parsing first line.
            if (_Lines == 1)
            {
                _Logger.SerialNumber = "";
                _Logger.FirmwareVersion = "";
                _Logger.Type = "";
                _Logger.Ok = false;

                _Sequence.LoggerStarted = DateTime.MinValue;
                _Sequence.LoggerStopped = DateTime.MinValue;
                _Sequence.Readings = 0;
                _Sequence.Ok = false;

                _Probe.SerialNumber = "";
                _Probe.Area = double.NaN;
                _Probe.D = double.NaN;
                _Probe.RR = double.NaN;
                _Probe.RC = double.NaN;
                _Probe.Tag = "";
                _Probe.Description = "";
                _Probe.Ok = false;
                result = ParseResult.HeaderOk;
            }
            else if (_Lines == 2)
            {
                _Logger.Type = ParseString(C2);
            }
            else if (_Lines == 3)
            {
                _Logger.SerialNumber = ParseString(C2);
                _Logger.SerialNumber = _Logger.SerialNumber.ToUpper();
            }
            else if (_Lines == 4)
            {
                _Logger.FirmwareVersion = ParseString(C2);
                return (ParseResult.LoggerDetailsOk);
            }
            else if (_Lines == 5 || _Lines == 6)
            {
                // This should never occur.
                // Meldevex++ writes 'BEGIN' and 'BLOCK' each time a new block of readings is logged.
            }
            else if (_Lines == 7)
            {
                DateTime d = ParseDateTime(C2);
                if (d == DateTime.MaxValue || d == DateTime.MinValue)
                    throw(new Exception());
                _Sequence.LoggerStarted = d;
            }
            else if (_Lines == 8)
            {
                DateTime d = ParseDateTime(C2);
                if (d == DateTime.MaxValue || d == DateTime.MinValue)
                    throw (new Exception());
                _Sequence.LoggerStopped = d;
            }
            else if (_Lines == 9)
            {
                _Sequence.Readings = ParseUint(C2);
                return (ParseResult.SequenceOk);
            }
            else if (_Lines == 10)
            {
                // Header
            }
            else if (_Lines == 11)
            {
                // ParseUint returns uint.MaxValue on failure; in an unchecked context the byte
                // cast keeps the low eight bits, giving 255.
                _Probe.Number = (byte) ParseUint(C1);
            }
            else if (_Lines == 12)
            {
                _Probe.SerialNumber = ParseString(C2);
                _Probe.SerialNumber = _Probe.SerialNumber.ToUpper();
            }
            else if (_Lines == 13)
            {
                _Probe.ProbeType = ParseString(C2);
            }
            else if (_Lines == 14)
            {
                _Probe.Area = ParseFloat(C2);
            }
            else if (_Lines == 15)
            {
                _Probe.D = ParseFloat(C2);
            }
            else if (_Lines == 16)
            {
                _Probe.RR = ParseFloat(C2);
            }
            else if (_Lines == 17)
            {
                _Probe.RC = ParseFloat(C2);
            }
            else if (_Lines == 18)
            {
                _Probe.Tag = ParseString(C2);
            }
            else if (_Lines == 19)
            {
                _Probe.Description = ParseString(C2);


                // The probe counts as complete only when all four numeric fields parsed and a
                // serial number was found.
                if (double.IsNaN(_Probe.Area) || double.IsNaN(_Probe.D) ||
                    double.IsNaN(_Probe.RR) || double.IsNaN(_Probe.RC) || _Probe.SerialNumber == "")
                    return (ParseResult.ProbeError);
                return (ParseResult.ProbeOk);
            }

            if (TimeStampError)
                return (ParseResult.TimeStampError);
            return (result);
        }
    }

    public class Logger
    {
        public string SerialNumber;
        public string Type;
        public string FirmwareVersion;
        public bool Ok;
    }
}
