using System;

namespace NordeRix.Utilities
{
    /// <summary>Comparisons of lengths and angles within a fixed tolerance.</summary>
    public static class DoubleUtilities
    {
        /// <summary>Two values closer than this are equal: coarser than the six decimals RoundTruncateSplitWall keeps.</summary>
        public const double Tolerance = 1e-5;

        /// <summary>
        /// The value rounded to six decimals, so points of split walls that should coincide become
        /// equal.
        /// </summary>
        public static double RoundTruncateSplitWall(double value) => Math.Round(value, 6);

        public static bool IsDoublesEqual(this double value1, double value2) => Math.Abs(value1 - value2) < Tolerance;

        public static bool IsMoreOrEqual(this double value1, double value2) => value1 > value2 || value1.IsDoublesEqual(value2);

        public static bool IsLessOrEqual(this double value1, double value2) => value1 < value2 || value1.IsDoublesEqual(value2);
    }
}
