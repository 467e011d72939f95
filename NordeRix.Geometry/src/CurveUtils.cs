using Autodesk.Revit.DB;
using NordeRix.Geometry.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Geometry
{
    public static class CurveUtils
    {
        /// <summary>Start (0) or end (1) point of a bound curve.</summary>
        public static XYZ GetEndPoint(Curve curve, int index) => curve.GetEndPoint(index);

        /// <summary>The point halfway along the curve.</summary>
        public static XYZ GetMiddlePointOfCurve(Curve curve) => curve.Evaluate(0.5, true);

        /// <summary>
        /// Four lines, each one starting where the one before ends and square to it, the last
        /// closing on the first.
        /// </summary>
        public static bool IsRectangular(this CurveArray curves)
        {
            if (curves == null || curves.Size != 4)
            {
                return false;
            }
            for (int i = 0; i < 4; i++)
            {
                Curve curve = curves.get_Item(i), next = curves.get_Item((i + 1) % 4);
                if (!(curve is Line) || !(next is Line) || !curve.GetEndPoint(1).IsAlmostEqualTo(next.GetEndPoint(0), PointUtils.Tolerance)
                    || !LineUtils.IsLinesPerpendicular(curve, next))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The length along the arc between the projections of the two points.
        /// </summary>
        public static double GetDistanceOnArc(this Arc arc, XYZ point1, XYZ point2) =>
            System.Math.Abs(arc.Project(point2).Parameter - arc.Project(point1).Parameter) * arc.Radius;

        /// <summary>
        /// The two pieces of the curve on either side of the point (projected onto it first when
        /// projectPoint is set); null when the point is not on the curve or within the tolerance
        /// of one of its ends.
        /// </summary>
        public static List<Curve> SplitCurve(this Curve curve, XYZ point, double tolerance, bool projectPoint)
        {
            IntersectionResult projection = curve.Project(point);
            if (!projectPoint && projection.Distance > tolerance)
            {
                return null;
            }
            double parameter = projection.Parameter;
            if (projection.XYZPoint.DistanceTo(curve.GetEndPoint(0)) < tolerance || projection.XYZPoint.DistanceTo(curve.GetEndPoint(1)) < tolerance)
            {
                return null;
            }
            Curve first = curve.Clone();
            Curve second = curve.Clone();
            first.MakeBound(curve.GetEndParameter(0), parameter);
            second.MakeBound(parameter, curve.GetEndParameter(1));
            return new List<Curve> { first, second };
        }

        /// <summary>The curve split at the point, the tail first when swapped.</summary>
        public static List<Curve> SplitCurve(this Curve curve, XYZ point, double tolerance, bool projectPoint, bool swap)
        {
            List<Curve> pieces = curve.SplitCurve(point, tolerance, projectPoint);
            if (swap)
            {
                pieces?.Reverse();
            }
            return pieces;
        }

        /// <summary>
        /// The curve made longer at its start and end by the given lengths; negative lengths
        /// shorten it.
        /// </summary>
        public static Curve LengthenCurve(this Curve curve, double start, double end)
        {
            double scale = (curve.GetEndParameter(1) - curve.GetEndParameter(0)) / curve.Length;
            Curve lengthened = curve.Clone();
            lengthened.MakeBound(curve.GetEndParameter(0) - start * scale, curve.GetEndParameter(1) + end * scale);
            return lengthened;
        }

        /// <summary>
        /// The start points of the curves, and their end points too when bothEnds is set.
        /// </summary>
        public static List<XYZ> GetEndPoints(this List<Curve> curves, bool bothEnds = true) =>
            curves.SelectMany(c => bothEnds ? new[] { c.GetEndPoint(0), c.GetEndPoint(1) } : new[] { c.GetEndPoint(0) }).ToList();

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
