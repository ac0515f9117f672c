using System;

namespace MeldeVex.Core.Data
{
    /// <summary>
    /// Name, label, unit and format of a value. Values are shown in the unit and stored in SI;
    /// the exponent is the power of ten from the shown unit to SI (mV: -3).
    /// </summary>
    public class ValueDefinition
    {
        private int _Exponent;
        /// <summary>
        /// Format code, e.g. "F8.3" (three decimals) or "I" (integer).
        /// </summary>
        private string _Format;

        public ValueDefinition()
            : this("", "", "", "F8.3")
        {
        }

        public ValueDefinition(string name, string label, string unit, string format)
            : this(name, label, unit, format, 0)
        {
        }

        public ValueDefinition(string name, string label, string unit, string format, int exponent)
            : this(name, label, unit, format, exponent, "", "")
        {
        }

        public ValueDefinition(string name, string label, string unit, string format, int exponent, string description, string reserved)
        {
            Unit = unit;
            _Format = format;
            _Exponent = exponent;
        }

        public string Unit { get; set; }

        public double ToSI(double value)
        {
            return value * Math.Pow(10, _Exponent);
        }

        public double FromSI(double value)
        {
            return value * Math.Pow(10, -_Exponent);
        }

        /// <summary>
        /// The number alone, in the current culture and the definition's format.
        /// </summary>
        public string ToString(double value)
        {
            return string.Format(Forms.GraphChartArea.ConvertFormat(_Format), value);
        }
    }
}
