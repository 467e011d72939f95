using System;

namespace NordeRix.Utilities.Extensions
{
    /// <summary>Comparisons of doubles within the tolerance of DoubleUtilities.</summary>
    public static class DoubleExtensionMethods
    {
        public static bool IsDoubleEqual(this double value1, double value2) => value1.IsDoublesEqual(value2);

        public static bool IsMoreAndNotEqual(this double value1, double value2) => value1 > value2 && !value1.IsDoublesEqual(value2);

        /// <summary>Angles in radians, equal within a thousandth of a radian.</summary>
        public static bool IsAngle0(this double angle) => Math.Abs(angle) < AngleTolerance || Math.Abs(angle - 2 * Math.PI) < AngleTolerance;

        public static bool IsAngle90(this double angle) => Math.Abs(angle - Math.PI / 2) < AngleTolerance;

        public static bool IsAngle180(this double angle) => Math.Abs(angle - Math.PI) < AngleTolerance;

        public static bool IsAngle0or180(this double angle) => angle.IsAngle0() || angle.IsAngle180();

        private const double AngleTolerance = 1e-3;

        public static bool IsLessAndNotEqual(this double value1, double value2) => value1 < value2 && !value1.IsDoublesEqual(value2);
    }
}
