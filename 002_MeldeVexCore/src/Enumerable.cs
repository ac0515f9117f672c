using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVex.Core
{
    public static class Enumerable
    {
        public static double SDev(this IEnumerable<double> source)
        {

            // Average throws on an empty source; the source is enumerated three times.
            double avg = source.Average();

            double sos = 0;	// sum of squares

            foreach (var value in source)
            {
                sos = sos + (value * value);
            }

            double avgOfSos = sos / source.Count();

            // Population deviation, e.g. {2,4}: avg 3, mean square 10, sqrt(10-9)=1.
            // Rounding can leave equal values a tiny negative variance, which counts as zero.
            return System.Math.Sqrt(System.Math.Max(0, avgOfSos - System.Math.Pow(avg, 2)));
        }
    }
}
