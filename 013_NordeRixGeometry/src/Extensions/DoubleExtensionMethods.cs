using NordeRix.Utilities;

namespace NordeRix.Geometry.Extensions
{
    /// <summary>Length comparisons within DoubleUtilities.Tolerance.</summary>
    public static partial class DoubleExtensionMethods
    {
        public static bool IsDoubleEqual(this double value1, double value2) => value1.IsDoublesEqual(value2);

        public static bool IsMoreAndNotEqual(this double value1, double value2) => value1 > value2 && !value1.IsDoublesEqual(value2);

        public static bool IsLessAndNotEqual(this double value1, double value2) => value1 < value2 && !value1.IsDoublesEqual(value2);
    }
}
