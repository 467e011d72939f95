using Autodesk.Revit.DB;
using System;

namespace NordeRix.Geometry
{
    public static partial class PointUtils
    {
        /// <summary>Distance under which two coordinates count as equal.</summary>
        public const double Tolerance = 1e-5;

        public static XYZ GetXYZWithZ(this XYZ point, double z) => new XYZ(point.X, point.Y, z);

        /// <summary>Equal when X, Y and Z each differ by no more than the tolerance.</summary>
        public static bool IsTwoPointsEqualByDoubleComparison(this XYZ point1, XYZ point2, double tolerance = Tolerance) =>
            Math.Abs(point1.X - point2.X) <= tolerance && Math.Abs(point1.Y - point2.Y) <= tolerance && Math.Abs(point1.Z - point2.Z) <= tolerance;

        public static double GetDistance(XYZ point1, XYZ point2) => point1.DistanceTo(point2);
    }
}
