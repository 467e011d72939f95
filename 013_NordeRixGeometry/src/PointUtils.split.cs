using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static partial class PointUtils
    {
        public static bool IsTwoPointsEqual(XYZ point1, XYZ point2) => point1.IsTwoPointsEqualByDoubleComparison(point2);

        /// <summary>The point of each list that lie nearest each other, the first list's first.</summary>
        public static List<XYZ> GetNearestTwoPoints(List<XYZ> points1, List<XYZ> points2) =>
            points1.SelectMany(p1 => points2.Select(p2 => new List<XYZ> { p1, p2 })).OrderBy(pair => pair[0].DistanceTo(pair[1])).First();
    }
}
