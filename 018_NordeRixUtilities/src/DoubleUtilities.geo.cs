using System;

namespace NordeRix.Utilities
{
    public static partial class DoubleUtilities
    {
        /// <summary>
        /// A coordinate cut to six decimals for the split polygons, after rounding to nine so that
        /// float noise (2.9999999999) does not truncate one step down.
        /// </summary>
        public static double RoundTruncateSplitWall(double value) => Math.Truncate(Math.Round(value, 9) * 1e6) / 1e6;
    }
}
