using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static partial class ProjectionUtils
    {
        /// <summary>The foot of the perpendicular from the point onto the plane.</summary>
        public static XYZ PointProjectionOnPlane(Plane plane, XYZ point) =>
            point - plane.Normal * (point - plane.Origin).DotProduct(plane.Normal);

        /// <summary>
        /// The foot of the perpendicular from the point onto the line, or null when that foot lies
        /// beyond the ends of a bound line.
        /// </summary>
        public static XYZ GetPointProjectedPerpendicular(this Line line, XYZ point)
        {
            double parameter = (point - line.Origin).DotProduct(line.Direction);
            if (line.IsBound && !line.IsInside(parameter))
            {
                return null;
            }
            return line.Origin + line.Direction * parameter;
        }

        /// <summary>The point of the curve nearest to the given point (an end when the foot falls outside).</summary>
        public static XYZ GetPointProjected(this Curve curve, XYZ point) => curve.Project(point)?.XYZPoint;
    }
}
