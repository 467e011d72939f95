using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Geometry
{
    public static class PointUtils
    {
        /// <summary>Distance under which two coordinates count as equal.</summary>
        public const double Tolerance = 1e-5;

        public static XYZ GetXYZWithZ(this XYZ point, double z) => new XYZ(point.X, point.Y, z);

        /// <summary>Equal when X, Y and Z each differ by no more than the tolerance.</summary>
        public static bool IsTwoPointsEqualByDoubleComparison(this XYZ point1, XYZ point2, double tolerance = Tolerance) =>
            Math.Abs(point1.X - point2.X) <= tolerance && Math.Abs(point1.Y - point2.Y) <= tolerance && Math.Abs(point1.Z - point2.Z) <= tolerance;

        public static double GetDistance(XYZ point1, XYZ point2) => point1.DistanceTo(point2);

        /// <summary>
        /// The points without repeats, a point equal to an earlier one within the tolerance
        /// dropped.
        /// </summary>
        public static List<XYZ> GetDistinctPoints(this IEnumerable<XYZ> points)
        {
            var distinct = new List<XYZ>();
            foreach (XYZ point in points)
            {
                if (!distinct.Any(p => p.IsTwoPointsEqualByDoubleComparison(point)))
                {
                    distinct.Add(point);
                }
            }
            return distinct;
        }

        public static IEnumerable<XYZ> MovePoints(this IEnumerable<XYZ> points, XYZ translation) => points.Select(p => p + translation);

        public static bool IsTwoPointsEqual(XYZ point1, XYZ point2) => point1.IsTwoPointsEqualByDoubleComparison(point2);

        /// <summary>The point of each list that lie nearest each other, the first list's first.</summary>
        public static List<XYZ> GetNearestTwoPoints(List<XYZ> points1, List<XYZ> points2) =>
            points1.SelectMany(p1 => points2.Select(p2 => new List<XYZ> { p1, p2 })).OrderBy(pair => pair[0].DistanceTo(pair[1])).First();
    }
}
