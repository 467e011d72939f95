using Autodesk.Revit.DB;
using NordeRix.Geometry.Comparers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRix.Geometry.Extensions
{
    public static class PointExtensions
    {
        public static Plane NewPlane(this XYZ origin, XYZ normal) => Plane.CreateByNormalAndOrigin(normal, origin);

        /// <summary>A line from the point to the other one; unbound, through the point along the other as a direction.</summary>
        public static Line NewLine(this XYZ point, XYZ other, bool isBound = true) =>
            isBound ? Line.CreateBound(point, other) : Line.CreateUnbound(point, other);

        /// <summary>The point projected onto the plane.</summary>
        public static XYZ GetOnPlane(this XYZ point, Plane plane) => ProjectionUtils.PointProjectionOnPlane(plane, point);

        public static bool AreEqual(this XYZ point, XYZ other) => point.IsAlmostEqualTo(other, PointUtils.Tolerance);

        /// <summary>Equal as they are or one reversed, e.g. two directions along one line.</summary>
        public static bool AreEqualInAnyDirection(this XYZ vector, XYZ other, double tolerance) =>
            vector.IsAlmostEqualTo(other, tolerance) || vector.IsAlmostEqualTo(other.Negate(), tolerance);

        /// <summary>Null-safe equality: false when either point is missing.</summary>
        public static bool EqualsXYZ(this XYZ point, XYZ other) => point != null && other != null && point.AreEqual(other);

        public static bool ArePointsEqual(this XYZ point, XYZ other, double tolerance = PointUtils.Tolerance) => point.DistanceTo(other) < tolerance;

        /// <summary>
        /// The foot of the perpendicular from the point to the curve, or null when it falls
        /// beyond the curve's ends (unless the curve is taken as extended).
        /// </summary>
        public static XYZ GetOnCurvePerpendicular(this XYZ point, Curve curve, bool extendCurve)
        {
            if (curve is Line line)
            {
                double along = (point - line.GetEndPoint(0)).DotProduct(line.Direction);
                bool inside = along > -PointUtils.Tolerance && along < line.Length + PointUtils.Tolerance;
                return inside || extendCurve ? line.GetEndPoint(0) + line.Direction * along : null;
            }
            IntersectionResult projection = curve.Project(point);
            XYZ foot = projection?.XYZPoint;
            bool atEnd = foot != null && (foot.ArePointsEqual(curve.GetEndPoint(0)) || foot.ArePointsEqual(curve.GetEndPoint(1)));
            return foot != null && (!atEnd || curve.ComputeDerivatives(projection.Parameter, false).BasisX.DotProduct(point - foot) < PointUtils.Tolerance) ? foot : null;
        }

        /// <summary>The unit vector from the point to the other one.</summary>
        public static XYZ GetVector(this XYZ from, XYZ to) => VectorUtils.GetVector(from, to);

        /// <summary>The distance of the point from the plane, never negative.</summary>
        public static double DistanceTo(this XYZ point, Plane plane) => plane.DistanceTo(point);

        /// <summary>
        /// The distance from the plane; unless absolute, signed by frontSign on the normal's side
        /// and by backSign behind the plane.
        /// </summary>
        public static double DistanceTo(this XYZ point, Plane plane, bool absolute, int frontSign, int backSign) =>
            absolute ? point.DistanceTo(plane) : plane.DistanceToPlaneWithRegardOfPlaneNormal(point, backSign, frontSign);

        /// <summary>True when the point lies on the plane or on the side its normal points to.</summary>
        public static bool IsPointOnPlaneOrInFront(this XYZ point, Plane plane, double tolerance) =>
            plane.DistanceToPlaneWithRegardOfPlaneNormal(point) > -tolerance;

        /// <summary>The angle turning the vector to the other one about the normal, from 0 up to 2π.</summary>
        public static double GetAngleOnPlane(this XYZ vector, XYZ other, XYZ normal)
        {
            double angle = Math.Atan2(vector.CrossProduct(other).DotProduct(normal.Normalize()), vector.DotProduct(other));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        /// <summary>The points ordered by how far along the direction they lie.</summary>
        public static List<XYZ> OrderPoints(this IEnumerable<XYZ> points, XYZ direction) =>
            points.OrderBy(p => p, new XYZ_ByDirectionComparer(direction)).ToList();

        public static List<XYZ> SortPointsInDirection(this List<XYZ> points, XYZ direction) => points.OrderPoints(direction);

        /// <summary>The points ordered by their angle about the centre, starting from the start direction.</summary>
        public static List<XYZ> OrderPointsByArcCentroid(this List<XYZ> points, XYZ centre, XYZ normal, XYZ startDirection) =>
            points.OrderBy(p => p, new XYZ_ByCentroidComparer(centre, normal, startDirection)).ToList();
    }

    public static class VectorExtentions
    {
        public static XYZ GetVector(XYZ from, XYZ to) => VectorUtils.GetVector(from, to);
    }
}
