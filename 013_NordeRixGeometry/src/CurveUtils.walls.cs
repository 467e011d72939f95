using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static partial class CurveUtils
    {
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
    }
}
