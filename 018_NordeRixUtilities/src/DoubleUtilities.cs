using System;

namespace NordeRix.Utilities
{
    /// <summary>Comparisons of lengths and angles within a fixed tolerance.</summary>
    public static partial class DoubleUtilities
    {
        /// <summary>Two values closer than this are equal: coarser than the six decimals RoundTruncateSplitWall keeps.</summary>
        public const double Tolerance = 1e-5;

        /// <summary>
        /// A coordinate cut to six decimals for the split polygons, after rounding to nine so that
        /// float noise (2.9999999999) does not truncate one step down.
        /// </summary>
        public static double RoundTruncateSplitWall(double value) => Math.Truncate(Math.Round(value, 9) * 1e6) / 1e6;

        public static bool IsDoublesEqual(this double value1, double value2) => Math.Abs(value1 - value2) < Tolerance;

        public static bool IsMoreOrEqual(this double value1, double value2) => value1 > value2 || value1.IsDoublesEqual(value2);

        public static bool IsLessOrEqual(this double value1, double value2) => value1 < value2 || value1.IsDoublesEqual(value2);
    }
}
