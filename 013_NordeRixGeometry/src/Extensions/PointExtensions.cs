using Autodesk.Revit.DB;

namespace NordeRix.Geometry.Extensions
{
    public static partial class PointExtensions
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
    }
}
