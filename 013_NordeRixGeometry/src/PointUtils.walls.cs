using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static partial class PointUtils
    {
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
    }
}
