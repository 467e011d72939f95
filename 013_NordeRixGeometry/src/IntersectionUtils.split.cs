using Autodesk.Revit.DB;

namespace NordeRix.Geometry
{
    public static partial class IntersectionUtils
    {
        /// <summary>The point where the curve meets the plane, or null; extendCurve takes a line as unbound.</summary>
        public static XYZ CurvePlaneIntersection(Curve curve, Plane plane, bool extendCurve = false) => plane.Intersect(curve, extendCurve);
    }
}
