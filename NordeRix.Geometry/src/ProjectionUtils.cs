using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static class ProjectionUtils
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

        /// <summary>
        /// The line's ends carried along the rays from the arc's centre onto its circle, joined by
        /// an arc of it; bound to the arc's span when asked, null when nothing is left.
        /// </summary>
        public static Curve ProjectLineToArcByArcCenter(Curve line, Arc arc, bool boundToArc)
        {
            XYZ OnCircle(XYZ point)
            {
                XYZ flat = new XYZ(point.X, point.Y, arc.Center.Z) - arc.Center;
                return flat.IsZeroLength() ? null : arc.Center + flat.Normalize() * arc.Radius;
            }
            XYZ start = OnCircle(line.GetEndPoint(0)), end = OnCircle(line.GetEndPoint(1)), middle = OnCircle(line.Evaluate(0.5, true));
            if (start == null || end == null || middle == null || start.IsAlmostEqualTo(end))
            {
                return null;
            }
            if (boundToArc)
            {
                start = arc.Project(start).XYZPoint;
                end = arc.Project(end).XYZPoint;
                middle = arc.Project(middle).XYZPoint;
                if (start.IsAlmostEqualTo(end))
                {
                    return null;
                }
            }
            return Arc.Create(start, end, middle);
        }
    }
}
