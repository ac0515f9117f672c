using System;

namespace MeldeVex.Core
{
    /// <summary>
    /// Random mathetical extensions to .NET library
    /// </summary>
    public static class MathExtension
    {
        /// <summary>
        /// Round up a floating point value.
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <param name="digits">Number of decimal digits</param>
        /// <returns>Rounded value</returns>
        public static double RoundUp(this double value, int digits)
        {
            // Rounds to the digits and adds a step when that went down, so RoundUp(1.21, 1) gives
            // 1.3 and RoundUp(3, 0) stays 3.
            double m = Math.Pow(10, -digits);
            double r = Math.Round(value, digits);

            return r < value ? Math.Round(r + m, digits) : r;
        }

        /// <summary>
        /// Round down a floating point value
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <param name="digits">Number of decimal digits</param>
        /// <returns>Rounded value</returns>
        public static double RoundDown(this double value, int digits)
        {
            // Rounds to the digits and takes a step off when that went up, so RoundDown(1.29, 1)
            // gives 1.2 and RoundDown(3, 0) stays 3.
            double m = Math.Pow(10, -digits);
            double r = Math.Round(value, digits);

            return r > value ? Math.Round(r - m, digits) : r;
        }
    }
}
