using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Geometry
{
    public static partial class CurveUtils
    {
        /// <summary>The curves share an end point.</summary>
        public static bool AreConnected(this Curve curve, Curve other) =>
            curve.GetEndPoints().Any(p => other.GetEndPoints().Any(q => p.AreEqual(q)));

        /// <summary>
        /// The points of the curves: their starts (onlyStart) or both ends, with their middles
        /// (withMiddle), without repeats (distinct); tessellated gives every tessellation point.
        /// </summary>
        public static List<XYZ> GetPointsOfCurves(this List<Curve> curves, bool onlyStart, bool distinct, bool withMiddle, bool tessellated)
        {
            var points = curves.SelectMany(c => tessellated ? c.Tessellate().ToList()
                : (onlyStart ? new List<XYZ> { c.GetEndPoint(0) } : c.GetEndPoints()).Concat(withMiddle ? new[] { c.Evaluate(0.5, true) } : new XYZ[0])).ToList();
            return distinct ? points.GetDistinctPoints() : points;
        }

        public static Line NewLineBound(this XYZ point, XYZ other) => Line.CreateBound(point, other);

        public static Line NewLineUnbound(this XYZ point, XYZ direction) => Line.CreateUnbound(point, direction);

        /// <summary>The point lies on the curve away from both its ends.</summary>
        public static bool IsPointOnMiddleOfCurveNotOnEnds(Curve curve, XYZ point) =>
            curve.Distance(point) < PointUtils.Tolerance && !curve.GetEndPoint(0).IsAlmostEqualTo(point, PointUtils.Tolerance)
            && !curve.GetEndPoint(1).IsAlmostEqualTo(point, PointUtils.Tolerance);

        /// <summary>Both ends of the curve lie on the other curve.</summary>
        public static bool IsOnCurve(Curve curve, Curve other, double tolerance) => curve.IsOnCurve(other, tolerance);

        /// <summary>The other curves that touch an end of the curve.</summary>
        public static List<Curve> GetConnectedCurvesOnEndsOfCurve(List<Curve> curves, Curve curve, double tolerance) =>
            curves.Where(c => !ReferenceEquals(c, curve) && c.GetEndPoints().Any(p => curve.GetEndPoints().Any(q => q.IsAlmostEqualTo(p, tolerance)))).ToList();

        /// <summary>The end of the curve that no other curve touches, or null.</summary>
        public static XYZ GetNotConnectedEndPointOfCurve(List<Curve> curves, Curve curve) =>
            curve.GetEndPoints().FirstOrDefault(p => !curves.Any(c => !ReferenceEquals(c, curve) && c.GetEndPoints().Any(q => q.AreEqual(p))));

        /// <summary>The curves with a line between their two free ends when exactly two are free.</summary>
        public static List<Curve> TryToCloseLoopByOneMissing(List<Curve> curves)
        {
            var open = new List<XYZ>();
            curves.CheckIfLoopIsClosed(open);
            if (open.Count == 2 && !open[0].AreEqual(open[1]))
            {
                curves.Add(Line.CreateBound(open[0], open[1]));
            }
            return curves;
        }
    }
}
