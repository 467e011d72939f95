using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Geometry.Extensions
{
    public static partial class CurveExtensions
    {
        public static List<XYZ> GetEndPoints(this Curve curve) => new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) };

        public static bool IsPerpendicularTo(this Curve curve, Curve other) =>
            Math.Abs(curve.GetVectorOfCurve().DotProduct(other.GetVectorOfCurve())) < PointUtils.Tolerance;

        /// <summary>The point where the two curves meet, or null.</summary>
        public static XYZ GetIntersectionPoint(this Curve curve, Curve other) => curve.GetCurvesIntersectionPoint(other);

        /// <summary>0 or 1 for the end at the point, -1 when neither end is there.</summary>
        public static int IndexOfEndPoint(this Curve curve, XYZ point, double tolerance = PointUtils.Tolerance) =>
            curve.GetEndPoint(0).IsAlmostEqualTo(point, tolerance) ? 0 : curve.GetEndPoint(1).IsAlmostEqualTo(point, tolerance) ? 1 : -1;

        /// <summary>Both ends of the curve lie on the other curve.</summary>
        public static bool IsOnCurve(this Curve curve, Curve other, double tolerance) =>
            curve.GetEndPoints().All(p => other.Distance(p) <= tolerance);

        public static bool IsOnCurves(this Curve curve, List<Curve> others, double tolerance) => others.Any(o => curve.IsOnCurve(o, tolerance));

        public static XYZ FindFurthestPoint(this XYZ point, List<XYZ> points) => points.OrderByDescending(point.DistanceTo).First();

        public static XYZ GetNearestPoint(this XYZ point, List<XYZ> points) => points.OrderBy(point.DistanceTo).First();

        public static XYZ GetMiddlePoint(this XYZ point, XYZ other) => (point + other) / 2;
    }
}
