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
            // Adds half a step before rounding, so RoundUp(1.21, 1) gives Round(1.26, 1) = 1.3.
            double m = Math.Pow(10, -digits);

            return Math.Round(value + m / 2, digits);
        }

        /// <summary>
        /// Round down a floating point value
        /// </summary>
        /// <param name="value">Value to round</param>
        /// <param name="digits">Number of decimal digits</param>
        /// <returns>Rounded value</returns>
        public static double RoundDown(this double value, int digits)
        {
            // Subtracts half a step before rounding, so RoundDown(1.29, 1) gives Round(1.24, 1) =
            // 1.2.
            double m = Math.Pow(10, -digits);

            return Math.Round(value - m / 2, digits);
        }
    }
}
