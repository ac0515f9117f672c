using System;
using System.Linq;
using System.Threading;
using System.Globalization;

namespace MeldeVex.Core.IO
{
    /// <summary>
    /// Common parser for TMR20s, ACD, and MeldeVexProbe data
    /// </summary>
    public class CommonParser
    {
        /// <summary>
        /// incrementer for number of lines parsed.
        /// </summary>
        protected int _Lines;

        /// <summary>
        /// Parameters array, split by comma.
        /// </summary>
        protected string[] _Parameters;

        /// <summary>
        /// Validity of measurement data.
        /// </summary>
        protected bool _MeasurementDataValid;

        /// <summary>
        /// Combined filtering of samples
        /// </summary>
        public bool Multiple;

        /// <summary>
        /// Validity of measurement data.
        /// </summary>
        public bool IsMeasurementDataValid
        {
            get { return this._MeasurementDataValid; }
        }

        /// <summary>
        /// Number of lines of data parsed.
        /// </summary>
        public int LineNo
        {
            get { return this._Lines; }
        }

        /// <summary>
        /// Number formatting provider
        /// </summary>
        protected static NumberFormatInfo provider = new NumberFormatInfo();

        /// <summary>
        /// Captured once, from the culture of whichever thread first touches the class, and not
        /// updated if that thread's culture changes later.
        /// </summary>
        protected static string decimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        /// <summary>
        /// Parse double value.
        /// </summary>
        /// <param name="s">Value to parse</param>
        /// <returns>Value, or double.NaN if not parseable</returns>
        public static double ParseFloat(string s)
        {
            // An empty field, or one containing "---", yields NaN instead of throwing, so callers
            // test with double.IsNaN rather than catching.
            if (s.Length == 0)
                return (double.NaN);

            try
            {
                if( s.Contains("---") )
                    return( double.NaN );

                // A value containing the current culture's decimal separator is parsed with
                // culture rules; anything else falls back to the shared provider, which ParseACD
                // sets to "." with "," groups of three.
                if( s.Contains(decimalSeparator) )
                    return (System.Convert.ToDouble(s));
                else
                    return (System.Convert.ToDouble(s,provider));
            }
            catch
            {
                return (double.NaN);
            }
        }

        /// <summary>
        /// Parse integer value
        /// </summary>
        /// <param name="s">Value to parse</param>
        /// <returns>Value, or int.MaxValue if not parseable</returns>
        protected int ParseInt(string s)
        {
            // int.MaxValue doubles as the "unparseable" marker, so a field that really holds
            // int.MaxValue cannot be told apart from bad input.
            if (s.Length == 0)
                return (int.MaxValue);

            try
            {
               return (Int32.Parse(s));
            }
            catch
            {
                return (int.MaxValue);
            }
        }

        /// <summary>
        /// Parse unsigned integer value
        /// </summary>
        /// <param name="s">Value to parse</param>
        /// <returns>Value, or uint.MaxValue if not parseable</returns>
        protected uint ParseUint(string s)
        {
            // uint.MaxValue is the failure marker; callers that cast the result, as ParseACD does
            // to byte for the probe number, turn a failure into 255.
            if (s.Length == 0)
                return (uint.MaxValue);

            try
            {
                return (uint.Parse(s));
            }
            catch
            {
                return (uint.MaxValue);
            }
        }

        /// <summary>
        /// Parse hexadecimal number
        /// </summary>
        /// <param name="s">Value to parse</param>
        /// <returns>Value, or uint.MaxValue if not parseable</returns>
        protected uint ParseHex(string s)
        {
            if (s.Length == 0)
                return (uint.MaxValue);

            try
            {
                // Everything up to and including the first 'x' is dropped, so "0x1F" and "1F" both
                // parse to 31.
                if (s.Contains('x'))
                    return (UInt32.Parse(s.Substring(s.IndexOf('x') + 1), NumberStyles.HexNumber));
                else
                    return (UInt32.Parse(s, NumberStyles.HexNumber));
            }
            catch
            {
                return (uint.MaxValue);
            }
        }

        /// <summary>
        /// Parse date and time.
        /// </summary>
        /// <param name="s">Value to parse</param>
        /// <returns>Value, or DateTime.MinValue if empty or DateTime.MaxValue if not known or not valid</returns>
        protected DateTime ParseDateTime(string s)
        {
            //if empty string return DateTime.MinValue.
            if (s.Length == 0)
                return (DateTime.MinValue);
            // A time written with "--:--" is treated as unknown and reported the same way as an
            // invalid one.
            if (s.Contains("--:--"))
                return (DateTime.MaxValue);

            try
            {
                DateTime test;
                // Only these three layouts are accepted.
                string[] formats = { "dd-MM-yyyy HH:mm", "dd-MM-yy HH:mm", "yy/MM/dd HH:mm" };
                if (DateTime.TryParseExact(s, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out test))
                    return (test);
                else
                    return (DateTime.MaxValue);
            }
            catch
            {
                return (DateTime.MaxValue);
            }
        }

        /// <summary>
        /// Parse string, removing surrounding '"'
        /// </summary>
        /// <param name="value">value to parse</param>
        /// <returns></returns>
        protected string ParseString(string value)
        {
            // Returns the text between the first pair of quotes: "\"ABC\"" gives "ABC"; a value
            // without a quote gives "".
            string[] fs = value.Split('"');
            if (fs.Length >= 2)
                return (fs[1]);
            else
                return ("");
        }
    }

    /// <summary>
    /// Outcome of one Parse call; the header stages report their own Ok values so callers can
    /// follow header progress line by line.
    /// </summary>
    public enum ParseResult
    {
        Ok,
        TimeStampError,
        DataError,
        HeaderOk,
        LoggerDetailsOk,
        SequenceOk,
        ProbeError,
        ProbeOk,
        FormatError,
    }

    /// <summary>
    /// Sections of an ACD file header, in the order they appear.
    /// </summary>
    public enum ParseState
    {
        Header,
        LoggerDetails,
        Sequence,
        ProbeDetails,
    }
}
